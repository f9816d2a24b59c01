/*
 * Drives the share dialog for the current room: a choice between a 720 panorama and a 2D
 * screenshot, a naming step, a progress view while the panorama is generated, and a share-to view
 * with a QR code and share targets. Start wires the click listeners for all stages, and each step
 * hides one child object and shows the next. The generated panorama is kept in _panoramaModel for
 * the later share and view actions. Several steps first request a token and act in its callback,
 * so their effects follow the callbacks rather than call order.
 */
using UnityEngine;


public class FullShot : MonoBehaviour {

    public static FullShot _instance;

    [SerializeField]
    TweenAlpha _bgTweenA;

    [Header("分享类型")]
    [SerializeField]
    TweenPosition _tweenPos;
    [SerializeField]
    TweenScale _tweenScale;
    [SerializeField]
    TweenAlpha _tweenAlpha;
    [SerializeField]
    GameObject _cancel;
    [SerializeField]
    GameObject _share720;
    [SerializeField]
    GameObject _share2D;

    [Header("创建全景")]
    [SerializeField]
    GameObject _creat;
    [SerializeField]
    UIInput _input;
    [SerializeField]
    GameObject _cancelShare;
    [SerializeField]
    GameObject _sureShare;

    [Header("生成进度")]
    [SerializeField]
    GameObject _progress;
    [SerializeField]
    UISprite _progressing;
    [SerializeField]
    UITexture _printscreen;

    [Header("分享至")]
    [SerializeField]
    GameObject _share;
    [SerializeField]
    UILabel _shareTotitle;
    [SerializeField]
    UITexture _QRCode;
    [SerializeField]
    GameObject _gotoSee;
    [SerializeField]
    GameObject _wechat;
    [SerializeField]
    GameObject _friend;
    [SerializeField]
    GameObject _QQ;
    [SerializeField]
    GameObject _album;
    [SerializeField]
    GameObject _closeShareTo;

    /// <summary>
    /// Assigned only once a panorama has been generated and its QR code returned; the share buttons
    /// use it and so depend on the share-to view having been reached that way.
    /// </summary>
    com.sytelor.PanoramaItemModel _panoramaModel;

    void Awake()
    {
        _instance = this;

    }

    void OnDestroy()
    {
        _instance = null;
    }

    // Use this for initialization
    void Start()
    {
        _AddShareTypeEvent();
        _AddCreatEvent();
        _AddShareToEvent();
    }

    #region 分享类型
    void _AddShareTypeEvent()
    {
        UIEventListener.Get(_cancel).onClick += _OnCancel;
        UIEventListener.Get(_share720).onClick += _OnShare720;
        UIEventListener.Get(_share2D).onClick += _OnShare2D;
    }

    /// <summary>
    /// 打开分享控件
    /// </summary>
    public void Open()
    {
        // Each tween is rewound before playing forward so reopening always animates from the
        // start; the background tween is played without rewinding.
        _bgTweenA.Play(true);
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
        _tweenScale.ResetToBeginning();
        _tweenScale.Play(true);
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.Play(true);
    }

    /// <summary>
    /// Fades the type chooser back in after the naming step is cancelled, without replaying the
    /// slide and scale.
    /// </summary>
    void _RestOpen()
    {
        _tweenAlpha.Play(true);
    }

    void _OnCancel(GameObject g)
    {
        _OnCancel();
    }

    void _OnCancel()
    {
        _bgTweenA.Play(false);
        // Sets the chooser sprite alpha straight to 0 instead of playing its tween backwards, so
        // it vanishes at once while the background fades.
        _tweenAlpha.GetComponent<UISprite>().alpha = 0;
    }

    /// <summary>
    /// 隐藏大背景
    /// </summary>
    void _CloseBigBg()
    {
        _bgTweenA.Play(false);
    }

    void _OnShare720(GameObject g)
    {
        // With a valid token the server is asked whether another panorama may be created; if
        // allowed, naming opens directly. Otherwise a confirmation appears whose text and confirm
        // action depend on IsTryoutAccount: overwrite and go on to naming, or close the dialog and
        // open the panorama list. An invalid token only shows a toast.
        com.sytelor.ModelInfo.GetToken((token) =>
        {
            if (token.Key)
            {
                com.sytelor.ModelManager.IsAllowCreatePanorama((isAllow) =>
                {
                    if (isAllow)
                    {
                        _tweenAlpha.Play(false);
                        _OpenCreat();
                    }
                    else
                    {
                        if (token.Value.IsTryoutAccount())
                        {
                            // Each GetCurrentText call is given the same message in Chinese,
                            // English and Spanish.
                            var txt = Manager.GetCurrentText("是否确认覆盖之前分享的全景", "Are you sure you want to \n share the panorama before overwriting?", "Si se confirma el panorama \n de cobertura antes de compartir");
                            var sure = Manager.GetCurrentText("确认", "confirm", "Confirmar");
                            var restore = Manager.GetCurrentText("取消", "Cancel", "Cancelar");
                            com.sytelor.PopupsManager.ShowConfirm(txt, sure, restore, () =>
                            {
                                _tweenAlpha.Play(false);
                                _OpenCreat();
                            }, null);
                        }
                        else
                        {
                            var txt = Manager.GetCurrentText("全景爆仓啦！\n您可以删除部分现有全景或联系客服增加全景仓位。客服专线：0000-00000000", "Panorama is full, \n you can delete part of the existing panorama or  call 0000-00000000 contact customer service to increase the panoramic position.", "Se llena el panorama de posiciones,\n you can delete part of the existing panorama or  call 0000-00000000 contact customer service to increase the panoramic position.");
                            var sure = Manager.GetCurrentText("去设置", "Go set", "Ve a poner");
                            var restore = Manager.GetCurrentText("取消", "Cancel", "Cancelar");
                            com.sytelor.PopupsManager.ShowConfirm(txt, sure, restore, () =>
                            {
                                _OnCancel();
                                _OpenFullShotList();
                            }, () =>
                            {
                            });
                        }
                    }
                });
            }
            else
            {
                var txt = Manager.GetCurrentText("分享失败，请重新登录！", "Share failed, please login again!", "¡Compartir falló, por favor entra de nuevo!");
                com.sytelor.PopupsManager.ShowToast(txt, 2f);
            }
        });
    }


