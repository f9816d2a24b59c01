/*
 * Runs the More screen. It wires the back, calculator, sync, about and quit buttons, shows the
 * account from LoginInfo, and adapts to the platform and screen width. On wide screens the
 * calculator and about views open in place of this one by hiding it. On other screens one of them
 * is shown beside this view, and opening one deletes the other. A sync spins the icon in Update
 * until ModelManager.OnSync calls back, then deletes the pave, scene and hot-spot views.
 */
using UnityEngine;
using com.sytelor;

public class MoreViewModel : MonoBehaviour
{
    [SerializeField]
    private GameObject _Back;
    [SerializeField]
    private UILabel _account;
    [SerializeField]
    private GameObject _calculator;
    [SerializeField]
    private GameObject _Sync;
    [SerializeField]
    private Transform _syncIcon;
    [SerializeField]
    private SwitchButton _FullScreen;
    [SerializeField]
    private GameObject _About;
    [SerializeField]
    private GameObject _Quit;

    void Start()
    {
        UIEventListener.Get(_Back).onClick += OnBack;
        UIEventListener.Get(_calculator).onClick += _OnCalculator;
        UIEventListener.Get(_Sync).onClick += OnSync;
        UIEventListener.Get(_About).onClick += OnAbout;
        UIEventListener.Get(_Quit).onClick += OnQuit;

        _account.text = LoginInfo.Read().Account;
        // The full-screen switch works only in the Windows player and editor, where it starts from
        // Screen.fullScreen; elsewhere its parent row is hidden and the About button is moved.
        if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            _FullScreen.Value = Screen.fullScreen;
            UIEventListener.Get(_FullScreen.gameObject).onClick += OnFullScreen;
        }
        else
        {
            _FullScreen.transform.parent.gameObject.SetActive(false);
            if(ResolutionUtility.IsWideScreen)
            {
                _About.transform.localPosition = new Vector3(0, 228, 0);
            }
            else
            {
                _About.transform.localPosition = new Vector3(-704, 389, 0);
            }
        }

        // On narrow screens the About view opens at once beside this view.
        if(!ResolutionUtility.IsWideScreen)
        {
            ViewManager.ShowView(ViewName.AboutView, Vector3.zero);
            return;
        }
    }

    private bool _startSync = false;
    private bool _isSynced = false;
    void Update()
    {
        if(_startSync)
        {
            // Turns 660 degrees per second about z; at 60 frames per second that is about 11
            // degrees per frame.
            _syncIcon.Rotate(0,0, -660 * Time.deltaTime);
        }
    }

    void OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
        ViewManager.DeleView(ViewName.MoreView);
        if(!ResolutionUtility.IsWideScreen)
        {
            ViewManager.DeleView(ViewName.CalculatorView);
            ViewManager.DeleView(ViewName.AboutView);
        }

        // _isSynced stays true after a sync ends, so on the way back the hot-spot view is deleted
        // and the flag is reset.
        if(_isSynced)
        {
            ViewManager.DeleView(ViewName.SceneHotSpotView);
            _isSynced = false;
        }
    }

    void _OnCalculator(GameObject g)
    {
        ViewManager.ShowView(ViewName.CalculatorView, Vector3.zero);
        if(ResolutionUtility.IsWideScreen)
        {
            ViewManager.HideView(ViewName.MoreView);
        }
        else
        {
            ViewManager.DeleView(ViewName.AboutView);
        }
    }

    void OnAbout(GameObject g)
    {
        ViewManager.ShowView(ViewName.AboutView, Vector3.zero);
        if(ResolutionUtility.IsWideScreen)
        {
            ViewManager.HideView(ViewName.MoreView);
        }
        else
        {
            ViewManager.DeleView(ViewName.CalculatorView);
        }
    }

    void OnSync(GameObject g)
    {
        // Ignores clicks while a sync is running.
        if (_startSync) return;

        _isSynced = true;
        _startSync = true;
        
        ModelManager.OnSync(() =>
        {
            _startSync = false;
            // Puts the icon back at zero rotation, so the next spin starts from rest.
            _syncIcon.rotation = Quaternion.Euler(Vector3.zero);

            ViewManager.DeleView(ViewName.PaveView);
            ViewManager.DeleView(ViewName.SceneView);
            ViewManager.DeleView(ViewName.SceneHotSpotView);
        });
    }

    void OnFullScreen(GameObject g)
    {
        ResolutionUtility.SetResolution(_FullScreen.Value);
    }

    void OnQuit(GameObject g)
    {
        PopupsManager.ShowConfirm("退出登录", "确认", "取消", () =>
        {
            ModelManager.OnLogout(false);
            PopupsManager.Close();
        },()=>
        {
            PopupsManager.Close();
        });
    }
}
