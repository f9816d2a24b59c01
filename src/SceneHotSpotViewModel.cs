/*
 * Animates a clicked house thumbnail from its place in a list up to full width, then swaps it for
 * the hot-spot image that SceneViewModel holds, and reverses this on back. _InitImage copies the
 * thumbnail's size and texture and plays the tweens forward; _BackTweenFinish runs when the
 * position tween ends in either direction, and _isBack tells the two apart. If the hot-spot image
 * does not exist yet when the forward tween ends, SwitchHotSpotImageAction is set to
 * _SwitchHotSpotImage so it can be invoked once the image is there.
 */
using com.sytelor;
using UnityEngine;

public class SceneHotSpotViewModel : MonoBehaviour
{
    [SerializeField]
    private UITexture _mainTexture;

    [SerializeField]
    private UILabel _houseName;

    [SerializeField]
    private TweenScale _mainTexTweenScale;

    [SerializeField]
    private TweenPosition _mainTexTweenPos;

    [SerializeField]
    private int _maxWidth;

    [SerializeField]
    private TweenAlpha _topTweenA;

    [SerializeField]
    private GameObject _back;

    [SerializeField]
    private Transform _hotSpotObjParent;

    private Transform _mParent;

    private GameObject _mMainTexObj;

    private GameObject _mWaiting;

    public Transform _HotSpotParent
    {
        get { return _hotSpotObjParent; }
    }

    private Transform _Parent
    {
        get
        {
            if (_mParent == null)
            {
                _mParent = transform.Find("SceneImagePanel");
            }
            return _mParent;
        }
    }

    private GameObject _MainTexObj
    {
        get
        {
            if (_mMainTexObj == null)
            {
                _mMainTexObj = _mainTexture.gameObject;
            }
            return _mMainTexObj;
        }
    }

    /// <summary>
    /// Looked up by name on every access, not cached.
    /// </summary>
    private GameObject _Waiting
    {
        get
        {
            return _MainTexObj.transform.parent.Find("Waiting").gameObject;
        }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no instance exists.
    /// </summary>
    public static SceneHotSpotViewModel Instance;

    private bool _isBack = false;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;

        EventDelegate.Add(_mainTexTweenPos.onFinished, _BackTweenFinish);

    }

    public System.Action SwitchHotSpotImageAction = null;
    public void _InitImage(HouseSceneItemModel houseModel,UITexture uiTex)
    {
        _Waiting.SetActive(true);

        _isBack = false;
        // 上一个户型图加载失败时留下的切换不再生效
        SwitchHotSpotImageAction = null;

        _houseName.text = houseModel.name;

        int width = uiTex.width;

        _mainTexture.width = width;
        _mainTexture.height = uiTex.height;

        _mainTexture.mainTexture = uiTex.mainTexture;

        // The tween starts where the thumbnail sits, converted into SceneImagePanel's local space.
        _mainTexTweenPos.from = _Parent.InverseTransformPoint(uiTex.transform.position);

        // The cast avoids integer division: _maxWidth 1000 and width 400 give 2.5, not 2.
        float ratio = _maxWidth / (float)width;

        _mainTexTweenScale.to = new Vector3(ratio, ratio, 1);

        _mainTexTweenPos.Play(true);
        _mainTexTweenScale.Play(true);
        _topTweenA.Play(true);
    }

    private void _OnBack(GameObject g)
    {
        _isBack = true;

        _MainTexObj.SetActive(true);
        _mainTexTweenPos.Play(false);
        _mainTexTweenScale.Play(false);
        _topTweenA.Play(false);

        // The hot-spot image is destroyed on back; UnloadUnusedAssets then frees assets nothing
        // refers to any more.
        if (SceneViewModel.Instance._HotSpotImageObject != null)
        {
            SceneViewModel.Instance._HotSpotImageObject.SetActive(false);
            Destroy(SceneViewModel.Instance._HotSpotImageObject);

            SceneViewModel.Instance._HotSpotImageObject = null;
        }

        Resources.UnloadUnusedAssets();
    }

    private void _BackTweenFinish()
    {
        // Reverse run: the main texture goes back to the default image before the view is hidden.
        if (_isBack)
        {
            if (_mainTexture.mainTexture != null)
            {
                _mainTexture.mainTexture = Manager.DefaultImage;
            }

            ViewManager.HideView(ViewName.SceneHotSpotView);

            return;
        }

        // Forward run: swap at once if the hot-spot image already exists, otherwise leave the
        // switch pending.
        if (SceneViewModel.Instance != null && SceneViewModel.Instance._HotSpotImageObject != null)
        {
            _MainTexObj.SetActive(false);
            _Waiting.SetActive(false);
            Debug.LogError("_Waiting " + _Waiting.activeSelf);
            SceneViewModel.Instance._HotSpotImageObject.SetActive(true);
            SwitchHotSpotImageAction = null;
        }
        else {
            SwitchHotSpotImageAction = _SwitchHotSpotImage;
        }
    }

    private void _SwitchHotSpotImage()
    {
        SceneViewModel.Instance._HotSpotImageObject.SetActive(true);
        _MainTexObj.SetActive(false);
        _Waiting.SetActive(false);
        _mainTexture.mainTexture = SceneViewModel.Instance._HotSpotImageObject.GetComponent<UITexture>().mainTexture;
    }
}
