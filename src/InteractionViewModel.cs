using UnityEngine;
using com.sytelor;

/// <summary>
/// The room view's own buttons: back to the scenes, the tool panel (move, rotate, undo), settings, tile gap,
/// share and full screen. Full screen hides the right group until it is left again.
/// </summary>
public class InteractionViewModel : MonoBehaviour
{
    public static InteractionViewModel _Instance;

    /// <summary>
    /// The capture of the room that the share view shows.
    /// </summary>
    public Texture2D _printscreen;

    public CustomButton _undoBtn;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _function;
    [SerializeField]
    private GameObject _esc;
    [SerializeField]
    private CustomButton _move;
    [SerializeField]
    private CustomButton _rotate;
    [SerializeField]
    private GameObject _setting;
    [SerializeField]
    private GameObject _tileGap;
    [SerializeField]
    private GameObject _share;
    [SerializeField]
    private GameObject _fullScreenBtn;

    [SerializeField]
    private FunctionPanel _functionPanel;
    [SerializeField]
    private SettingPanel _settingPanel;
    [SerializeField]
    private TileGapPanel _tileGapPanel;
    [SerializeField]
    private FullShot _fullShot;
    [SerializeField]
    private FullScreen _fullScreen;

    private bool _isFullScreen;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
        Singleton<UndoCommandManager>.Instance.onUndoStateChanged -= _functionPanel.AwakenUndo;
        AppConfig.IsEnableTileOffset = false;
        AppConfig.IsEnableTileRotation = false;
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_function).onClick += g => _functionPanel.OpenFunctionPanel();
        UIEventListener.Get(_esc).onClick += _OnEsc;
        UIEventListener.Get(_setting).onClick += g => _settingPanel.OpenSetting();
        UIEventListener.Get(_tileGap).onClick += g => _tileGapPanel.OpenBrickSetting();
        UIEventListener.Get(_share).onClick += g => _fullShot.Open();
        UIEventListener.Get(_fullScreenBtn).onClick += _OnFullScreen;

        _move._SelectAction = _functionPanel.OnMove;
        _move._RestAction = _functionPanel.RestMove;
        _rotate._SelectAction = _functionPanel.OnRotate;
        _rotate._RestAction = _functionPanel.RestRotate;
        _undoBtn._SelectAction = _functionPanel.OnUndo;
        _undoBtn.Disable();
        Singleton<UndoCommandManager>.Instance.onUndoStateChanged += _functionPanel.AwakenUndo;
    }

    /// <summary>
    /// Leaves full screen for a while (a panel opens over the room); the state stays for OpenFullScreen.
    /// </summary>
    public void CloseFullScreen()
    {
        if (_isFullScreen)
        {
            _fullScreen.OutFullScreen();
        }
    }

    /// <summary>
    /// Goes back to full screen if it was on before CloseFullScreen.
    /// </summary>
    public void OpenFullScreen()
    {
        if (_isFullScreen)
        {
            _fullScreen.IntoFullScreen();
        }
    }

    // 退出：收起工具面板，并像点其它工具一样取消移动和旋转
    private void _OnEsc(GameObject g)
    {
        _functionPanel.OnEsc();
        _move.RestSelf();
        _rotate.RestSelf();
    }

    private void _OnFullScreen(GameObject g)
    {
        _isFullScreen = !_isFullScreen;
        if (_isFullScreen)
        {
            _fullScreen.IntoFullScreen();
        }
        else
        {
            _fullScreen.OutFullScreen();
        }
    }

    /// <summary>
    /// Closes the room (it saves its scheme first), then goes back to the scene list.
    /// </summary>
    private void _OnBack(GameObject g)
    {
        if (AppConfig.CurrentRoomSceneInstance == null)
        {
            _BackToScenes();
            return;
        }

        PopupsManager.ShowLoading();
        AppConfig.CurrentRoomSceneInstance.Close(() =>
        {
            PopupsManager.Close();
            _BackToScenes();
        });
    }

    private void _BackToScenes()
    {
        ViewManager.ShowView(ViewName.SceneView);
        ViewManager.DeleView(ViewName.InteractionView);
    }
}
