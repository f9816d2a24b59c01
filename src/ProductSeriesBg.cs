/*
 * Animates the series panel's background and its dimming overlay, and sizes the background to the
 * number of categories. The scale tween's onFinished runs _Close after either direction. _isOpen
 * makes _Close hide the sprite only after a close.
 */
using UnityEngine;

public class ProductSeriesBg : MonoBehaviour
{
    [SerializeField]
    private UISprite _bgSp;

    [SerializeField]
    private TweenScale _bgTween;

    [SerializeField]
    private TweenAlpha _halfAlphaBgTween;

    [SerializeField]
    private GameObject _mClose;

    [SerializeField]
    private int _maxLine = 5;

    private GameObject _bg;

    private bool _isOpen;

    #region 属性

    public GameObject _close
    {
        get
        {
            return _mClose;
        }
    }

    public GameObject _blackBg
    {
        get
        {
            if (_bg == null)
            {
                _bg = _halfAlphaBgTween.gameObject;
            }
            return _bg;
        }
    }

    #endregion 属性

    private void Start()
    {
        EventDelegate.Add(_bgTween.onFinished, _Close);
    }

    //设置 bg 大小
    public void SetBgSize(int seriesNum)
    {
        // Four categories per row, capped at _maxLine rows: 9 categories give 3 rows and a height
        // of 3 * 160 + 86 = 566; 30 give 8 rows, capped to 5, for a height of 886.
        int line = (int)Mathf.Ceil(seriesNum / 4f);
        line = line < _maxLine ? line : _maxLine;
        _bgSp.height = line * 160 + 86;
    }

    //系列打开
    public void OpenSeriesBg()
    {
        _isOpen = true;
        // Alpha is restored because _Close may have set it to 0.
        _bgSp.alpha = 1;
        _bgTween.Play(true);
        _halfAlphaBgTween.Play(true);
    }

    //系列关闭
    public void CloseSeriesBg()
    {
        _isOpen = false;
        _bgTween.Play(false);
        _halfAlphaBgTween.Play(false);
    }

    //为解决打开面板点击切换图片的 bug,从而修改 bg 的大小造成视觉不统一效果
    private void _Close()
    {
        if (_isOpen)
        {
            return;
        }
        _bgSp.alpha = 0;
    }
}
