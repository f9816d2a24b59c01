/*
 * A popup that shows a QR code texture with confirm and cancel buttons. OnOpen stores the opener
 * and confirm action, plays the open animation, then sizes the texture to fit the widget. Click
 * listeners are attached only on the first OnOpen. Both buttons close the popup by fading it out,
 * and confirm also runs the latest confirm action.
 */
using UnityEngine;

public class ShareQRCode : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private GameObject _cancel;
    [SerializeField]
    private GameObject _sure;

    [SerializeField]
    private TweenAlpha _tweenA;
    [SerializeField]
    private TweenScale _tweenS;
    [SerializeField]
    private TweenPosition _tweenPos;

    /// <summary>
    /// The opener's transform, from which the open animation starts; null makes it grow in place.
    /// </summary>
    private Transform _startPos;

    private System.Action _confirmAction;
    private bool _isOpen;
    private bool _isStart = true;

    public void OnOpen(Texture2D tex, System.Action confirm, System.Action cancel, Transform trans = null)
    {
        _startPos = trans;
        _confirmAction = confirm;

        _Open();

        // The widget's longer side is kept, the texture is shown at native size, and it is then
        // fitted to that side. For example, a 300×300 widget with a 200×400 texture becomes 300
        // wide, then 600 high, which is over 300, so it is set by height to 150×300.
        if (tex != null)
        {
            _image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            _image.mainTexture = tex;
            int _longerSide = _image.width >= _image.height ? _image.width : _image.height;

            _image.MakePixelPerfect();

            _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _image.width = _longerSide;
            if (_image.height > _longerSide)
            {
                _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _image.height = _longerSide;
            }
        }

        if (_isStart)
        {
            // _Close is added before the confirm and cancel handlers, so the popup starts closing
            // before they run.
            UIEventListener.Get(_sure).onClick += _Close;
            UIEventListener.Get(_cancel).onClick += _Close;
            if (_confirmAction != null)
            {
                // The lambda reads the field when clicked, so it runs the latest confirm action
                // passed to OnOpen, and nothing when the latest was null.
                UIEventListener.Get(_sure).onClick += (g) =>
                {
                    if (_confirmAction != null)
                    {
                        _confirmAction();
                    }
                };
            }
            // Because listeners are attached once, the cancel handler keeps the cancel argument of
            // the first call, and the confirm handler exists only if the first call passed a
            // confirm action.
            if (cancel != null)
            {
                UIEventListener.Get(_cancel).onClick += (g) =>
                {
                    cancel();
                };
            }

            _isStart = false;
        }
    }

    private void _Destroy()
    {
        if (_isOpen)
        {
            return;
        }
        Destroy(gameObject);
        _image.mainTexture = Manager.DefaultImage;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The popup scales and fades in, moving from the opener's position converted to this object's
    /// parent space; with no opener it grows where its move ends.
    /// </summary>
    private void _Open()
    {
        if (_isOpen)
        {
            return;
        }

        _isOpen = true;
        _tweenA.Play(true);
        _tweenS.Play(true);
        //动画开始位置
        Vector3 _startPosition = _startPos != null ? transform.parent.InverseTransformPoint(_startPos.position) : _tweenPos.to;
        //设置动画的初始位置
        transform.localPosition = _startPosition;
        _tweenPos.from = _startPosition;
        //动画位置从初始化位置开始
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
    }

    // 对当前view进行关闭
    private void _Close(GameObject g)
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        // Only the fade is played back; the scale and position tweens are left as they are.
        _tweenA.Play(false);
    }
}
