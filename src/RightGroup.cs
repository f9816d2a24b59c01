/*
 * Slides the right-hand panel group out and back in as full-screen mode changes. It also plays a
 * second tween once a product is clicked. _isIntoScreen keeps that tween from replaying in either
 * direction.
 */
using UnityEngine;

///<summary>
///右侧面板组
///</summary>
public class RightGroup : MonoBehaviour
{
    public static RightGroup _Instance;

    [SerializeField]
    private TweenPosition _tweenPos;

    [SerializeField]
    private TweenPosition _intoScreenInClickProct;

    private bool _isIntoScreen;

    private void Awake()
    {
        _Instance = this;
    }

    private void OnDestroy()
    {
        _Instance = null;
    }

    private void Start()
    {
        // Leaving full screen opens the group and entering full screen closes it.
        FullScreen._Instance._RestFullAction += _Open;
        FullScreen._Instance._FullAction += _Close;
    }

    private void _Open()
    {
        _tweenPos.Play(true);
    }

    private void _Close()
    {
        _tweenPos.Play(false);
    }

    public void OnProductIntoScreen()
    {
        if (_isIntoScreen)
        {
            return;
        }
        _isIntoScreen = true;
        _intoScreenInClickProct.Play(true);
    }

    public void RestOnProductIntoScreen()
    {
        if (!_isIntoScreen)
        {
            return;
        }

        // The group stays in place while ProductPanel still has a current product.
        if(ProductPanel._Instance._currentProduct != null )
        {
            return;
        }

        _isIntoScreen = false;
        _intoScreenInClickProct.Play(false);
    }
}
