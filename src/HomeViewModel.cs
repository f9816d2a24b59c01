/*
 * Drives the home menu. Start wires the seven icon buttons to handlers that hide the home view and
 * open another view through ViewManager, fades in the foreground and logo, and asks
 * ModelInfo.GetToken for the account kind, caching it in _accountType. Each OnEnable schedules
 * _InitBtnPos 0.3 s later. _InitBtnPos uses the cached kind, or asks for the token again while the
 * kind is still None. It then calls _EnableBtn, which picks the visible buttons and staggers their
 * scale tweens. Because Start runs after the first OnEnable, the first layout may run before the
 * cached answer exists.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// CompanyTypeView
/// </summary>
public class HomeViewModel : MonoBehaviour
{
    [SerializeField]
    private MyButton_OnOffIcon _intoCompanyContent;
    [SerializeField]
    private MyButton_OnOffIcon _productCenter;
    [SerializeField]
    private MyButton_OnOffIcon _panoramic;
    [SerializeField]
    private MyButton_OnOffIcon _interaction;
    [SerializeField]
    private MyButton_OnOffIcon _fullShot;
    [SerializeField]
    private MyButton_OnOffIcon _myClient;
    [SerializeField]
    private MyButton_OnOffIcon _more;
    

    [SerializeField]
    private TweenAlpha _fgTween;
    [SerializeField]
    private TweenAlpha _logoTween;

    /// <summary>
    /// Stays None until the token callback in Start answers, and also stays None if that request
    /// fails or returns no value. In those cases every later _InitBtnPos asks for the token again.
    /// </summary>
    private TokenType _accountType;
    private enum TokenType
    {
        None = 0,
        Tryout = 1,
        Official = 2
    }


    #region  方法

    void OnEnable()
    {
        // Invoke looks the method up by its name string, so renaming _InitBtnPos without changing
        // this string silently stops the button layout from running.
        Invoke("_InitBtnPos", 0.3f);
    }

    void Start()
    {
        _AddEvent();

        _fgTween.Play(true);
        _logoTween.Play(true);


        // Reset before the request so a failed or empty answer leaves None rather than an older
        // kind.
        _accountType = TokenType.None;
        com.sytelor.ModelInfo.GetToken(kv =>
        {
            if (kv.Key && kv.Value != null)
            {
                if (kv.Value.IsTryoutAccount())
                {
                    _accountType = TokenType.Tryout;
                }
                else
                {
                    _accountType = TokenType.Official;
                }
            }
        });
    }

    void _AddEvent()
    {
        _intoCompanyContent._SelectAction += OnIntoCompanyContent;
        _productCenter._SelectAction += OnProduct;
        _panoramic._SelectAction += OnPanoramic;
        _interaction._SelectAction += OnInteraction;
        _fullShot._SelectAction += OnFullShot;
        _myClient._SelectAction += _OnMyClient;
        _more._SelectAction += OnMore;
    }

    void OnIntoCompanyContent()
    {
        ViewManager.HideView(ViewName.HomeView);
        ViewManager.ShowView(ViewName.ChildMenuView, Vector3.zero);
        // ChildMenuView stays shown alongside the profile view. The object returned by ShowView
        // must carry Control_ChildView, because it is stored in the static LastView.
        Control_ChildView.LastView = ViewManager.ShowView(ViewName.CompanyProfileView).GetComponent<Control_ChildView>();
    }

    void OnProduct()
    {
        ViewManager.HideView(ViewName.HomeView);
        ViewManager.ShowView(ViewName.ProductContainerView);
    }

    void OnPanoramic()
    {
        ViewManager.HideView(ViewName.HomeView);
        ViewManager.ShowView(ViewName.PanoramicListView);
    }

    void OnInteraction()
    {
        ViewManager.HideView(ViewName.HomeView);
        ViewManager.ShowView(ViewName.SceneView);
    }

    void OnFullShot()
    {
        ViewManager.HideView(ViewName.HomeView);
        ViewManager.ShowView(ViewName.FullShotListView);
        // Needs FullShotListViewModel._instance to be set by the time ShowView returns. Going back
        // shows home again and deletes both the list view and any full-shot view, instead of
        // hiding them.
        FullShotListViewModel._instance._backDel = () =>
        {
            ViewManager.ShowView(ViewName.HomeView);
            ViewManager.DeleView(ViewName.FullShotListView);
            ViewManager.DeleView(ViewName.FullShotView);
        };
    }

    void _OnMyClient()
    {
        // Unlike the handlers above, this one shows the target before hiding home.
        ViewManager.ShowView(ViewName.CustomerView);
        ViewManager.HideView(ViewName.HomeView);
    }

    void OnMore()
    {
        ViewManager.ShowView(ViewName.MoreView);
        ViewManager.HideView(ViewName.HomeView);
    }

    /// <summary>
    /// Trial accounts hide full shot and my client. Any other answer, including a failed token
    /// request, shows all seven buttons.
    /// </summary>
    void _InitBtnPos()
    {
        // When no kind is cached, a fresh request decides. A failed request or a null value takes
        // the full seven-button layout.
        if (_accountType == TokenType.None)
        {
            com.sytelor.ModelInfo.GetToken(kv =>
            {
                if (kv.Key && kv.Value != null)
                {
                    if (kv.Value.IsTryoutAccount())
                    {
                        _EnableBtn(true);
                    }
                    else
                    {
                        _EnableBtn(false);
                    }
                }
                else
                {
                    _EnableBtn(false);
                }
            });
        }
        else if (_accountType == TokenType.Tryout)
        {
            _EnableBtn(true);
        }
        else
        {
            _EnableBtn(false);
        }
    }


    private List<TweenScale> _btnTweenList = new List<TweenScale>();

    /// <summary>
    /// Buttons pop in one after another. Each scale tween lasts 0.2 s and starts 0.2 s after the
    /// previous one, e.g. with seven buttons the last starts at 1.2 s and ends at 1.4 s.
    /// </summary>
    void _EnableBtn(bool isTryout)
    {
        // Cleared on every call because each OnEnable lays the buttons out again. Without the
        // clear, the list would keep growing and the delays would stretch further each time.
        _btnTweenList.Clear();

        if (isTryout)
        {
            // Hidden buttons are left out of the list, so the delays stay gap-free. With five
            // buttons the last starts at 4 × 0.2 = 0.8 s and ends at 1.0 s.
            _fullShot._gameObj.SetActive(false);
            _myClient._gameObj.SetActive(false);
            _btnTweenList.Add(_intoCompanyContent.GetComponent<TweenScale>());
            _btnTweenList.Add(_productCenter.GetComponent<TweenScale>());
            _btnTweenList.Add(_panoramic.GetComponent<TweenScale>());
            _btnTweenList.Add(_interaction.GetComponent<TweenScale>());
            _btnTweenList.Add(_more.GetComponent<TweenScale>());
        }
        else
        {
            _fullShot._gameObj.SetActive(true);
            _myClient._gameObj.SetActive(true);
            _btnTweenList.Add(_intoCompanyContent.GetComponent<TweenScale>());
            _btnTweenList.Add(_productCenter.GetComponent<TweenScale>());
            _btnTweenList.Add(_panoramic.GetComponent<TweenScale>());
            _btnTweenList.Add(_interaction.GetComponent<TweenScale>());
            _btnTweenList.Add(_fullShot.GetComponent<TweenScale>());
            _btnTweenList.Add(_myClient.GetComponent<TweenScale>());
            _btnTweenList.Add(_more.GetComponent<TweenScale>());
        }

        for (int i = 0; i < _btnTweenList.Count; i++)
        {
            _btnTweenList[i].duration = 0.2f;
            _btnTweenList[i].delay = i * 0.2f;
            // Resets each tween's timing before playing it forward, so a re-enable replays the
            // whole pop-in sequence.
            _btnTweenList[i].Play(true);
        }
    }

    #endregion
}
