/*
 * The panorama viewing screen, with a back button, a show/hide toggle and a button group for the
 * material list, WeChat and QQ sharing, the QR code and VR. Every action works on
 * Manager._currentPanorama, which the list cell sets before this view is shown. On each enable,
 * _BtnSwitch decides which buttons appear and sizes the group's background to their count. The
 * share buttons are chosen once, by platform, on the first enable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class FullShotViewModel : MonoBehaviour
{
    #region
    public static FullShotViewModel _instance;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private UISprite _openMenu;
    [SerializeField]
    private TweenScale _btnGroup;

    /// <summary>
    /// Set by FullShotImage.Select and run after the panorama has closed.
    /// </summary>
    public Action _backDel;
    private UILabel _mMenuText;

    private bool _isOpenMenu;

    [HeaderAttribute("分享按钮")]
    [SerializeField]
    private UnityEngine.GameObject _details;
    [SerializeField]
    private UnityEngine.GameObject _wechat;
    [SerializeField]
    private UnityEngine.GameObject _qq;
    [SerializeField]
    private UnityEngine.GameObject _QRCode;
    [SerializeField]
    private UnityEngine.GameObject _VR;

    [SerializeField]
    private FullShotMaterialList _materialListPanel;
    [SerializeField]
    private ShareQRCode _shareQRCode;

    private bool _isStart = true;
    /// <summary>
    /// The number of share buttons shown: 2 on Android and iOS, 0 elsewhere. It counts toward the
    /// background height.
    /// </summary>
    private int _isPossibleShare;

    private List<GoodsCommonItemModel> _productList = new List<GoodsCommonItemModel>();
    private List<SeamItemModel> _seamList = new List<SeamItemModel>();

    [HeaderAttribute("按钮背景两头距离")]
    [SerializeField]
    private int _headWidth = 25;

    /// <summary>
    /// The label is found on first use among the menu button's children and cached.
    /// </summary>
    private UILabel _menuText
    {
        get
        {
            if (_mMenuText == null)
            {
                _mMenuText = _openMenu.transform.GetComponentInChildren<UILabel>();
            }
            return _mMenuText;
        }
        set
        {
            _mMenuText = value;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_openMenu.gameObject).onClick += _OnOpenMenu;
        _AddStartEvent();
    }

    private void OnEnable()
    {
        if (_isStart)
        {
            // The platform cannot change, so the share buttons are set once, while the VR and
            // material checks run on every enable because the current panorama may differ.
            _BtnsShow();
            _isStart = false;
        }
        _BtnSwitch();
    }


    private void _OnBack(GameObject g)
    {
        // The back delegate runs only from the Close callback, after the panorama has closed.
        Manager._currentPanorama.Close((progress) =>
        {
            // 返回全景菜单按钮事件
            if (_backDel != null)
            {
                _backDel();
            }
        });
    }

    private void _OnOpenMenu(GameObject g)
    {
        _OnSwitchMenu();
    }

    private void _OnSwitchMenu()
    {
        // Each tap flips the state and plays the group tween forward or back; _OnOpenMenu() and
        // _OnCloseMenu() instead set a fixed state and do nothing if it is already set.
        _isOpenMenu = !_isOpenMenu;
        _btnGroup.Play(_isOpenMenu);
        // 打开菜单
        if (_isOpenMenu)
        {
            _SetToCloseIcon();
        }
        // 关闭菜单
        else
        {
            _SetToOpenIcon();
        }
    }

    private void _OnOpenMenu()
    {
        // 打开菜单
        if (_isOpenMenu)
        {
            return;
        }
        _isOpenMenu = true;
        _btnGroup.Play(true);
        _SetToCloseIcon();
    }
    private void _OnCloseMenu()
    {
        // 关闭菜单
        if (!_isOpenMenu)
        {
            return;
        }
        _isOpenMenu = false;
        _btnGroup.Play(false);
        _SetToOpenIcon();
    }

    private void _SetToOpenIcon()
    {
        _openMenu.spriteName = "Icon_OpenMenu";
        _menuText.text = "显示";
    }

    private void _SetToCloseIcon()
    {
        _openMenu.spriteName = "Icon_X_45";
        _menuText.text = "隐藏";
    }

    #region  物料清单

    /// <summary>
    /// Read-only access to the lists last stored by _BtnSwitch, which may be null when the fetch
    /// returned none.
    /// </summary>
    public List<GoodsCommonItemModel> _materialData
    {
        get { return _productList; }
    }

    public List<SeamItemModel> _seamData
    {
        get { return _seamList; }
    }

    private void _AddStartEvent()
    {
        UIEventListener.Get(_details).onClick += _OnDetails;
        UIEventListener.Get(_VR).onClick += _OnVR;

        // 发送至微信按钮
        UIEventListener.Get(_wechat).onClick += _ShareToWechat;

        // 发送至QQ按钮
        UIEventListener.Get(_qq).onClick += _ShareToQQ;

        UIEventListener.Get(_QRCode).onClick += _ShareQRCode;
    }

    // 添加背景
    private UISprite _btnGroupBg
    {
        get { return _btnGroup.GetComponent<UISprite>(); }
    }

    private void _BtnsShow()
    {
        // Android / iOS
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _wechat.SetActive(true);
            _qq.SetActive(true);
            _isPossibleShare = 2;
        }
        // 其他平台
        else
        {
            _wechat.SetActive(false);
            _qq.SetActive(false);
            _isPossibleShare = 0;
        }
    }

    private UIGrid _btnGroupGrid
    {
        // The grid is whatever UIGrid sits on the QR button's parent.
        get { return _QRCode.transform.parent.GetComponent<UIGrid>(); }
    }

    /// <summary>
    /// The background size counts share buttons (0 or 2), VR (0 or 1) and details (0 or 1). For
    /// example, on Android with VR and products, 2 + 1 + 1 = 4.
    /// </summary>
    private void _BtnSwitch()
    {
        int _hasProduct;
        //是否支持VR
        int _isSpossiableVR;
        if (Manager._currentPanorama.IsSupportVR())
        {
            _isSpossiableVR = 1;
            _VR.SetActive(true);
        }
        else
        {
            _isSpossiableVR = 0;
            _VR.SetActive(false);
        }

        // 根节点列表
        Manager._currentPanorama.GetProductList((list) =>
        {
            _productList = list;
            // 没有物料清单
            if (list == null || list.Count < 1)
            {
                Manager._currentPanorama.GetSeamList((seamList) =>
                {
                    _seamList = seamList;
                    // 没有缝清单
                    if (_seamList == null || _seamList.Count < 1)
                    {
                        _hasProduct = 0;
                        _details.SetActive(false);
                    }
                    // 有缝清单
                    else
                    {
                        _hasProduct = 1;
                        _details.SetActive(true);
                    }
                    _SetBtnGroupBg(_isPossibleShare + _isSpossiableVR + _hasProduct);
                    _btnGroupGrid.Reposition();
                });
            }
            // 有物料
            else
            {
                _hasProduct = 1;
                _details.SetActive(true);
                Manager._currentPanorama.GetSeamList((seamList) =>
                {
                    _seamList = seamList;
                });
                _SetBtnGroupBg(_isPossibleShare + _isSpossiableVR + _hasProduct);
                _btnGroupGrid.Reposition();
            }
        });

        // This runs at once, before either callback; each callback repositions again after
        // changing visibility.
        _btnGroupGrid.Reposition();
    }

    // 物料清单
    private void _OnDetails(GameObject g)
    {
        _materialListPanel.Open(g.transform);
    }

    // 分享至微信
    private void _ShareToWechat(GameObject g)
    {
        Manager._currentPanorama.ShareToWeChat();
    }

    // 分享至QQ
    private void _ShareToQQ(GameObject g)
    {
        Manager._currentPanorama.ShareToQQ();
    }

    // 获得二维码
    private void _ShareQRCode(GameObject g)
    {
        var model = Manager._currentPanorama;
        // The QR popup grows from the tapped button, and its confirm button saves the same texture
        // to the album.
        model.GetQRCode((tex) =>
        {
            _shareQRCode.OnOpen(tex, () =>
            {
                model.ShareToAlbum(tex);
            }, null, g.transform);
        });
    }

    #endregion

    // 进入VR
    private void _OnVR(GameObject g)
    {
        ViewManager.ShowView(ViewName.VRView);
        ViewManager.HideViewAlpha(ViewName.FullShotView);
        // Entering VR hides this view with an alpha fade; the VR back delegate only shows this
        // view again.
        VRUtility.Enable(true, true);

        VRView._instance._backDel = () =>
        {
            ViewManager.ShowView(ViewName.FullShotView);

        };
    }

    //右上按钮背景
    private void _SetBtnGroupBg(int num)
    {
        if (_btnGroupBg == null)
        {
            Debug.LogError("组件丢失了！！");
            return;
        }
        // Height is _headWidth plus 135 per button, with one extra step. With the default 25 and
        // num 4: 25 + 135 × 5 = 700.
        _btnGroupBg.height = _headWidth + 135 * (num + 1);
    }
    #endregion
}