    void _OnShare2D(GameObject g)
    {
        // When the capture arrives the dialog closes, the image is handed to InteractionViewModel
        // for the share view, the interaction view is faded out and the room object is
        // deactivated.
        com.sytelor.ScreenshotUtility.CaptureScreenWithoutUI((Texture2D image) =>
        {
            _OnCancel();
            InteractionViewModel._Instance._printscreen = image;
            ViewManager.ShowView(ViewName.ShareView);
            ViewManager.HideViewAlpha(ViewName.InteractionView);
  
            com.sytelor.AppConfig.RoomRoot.gameObject.SetActive(false);
        }, false);
    }

    #endregion

    #region 创建全景
    void _AddCreatEvent()
    {
        UIEventListener.Get(_cancelShare).onClick += _CloseCreat;
        UIEventListener.Get(_sureShare).onClick += _SureCreat;
    }

    void _OpenCreat()
    {
        _creat.SetActive(true);
        // Shows the naming step at once and fills the input when the default title arrives;
        // _OpenCreatAgain skips this to keep the title already typed.
        com.sytelor.ModelManager.GetDefaultPanoramaTitle((text) =>
        {
            _input.value = text;
        });
    }

    void _OpenCreatAgain()
    {
        _creat.SetActive(true);
    }

    void _CloseCreat(GameObject g)
    {
        _creat.SetActive(false);
        _RestOpen();
    }

    /// <summary>
    /// Read from the input when generation starts, giving the panorama its name.
    /// </summary>
    string _fullViewName
    {
        get { return _input.value; }
    }

    void _SureCreat(GameObject g)
    {
        _creat.SetActive(false);
        _OpenProgress();
    }
    #endregion

    #region 生成进度
    void _OpenProgress()
    {
        _progress.SetActive(true);
        _MakeFullView();
    }

    /// <summary>
    /// 关闭进度界面
    /// </summary>
    void _CloseProgress()
    {
        _progress.SetActive(false);
    }

    /// <summary>
    /// Used on failure: goes back to the naming step with the previous title kept.
    /// </summary>
    void _CloseProgressToCreat()
    {
        _OpenCreatAgain();
        _progress.SetActive(false);
    }

    void _MakeFullView()
    {
        // Hidden until a non-null preview image arrives.
        _printscreen.alpha = 0;
        // The first callback gets a preview image and shows it only when non-null; the second
        // drives the fill bar and, at exactly 1, hides the preview again; the third gets the
        // generated panorama, or null on failure.
        com.sytelor.ModelManager.OnGeneratePanorama(_fullViewName, (image) =>
        {
            if (image == null)
            {
                _printscreen.mainTexture = Manager.DefaultImage;
            }
            else
            {
                _printscreen.mainTexture = image;
                _printscreen.alpha = 1;
            }

        }, (progress) =>
        {
            _progressing.fillAmount = progress;
            if (progress == 1)
            {
                _printscreen.alpha = 0;
                _printscreen.mainTexture = Manager.DefaultImage;
            }
        }, (fullShot) =>
        {
            if (fullShot == null)
            {
                var txt = Manager.GetCurrentText("全景生成失败！", "Failed to create panorama!", "Crear un panorama de derrota!");
                com.sytelor.PopupsManager.ShowToast(txt, 2f);
                _CloseProgressToCreat();
                return;
            }
            //创建成功  设置分享标题文字
            com.sytelor.ModelInfo.GetToken((token) =>
            {
                if (token.Key)
                {
                    if (token.Value.IsTryoutAccount())
                    {
                        _setshareToTitle = Manager.GetCurrentText("全景已生成！", "Succeed!", "Fue un éxito!");
                    }
                }
            });
            //服务器二维码需要加params 获取后 才去分享面板
            fullShot.GetQRCode((tex) =>
            {
                _CloseProgress();
                _OpenShareTo();
                _setQRCode = tex;
                _panoramaModel = fullShot;
            });
        });
    }
    #endregion

