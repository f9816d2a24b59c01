using System;
using UnityEngine;

/// <summary>
/// Grows a tapped thumbnail to the full picture and shrinks it back onto a list item.
/// </summary>
public class PictureZoomView : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private TweenScale _tweenScale;
    [SerializeField]
    private int _maxWidth = 1600;

    private Action _onFinished;
    private Action _onZoomBack;

    void Awake()
    {
        EventDelegate.Add(_tweenPos.onFinished, _OnTweenFinished);
    }

    /// <summary>
    /// Zooms from the thumbnail at t, showing texture when one is given; onZoomed runs when the picture fills
    /// the view, onZoomBack when a later ZoomBack ends.
    /// </summary>
    public void OnImageZoom(UITexture uiTexture, Transform t, Action onZoomed, Action onZoomBack, Texture texture = null)
    {
        _image.mainTexture = texture != null ? texture : uiTexture.mainTexture;
        _image.width = uiTexture.width;
        _image.height = uiTexture.height;
        _onZoomBack = onZoomBack;
        _onFinished = onZoomed;

        _tweenPos.from = _LocalPos(t);
        _tweenPos.to = Vector3.zero;
        float ratio = _maxWidth / (float)Mathf.Max(1, uiTexture.width);
        _tweenScale.from = Vector3.one;
        _tweenScale.to = new Vector3(ratio, ratio, 1);
        _tweenPos.tweenFactor = 0f;
        _tweenScale.tweenFactor = 0f;
        _Play(true);
    }

    /// <summary>
    /// Shrinks the shown picture onto t, then runs the zoom-back action of OnImageZoom and onFinished.
    /// </summary>
    public void ZoomBack(Transform t, Texture texture, Action onFinished)
    {
        _image.mainTexture = texture;
        _tweenPos.from = _LocalPos(t);
        Action onZoomBack = _onZoomBack;
        _onFinished = () =>
        {
            if (onZoomBack != null) onZoomBack();
            if (onFinished != null) onFinished();
        };
        _Play(false);
    }

    private Vector3 _LocalPos(Transform t)
    {
        return _tweenPos.transform.parent.InverseTransformPoint(t.position);
    }

    private void _Play(bool forward)
    {
        _tweenPos.Play(forward);
        _tweenScale.Play(forward);
    }

    private void _OnTweenFinished()
    {
        Action action = _onFinished;
        _onFinished = null;
        if (action != null) action();
    }
}
