/*
 * Opens with PavingManager.Instance.BeginAdjust, keeps the returned material, and reads its gap
 * width and color into the slider and the color swatch. Slider changes and color picks write back
 * into that material. Closing plays the tweens backward, folds the color group and calls
 * OnAdjustEnded, and _TweenFinish then deactivates the first child. BrickColor._selectDel is
 * pointed at _SetBrickColor so that picks in the color group reach this panel.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 布块面板类。
/// 用于设置场景中布块的缝隙宽度和颜色。
/// </summary>
public class TileGapPanel : MonoBehaviour
{
    public static TileGapPanel _Instance;

    [SerializeField]
    private TweenAlpha	_tweenAlpha;
    [SerializeField]
    private TweenScale	_tweenScale;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private GameObject _bg;
    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private UISlider _slider;
    [SerializeField]
    private UILabel _sliderValue;

    [SerializeField]
    private TweenScale _bgSprite;
    [SerializeField]
    private TweenScale _brickColorGroup;
    [SerializeField]
    private UISprite _currentColor;

    private Material _cacheMaterial;
    private bool _isClose;
    /// <summary>
    /// True while the color group is folded, so the next swatch click opens it; the open and close
    /// methods return early when the group is already in the requested state.
    /// </summary>
    private bool _isOpenMoreColor = true;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    void Start()
    {
        //设置面板关闭
        UIEventListener.Get(_bg).onClick += _CloseSetting;
        UIEventListener.Get(_close).onClick += _CloseSetting;
        EventDelegate.Add(_tweenAlpha.onFinished, _TweenFinish);

        //布块变化
        EventDelegate.Add(_slider.onChange, _SetBrickSize);

        //更多颜色
        UIEventListener.Get(_currentColor.gameObject).onClick += _SwitchMoreColor;
        BrickColor._selectDel = _SetBrickColor;
    }

    public void OpenBrickSetting()
    {
        // BeginAdjust must run before the init calls below, which read from the returned material.
        _cacheMaterial = PavingManager.Instance.BeginAdjust();
        _isClose = false;
        transform.GetChild(0).gameObject.SetActive(true);
        _tweenAlpha.Play(true);
        _tweenPos.Play(true);
        _tweenScale.Play(true);

        _InitBrickColor();

        _InitBrickSize();
    }

    private void _CloseSetting(GameObject g)
    {
        _isClose = true;
        _tweenAlpha.Play(false);
        _tweenPos.Play(false);
        _tweenScale.Play(false);

        // Folding the color group here means the panel reopens with it closed.
        _CloseMoreColor(g);
        PavingManager.Instance.OnAdjustEnded();
    }

    private void _TweenFinish()
    {
        if (_isClose)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            _isClose = false;
        }
    }

    private void _InitBrickSize()
    {
        float gapWidth = ShaderUtility.GetGapWidth(_cacheMaterial);
        _slider.value = gapWidth;
        // The label shows the gap width times ten, truncated: a value of 0.57 reads 5.
        _sliderValue.text = ((int)(gapWidth * 10)).ToString();
    }

    private void _SetBrickSize()
    {
        float gapWidth = _slider.value;
        _sliderValue.text = ((int)(gapWidth * 10)).ToString();
        ShaderUtility.SetGapWidth(_cacheMaterial, gapWidth);
    }

    private void _SwitchMoreColor(GameObject g)
    {
        if(_isOpenMoreColor)
        {
            _OpenMoreColor(g);
        }
        else
        {
            _CloseMoreColor(g);
        }
    }

    private void _InitBrickColor()
    {
        _currentColor.color = ColorExpand.ToColor32(ShaderUtility.GetGapColor(_cacheMaterial));
    }

    private void _SetBrickColor(Color32 color)
    {
        Debug.Log("设置颜色值 ： " + color + "   " + ColorExpand.ToColor(color));
        // The same color goes to the material's gap color and to the swatch, which keeps the two
        // matched.
        ShaderUtility.SetGapColor(_cacheMaterial, ColorExpand.ToColor(color));
        _currentColor.color = ColorExpand.ToColor(color);
    }

    private void _OpenMoreColor(GameObject g)
    {
        if (!_isOpenMoreColor) return;

        _isOpenMoreColor = false;
        _bgSprite.Play(true);
        _brickColorGroup.Play(true);
        // The arrow turns 180 degrees on each open and each close, so it points back after a full
        // cycle; it must be a direct child named Arrow.
        _currentColor.transform.Find("Arrow").Rotate(0, 0, 180);

        BrickColor.SetSelect(_currentColor.color);
    }

    private void _CloseMoreColor(GameObject g)
    {
        if (_isOpenMoreColor) return;

        _isOpenMoreColor = true;
        _bgSprite.Play(false);
        _brickColorGroup.Play(false);
        _currentColor.transform.Find("Arrow").Rotate(0, 0, 180);
    }
}