    #region 分享至
    string _setshareToTitle
    {
        set
        {
            if (null != _shareTotitle)
            {
                _shareTotitle.text = value;
            }
        }
    }

    Texture2D _setQRCode
    {
        set
        {
            if (null != _QRCode)
            {
                _QRCode.mainTexture = value;
            }
        }
    }

    void _AddShareToEvent()
    {
        UIEventListener.Get(_wechat).onClick += _ShareToWechat;
        UIEventListener.Get(_friend).onClick += _ShareToFriend;
        UIEventListener.Get(_QQ).onClick += _ShareToQQ;
        UIEventListener.Get(_album).onClick += _ShareToAlbum;

        UIEventListener.Get(_closeShareTo).onClick += (g) =>
        {
            _CloseShareTo();
        };

        // The view button starts hidden and is shown and wired only after a valid token arrives;
        // otherwise the token's error message is shown. This runs once, from Start.
        _gotoSee.SetActive(false);
        com.sytelor.ModelInfo.GetToken((token) =>
        {
            if (token.Key)
            {
                _gotoSee.SetActive(true);
                UIEventListener.Get(_gotoSee).onClick += _GotoSee;
            }
            else
            {
                com.sytelor.PopupsManager.ShowToast(token.Value.errmsg, 2f);
            }
        });
    }

    /// <summary>
    /// 打开分享至界面
    /// </summary>
    void _OpenShareTo()
    {
        _share.SetActive(true);
        SetPlatformShare();
    }


    void _CloseShareTo()
    {
        _share.SetActive(false);
        // Closing the share-to view also fades the background, ending the whole dialog.
        _CloseBigBg();
    }

    /// <summary>
    /// Shows the panorama list in place of the room; its back returns to the room.
    /// </summary>
    void _OpenFullShotList()
    {
        ViewManager.ShowView(ViewName.FullShotListView);
        ViewManager.HideView(ViewName.InteractionView);
        com.sytelor.AppConfig.RoomRoot.gameObject.SetActive(false);
        // The back delegate undoes these three steps, deleting the list view rather than just
        // hiding it.
        FullShotListViewModel._instance._backDel=()=> 
        {
            ViewManager.ShowView(ViewName.InteractionView);
            ViewManager.DeleView(ViewName.FullShotListView);
            com.sytelor.AppConfig.RoomRoot.gameObject.SetActive(true);
        };
    }

    void _GotoSee(GameObject g)
    {
        // Trial accounts open the newly generated panorama and switch to the full-shot view once
        // loading reaches 1; other accounts go to the panorama list. _CloseShareTo below is called
        // after GetToken returns, whatever the token result.
        com.sytelor.ModelInfo.GetToken((token) =>
         {
             if (token.Key)
             {
                 if (token.Value.IsTryoutAccount())
                 {
                     Manager._currentPanorama = _panoramaModel;
                     _panoramaModel.Open((progress) =>
                     {
                         if (progress >= 1)
                         {
                             ViewManager.ShowView(ViewName.FullShotView);
                             ViewManager.HideViewAlpha(ViewName.InteractionView);
                             com.sytelor.AppConfig.RoomRoot.gameObject.SetActive(false);

                             FullShotViewModel._instance._backDel = () =>
                             {
                                 ViewManager.DeleView(ViewName.FullShotView);
                                 ViewManager.ShowView(ViewName.InteractionView);
                                 com.sytelor.AppConfig.RoomRoot.gameObject.SetActive(true);
                             };

                         }
                     });
                 }
                 else
                 {
                     _OpenFullShotList();
                 }
             }
             else
             {
                 var txt = Manager.GetCurrentText("查看失败，请重新登录！", "View failed, please login again!", "Ver el fracaso, por favor entra de nuevo!");
                 com.sytelor.PopupsManager.ShowToast(txt, 2f);
             }
         });

        _CloseShareTo();
        Debug.Log("马上查看");

    }

    void _ShareToWechat(GameObject g)
    {
        _panoramaModel.ShareToWeChat();
        _CloseShareTo();

        Debug.Log("分享微信");
    }

    void _ShareToFriend(GameObject g)
    {
        _panoramaModel.ShareToWeChatMoment();
        _CloseShareTo();
        Debug.Log("分享朋友圈");
    }

    void _ShareToAlbum(GameObject g)
    {
        _CloseShareTo();
        // The dialog closes first; the album share needs the QR texture, so it runs inside the
        // GetQRCode callback.
        _panoramaModel.GetQRCode((tex) =>
        {
            _panoramaModel.ShareToAlbum(tex);
        });

    }

    void _ShareToQQ(GameObject g)
    {
        _panoramaModel.ShareToQQ();
        _CloseShareTo();
        Debug.Log("分享到qq");
    }

    void SetPlatformShare()
    {
        // On the Windows player or editor, only the album button stays among the share targets; it
        // is moved to x 0 and z 0, keeping its y.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            _QQ.SetActive(false);
            _wechat.SetActive(false);
            _friend.SetActive(false);
            _album.transform.localPosition = new Vector3(0, _album.transform.localPosition.y, 0);
        }
    }
    #endregion
}
