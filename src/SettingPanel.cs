/*
 * OpenSetting activates the first child, plays the alpha, position and scale tweens forward,
 * rebuilds one SwitchArea button per area, and leaves full-screen interaction. Closing plays the
 * tweens backward and restores full screen, and _TweenFinish then deactivates the child once the
 * closing fade ends. The reset button resets the current room scene. _Instance holds the panel
 * from Awake until OnDestroy.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 设置面板类。
/// 用于左上角的设置按键，设置 布块状态 显示 和 隐藏
/// </summary>
public class SettingPanel : MonoBehaviour
{
    public static SettingPanel _Instance;

    [SerializeField]
    private TweenAlpha _tweenAlpha;
    [SerializeField]
    private TweenScale _tweenScale;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private GameObject _bg;
    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private GameObject _restScene;
    private bool _isClose;

    [SerializeField]
    private SwitchArea _switchArea;
    [SerializeField]
    private Transform _areaSwitchParent;

    [SerializeField]
    private UIGrid _grid;
    [SerializeField]
    private UISprite _bgSprite;
    [SerializeField]
    private GameObject _areaShowControl;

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

        //重置场景
        UIEventListener.Get(_restScene).onClick += ((g) =>
        {
            AppConfig.CurrentRoomSceneInstance.Reset();
        });
    }

    public void OpenSetting()
    {
        _isClose = false;
        transform.GetChild(0).gameObject.SetActive(true);
        _tweenAlpha.Play(true);
        _tweenPos.Play(true);
        _tweenScale.Play(true);

        _InitSwitchAreaBtn();

        InteractionViewModel._Instance.CloseFullScreen();
        FullScreen._Instance.HidePanel();
    }

    private void _CloseSetting(GameObject g)
    {
        _isClose = true;
        _tweenAlpha.Play(false);
        _tweenPos.Play(false);
        _tweenScale.Play(false);

        InteractionViewModel._Instance.OpenFullScreen();
        FullScreen._Instance.ShowPanel();
    }

    private void _TweenFinish()
    {
        // The alpha tween finishes after both opening and closing, so the flag limits deactivation
        // to the closing run.
        if(_isClose)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            _isClose = false;
        }
    }

    private void _InitSwitchAreaBtn()
    {
        PavingAreaUtility.GetAreaList((areaList) =>
        {
            int currentNum = _areaSwitchParent.childCount;
            int allNum = areaList == null ? 0 : areaList.Count;
            _SetBgHeight(allNum);
            // With no areas the existing buttons are left as they are; only the background shrinks
            // and the area section is hidden.
            if (allNum < 1) return;
            // Existing children are reused: with 5 children and 2 areas, the first 2 are filled
            // and shown and the other 3 are hidden.
            if (currentNum >= allNum)
            {
                for (int i = 0; i < currentNum; i++)
                {
                    Transform current = _areaSwitchParent.GetChild(i);
                    if (i < allNum)
                    {
                        current.gameObject.SetActive(true);
                        SwitchArea switchArea = current.GetComponent<SwitchArea>();
                        switchArea.InfoSet(areaList[i].Key, areaList[i].Value);
                    }
                    else
                    {
                        current.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // With more areas than children, the children are filled first and the rest are
                // instantiated from the _switchArea template under the parent, at local position
                // zero and scale one; 2 children and 5 areas create 3 new buttons.
                for (int i = 0; i < allNum; i++)
                {
                    if (i < currentNum)
                    {
                        Transform current = _areaSwitchParent.GetChild(i);
                        current.gameObject.SetActive(true);
                        SwitchArea switchArea = current.GetComponent<SwitchArea>();
                        switchArea.InfoSet(areaList[i].Key, areaList[i].Value);
                    }
                    else
                    {
                        SwitchArea area = Instantiate(_switchArea);
                        Transform t = area.transform;
                        t.parent = _areaSwitchParent;
                        t.localPosition = Vector3.zero;
                        t.localScale = Vector3.one;
                        area.InfoSet(areaList[i].Key, areaList[i].Value);
                    }
                }
            }
        });

        _grid.Reposition();
    }

    private void _SetBgHeight(int areaNum)
    {
        if(areaNum < 1)
        {
            _areaShowControl.SetActive(false);
            _bgSprite.height = 530;
            return;
        }

        _areaShowControl.SetActive(true);
        // Rows are the area count divided by three and rounded up: 4 areas give 2 rows and a
        // height of 608 + 2 × 110 = 828, while no areas give 530.
        int rows = (int)Mathf.Ceil(areaNum / 3.0f);
        _bgSprite.height = 608 + rows * 110;
    }
}
