/*
 * Share screen for a screenshot of the interaction view. Start shows InteractionViewModel's stored
 * screenshot, builds one MaterialInfo row per visible scheme in RoomSceneInfo, and hooks the back,
 * share and share-panel buttons. The share button slides the share-way panel between _From and _To
 * and fades a backdrop, with the direction kept in _IsForward. Cancel plays both tweens in reverse
 * and hides the panel when the tween ends. Each share target hides the panel and top group, then
 * captures a screen region through ScreenshotUtility. It passes the file path or texture to
 * ShareManager and shows the top group again. On the Windows player and editor only the album
 * target is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// SharePassViewModel
/// </summary>
public class ShareViewModel : MonoBehaviour
{
    #region  声明
    [Header ("_____________ ShareViewModel _____________")]

    [SerializeField] private GameObject _TopGroup;
    [SerializeField] private GameObject _Back;
    [SerializeField] private GameObject _Share;
    [SerializeField] private UITexture _SceneImage;
    [SerializeField] private Transform _parent;
    [SerializeField] private MaterialInfo _materialInfo;
    [SerializeField] private UISprite _SchemeBg;
    [SerializeField] private UISprite _SchemeFg;
    [SerializeField] private Transform _Top;
    [SerializeField] private Transform _Bottom;
    [SerializeField] private Transform _Center;

    [SerializeField] private GameObject _ChildView;
    [SerializeField] private TweenPosition _ShareWay;
    [SerializeField] private Transform _DetailedInfoPanel;

    int _Scheme_Bg_height;
    /// <summary>
    /// Toggled on every share and every cancel. It is true while the panel is slid out, and the
    /// next OnShare reads it to choose which way the tweens are set up.
    /// </summary>
    bool _IsForward = false;

    [Header ("_____________ ShareWay _____________")]
    [SerializeField] private Vector3 _From = new Vector3(0, 1900, 0);
    [SerializeField] private Vector3 _To = new Vector3(0, 2740, 0);

    [SerializeField] private GameObject _CancelShare;
    [SerializeField] private GameObject _ShareToWeChat;
    [SerializeField] private GameObject _ShareToFriend;
    [SerializeField] private GameObject _ShareToQQ;
    [SerializeField] private GameObject _ShareToAlbum;
    [SerializeField] private UIGrid _SharePassGroup;
    [SerializeField] private SwitchButton _IsBigImage;
    [SerializeField] private SwitchButton _IsDetailedInfo;

    [SerializeField] private TweenAlpha _SharePass_Bg;
    /// <summary>
    /// Disabled while the panel is open so share cannot be pressed again. It is re-enabled on
    /// cancel or when a capture starts.
    /// </summary>
    BoxCollider _ShareBtn_Box;

    /// <summary>
    /// Read by CloseSharePassView so that a tween-finished callback hides the panel only after a
    /// cancel.
    /// </summary>
    bool _IsOpenShareWay = false; 

    #endregion



    #region  方法
    
    private void Start()
    {
        // Needs InteractionViewModel._Instance to exist when this view starts.
        _SceneImage.mainTexture = InteractionViewModel._Instance._printscreen;
        InstDetailedInfo();

        UIEventListener.Get(_Back).onClick += OnBack;
        UIEventListener.Get(_Share).onClick += OnShare;
        AddEvent_SharePass();
    }
    
    #region ShareView

        void InstDetailedInfo()
        {
            // A null list counts as zero schemes. Schemes without a GapModel or not marked IsShow
            // get no row and are subtracted from showCount.
            List<RoomSceneSchemeModel> list = RoomSceneInfo.Read().List;
        int count = (list == null) ? 0 : list.Count;
        int showCount = count;
        for (int i = 0; i < count; i ++)
        {
            RoomSceneSchemeModel roomSceneSchemeModel = list [i];
            if (roomSceneSchemeModel.GapModel == null || !roomSceneSchemeModel.IsShow)
            {
                showCount--;
            }
            else
            {
                MaterialInfo materialInfo = Instantiate(_materialInfo);
                Transform trans = materialInfo.transform;
                // Parented under the grid at unit scale and origin. The grid then places each row
                // once repositionNow is set below.
                trans.parent = _parent;
                trans.localScale = Vector3.one;
                trans.localPosition = Vector3.zero;
                materialInfo.InfoSet(roomSceneSchemeModel.GapModel, roomSceneSchemeModel.ProductList);
            }
        }
        // The foreground grows 530 per shown row. For example, five schemes with two hidden give 3
        // × 530 = 1590.
        _SchemeFg.height = 530 * showCount;
        _parent.GetComponent<UIGrid>().repositionNow = true;
        }

        void OnBack(GameObject g)
        {
            // Swaps the screenshot for the default image so it is no longer referenced before
            // UnloadUnusedAssets and GC.Collect run.
            if(_SceneImage.mainTexture != null)
            {
                _SceneImage.mainTexture = Manager.DefaultImage;
            }

            AppConfig.RoomRoot.gameObject.SetActive(true);

            Resources.UnloadUnusedAssets ();
            System.GC.Collect ();

            // Returns to the interaction view and deletes this share view instead of hiding it, so
            // the next share builds it again.
            ViewManager.ShowView (ViewName.InteractionView, new Vector3 ());
            ViewManager.DeleView (ViewName.ShareView);
        }

        void OnShare(GameObject g)
        {
            _ShareWay.gameObject.SetActive(true);
            // Snaps to the resting position each time before the tween takes over.
            _ShareWay.transform.localPosition = _From;
            _ChildView.SetActive(true);
            _IsOpenShareWay = true;
            
            // If a capture left the panel open, _IsForward is still true. This branch swaps from
            // and to, and the flag becomes false, so Play(false) runs them in reverse. The panel
            // therefore still moves from _From to _To and the backdrop from 0 to 0.6.
            if(_IsForward)
            {
                _ShareWay.from = _To;
                _ShareWay.to = _From;

                _SharePass_Bg.from = 0.6f;
                _SharePass_Bg.to = 0f;
            }
            else
            {
                _ShareWay.from = _From;
                _ShareWay.to = _To;

                _SharePass_Bg.from = 0;
                _SharePass_Bg.to = 0.6f;
            }

            _IsForward = !_IsForward;

            _ShareWay.Play(_IsForward);
            _SharePass_Bg.Play(_IsForward);
            _ShareBtn_Box.enabled = false;
        }

        /// <summary>
        /// Fetches _ShareBtn_Box, which OnShare, OnCancelShare and OnPrintScreen use. Start calls
        /// this before any click can arrive.
        /// </summary>
        void AddEvent_SharePass()
        {
            UIEventListener.Get(_CancelShare).onClick += OnCancelShare;
            UIEventListener.Get(_IsDetailedInfo.gameObject).onClick += OnClickDetailedInfo;
            UIEventListener.Get(_IsBigImage.gameObject).onClick += OnSelectShareBigImage;
            _ShareBtn_Box = _Share.GetComponent<BoxCollider>();

            UIEventListener.Get(_ShareToAlbum).onClick += ShareToAlbum;
            if ((Application.platform == RuntimePlatform.WindowsPlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
            {
                //Window模式隐藏微信分享
                _ShareToWeChat.SetActive(false);
                _ShareToFriend.SetActive(false);
                _ShareToQQ.SetActive(false);
                // With the three app targets hidden, the album button takes the WeChat button's
                // slot.
                _ShareToAlbum.transform.localPosition = _ShareToWeChat.transform.localPosition;
            }
            else
            {
                UIEventListener.Get(_ShareToWeChat).onClick += ShareToWeChat;
                UIEventListener.Get(_ShareToFriend).onClick += ShareToFriends;
                UIEventListener.Get(_ShareToQQ).onClick += ShareToQq;
            }
        }

        /// <summary>
        /// Removes the handlers added by AddEvent_SharePass, with the same platform split. On
        /// Windows the share-app handlers were never added, so nothing more is removed.
        /// </summary>
        void OnDestroy_ShareWay()
        {
            UIEventListener.Get(_CancelShare).onClick -= OnCancelShare;
            UIEventListener.Get(_IsDetailedInfo.gameObject).onClick -= OnClickDetailedInfo;
            UIEventListener.Get(_IsBigImage.gameObject).onClick -= OnSelectShareBigImage;
            UIEventListener.Get(_ShareToAlbum).onClick -= ShareToAlbum;
            if ((Application.platform == RuntimePlatform.WindowsPlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
            {
                return;
            }
            else
            {   
                UIEventListener.Get(_ShareToWeChat).onClick -= ShareToWeChat;
                UIEventListener.Get(_ShareToFriend).onClick -= ShareToFriends;
                UIEventListener.Get(_ShareToQQ).onClick -= ShareToQq;
            }
        }

        void OnCancelShare(GameObject g)
        {
            // Plays both tweens in reverse from the state OnShare left, sliding the panel back to
            // _From and fading the backdrop out.
            _ShareWay.Play(!_IsForward);
            _SharePass_Bg.Play(!_IsForward);
            _ShareBtn_Box.enabled = true;
            // onFinished also fires after later forward plays. CloseSharePassView hides the panel
            // only when _IsOpenShareWay is false, so a panel opened again is not hidden.
            EventDelegate.Add(_ShareWay.onFinished, CloseSharePassView);

            _IsOpenShareWay = false; 
            _IsForward = !_IsForward;
        }

        void CloseSharePassView()
        {
            if(_IsOpenShareWay == false)
            {
                _ShareWay.gameObject.SetActive(false);
            }

        }

        void OnClickDetailedInfo(GameObject g)
        {
            // Whenever detailed info reads off after a click, big image is forced off as well.
            if(!_IsDetailedInfo.Value)
            {
                _IsBigImage.Value = false;
            }
        }

        void OnSelectShareBigImage(GameObject g)
        {
            // Whenever big image reads off after a click, detailed info is forced off as well.
            if(!_IsBigImage.Value)
            {
                _IsDetailedInfo.Value = false;
            }
        }

        void OnPrintScreen(Action<string, Texture> callback, bool isShareToOnLineStore = false)
        {
            // Hides the share panel and the top group so the capture does not include them. It
            // also marks the share way closed and re-enables the share button.
            _ShareBtn_Box.enabled = true;
            _ChildView.SetActive(false);
            _TopGroup.SetActive(false);
            _IsOpenShareWay = false;

            // 屏幕截取左上坐标 和 右下坐标
            Vector3 wldTop = ViewManager.UIRoot.InverseTransformPoint (_Top.position);
            Vector3 wldCenter = ViewManager.UIRoot.InverseTransformPoint (_Center.position);
            Vector3 wldBottom = ViewManager.UIRoot.InverseTransformPoint (_Bottom.position);

            Vector3 targetPos;
            if (_IsDetailedInfo.Value)
            {
                targetPos = wldBottom;
            }
            else
            {
                targetPos = wldCenter;
            } 
            
            ScreenshotUtility.CaptureScreenWithUICamera (wldTop, targetPos, 
                (path, texture) =>
                {
                    if (callback != null)
                    {
                        callback(path, texture);
                    }
                }, _IsBigImage.Value);
        }

        void ShareToWeChat(GameObject g)
        {
            OnPrintScreen((imagePath, texture) => 
                {
                    // Shows the top group again only once the capture has handed back a path.
                    Singleton<ShareManager>.Instance.ShareLocalImageToWeChatFriend(imagePath);
                    _TopGroup.SetActive(true);
                }, false);
        }

        void ShareToFriends(GameObject g)
        {
            OnPrintScreen((imagePath, texture) => 
                {
                    Singleton<ShareManager>.Instance.ShareLocalImageToWeChatMoment(imagePath);
                    _TopGroup.SetActive(true);
                }, false);
        }

        void ShareToQq(GameObject g)
        {
            OnPrintScreen((imagePath, texture) => 
                {
                    Singleton<ShareManager>.Instance.ShareLocalImageToQQ(imagePath);
                    _TopGroup.SetActive(true);
                }, false);
        }

        void ShareToAlbum(GameObject g)
        {
            OnPrintScreen((imagePath, texture) =>
                {
                    // The album takes a Texture2D. The "as" cast gives null if the captured
                    // texture is of another type.
                    Singleton<ShareManager>.Instance.ShareImageToAlbum(texture as Texture2D, null, true);      
                    _TopGroup.SetActive(true);
                }, false);
        }

    #endregion

    #endregion

}
