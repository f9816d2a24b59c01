/*
 * The panorama list screen, shown in a recycling WrapContent and filtered by space, style and
 * search text. Every rebuild calls ModelManager.GetPanoramas with the current filters and passes
 * the result count and binding callbacks to the wrap content, which reports each cell and asks for
 * its data by index. Start wires the buttons and installs this object as the callback for the
 * search panel, for FullShotType clicks and for FullShotImage deletions, then builds the list
 * after a short delay. Two labels show the storage capacity, read from login info or the token
 * reply, and the total unfiltered panorama count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class FullShotListViewModel : MonoBehaviour
{
    #region
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no list screen exists.
    /// </summary>
    public static FullShotListViewModel _instance;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _addSpace;
    [SerializeField]
    private UILabel _allSpace;
    [SerializeField]
    private UILabel _allFullShot;
    [SerializeField]
    private GameObject _openMenu;
    [SerializeField]
    private GameObject _delete;

    [SerializeField]
    private WrapContent _fullShotList;
    [SerializeField]
    private SearchPanel_2 _search;
    [SerializeField]
    private FullShotMenu _menu;
    [SerializeField]
    private GameObject _bg;

    public System.Action _backDel;
    /// <summary>
    /// Passed by ref to SetItemInfo, so the wrap content can assign it.
    /// </summary>
    private Action _RestFullShotListDel;

    /// <summary>
    /// "0" is the default for both filters; the two-argument _InstFullShotImage keeps these when
    /// given an empty id.
    /// </summary>
    private string _spaceId = "0";
    private string _styleId = "0";

    private List<PanoramaItemModel> _fullShotModelList = new List<PanoramaItemModel>();
    /// <summary>
    /// Maps each cell object to its FullShotImage, filled by _GetItemInfo as the wrap content
    /// reports cells; Dictionary.Add throws if the same cell is reported twice.
    /// </summary>
    private Dictionary<GameObject, FullShotImage> _fullShotImageList = new Dictionary<GameObject, FullShotImage>();

    private string _setAllSpace
    {
        set
        {
            // 刷新仓位
            if (null != _allSpace)
            {
                _allSpace.text = value;
            }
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

    private void OnEnable()
    {
        // With no cached count, the token reply is used only when it succeeds and carries an
        // access token; otherwise the label is left unchanged. The return keeps the empty cached
        // value off the label.
        if (string.IsNullOrEmpty(LoginInfo.Read().PanoramaCount))
        {
            ModelInfo.GetToken((kv) =>
            {
                if (kv.Key && kv.Value != null && kv.Value.access_token != null)
                {
                    _setAllSpace = kv.Value.panorama_count;
                }
            });
            return;
        }
        _setAllSpace = LoginInfo.Read().PanoramaCount;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_addSpace).onClick += _OnAddSpace;
        UIEventListener.Get(_openMenu).onClick += _OnOpenMenu;
        UIEventListener.Get(_delete).onClick += _OnDelete;
        UIEventListener.Get(_bg).onClick += (g) =>
        {
            FullShotImage.CancelDelete();
        };

        // These are plain assignments, not added handlers, so the most recent list instance
        // replaces any earlier callback.
        _search._searchDel = _InstSearch;
        FullShotType._clickDel = _InstFullShotImage;
        FullShotImage._deleteDel = _InstFullShotImage;

        // Invoke looks the method up by its name string, so a rename compiles but breaks this
        // delayed first build.
        Invoke("_InstFullShotImage", 0.2f);
        _SetFullShotNum();
    }


    private void _OnBack(GameObject g)
    {
        if (_backDel != null)
        {
            _backDel();
        }
        else
        {
            Debug.Log("空了");
        }

        // Runs after the back delegate, whether or not one was set.
        ViewManager.DeleView(ViewName.FullShotView);
    }

    private void _SetFullShotNum()
    {
        // The total uses unfiltered arguments ("0", "0", empty search); a null list shows "0".
        ModelManager.GetPanoramas((list) =>
        {
            if (null != _allFullShot)
            {
                _allFullShot.text = list == null ? "0" : list.Count.ToString();
            }
        }, "0", "0", string.Empty);
    }

    // 增加仓位
    private void _OnAddSpace(GameObject g)
    {
        var _tip = Manager.GetCurrentText("联系客服添加仓位\n13800000000", "Contact customer service to add positions \n13800000000", "Contact customer service to add positions \n13800000000");
        var _call = Manager.GetCurrentText("呼叫", "Call", "Call");
        var _cancel = Manager.GetCurrentText("取消", "Cancel", "Cancelar");

        // Only the confirm button has an action: it asks for the official info and calls its
        // phone, or shows the reply's error message as a toast.
        PopupsManager.ShowConfirm(_tip, _call, _cancel,
            () =>
            {
                ModelInfo.GetOfficialInfo((officialKV) =>
                {
                    if (officialKV.Key)
                    {
                        officialKV.Value.CallPhone();
                        // After the call is placed, the Alert box's background width is set to
                        // 350.
                        ViewManager.UIRoot.Find("Alert").GetComponent<MessageBox>()._SetBackgroundWidth = 350;
                    }
                    else
                    {
                        PopupsManager.ShowToastShortTime(officialKV.Value.errmsg);
                    }
                });
            }
            , null);
        Debug.Log("添加仓库");
    }

    private void _OnOpenMenu(GameObject g)
    {
        Debug.Log("打开菜单");
        _menu.OnOpen();
    }

    private void _OnDelete(GameObject g)
    {
        FullShotImage.ShowDelete();
    }

    private void _InstSearch(string search)
    {
        // Search text changes keep the current space and style filters.
        _InstFullShotImage(_spaceId, _styleId, search);
    }

    // 实例化全景图 以及点击空间菜单事件
    private void _InstFullShotImage(string spaceId, string styleId)
    {
        // An empty argument keeps the stored filter. For example, a space button passing ("5", "")
        // changes the space to "5" and keeps the current style.
        if (!string.IsNullOrEmpty(spaceId))
        {
            _spaceId = spaceId;
        }

        if (!string.IsNullOrEmpty(styleId))
        {
            _styleId = styleId;
        }

        _InstFullShotImage(_spaceId, _styleId, _search._value);
    }

    private void _InstFullShotImage()
    {
        _InstFullShotImage(_spaceId, _styleId, _search._value);
        // The parameterless version also refreshes the total count; it runs on the first build and
        // after each delete.
        _SetFullShotNum();
    }

    private void _InstFullShotImage(string spaceId, string styleId, string search)
    {
        ModelManager.GetPanoramas((list) =>
        {
            // A null reply is treated as an empty list, so the wrap content gets a count of 0.
            _fullShotModelList = list ?? new List<PanoramaItemModel>();
            // The wrap content receives the count, the per-index binder, the click handler, the
            // reset delegate and the cell-registration callback; the item and list positions are
            // then reset to the start.
            _fullShotList.SetItemInfo(_fullShotModelList.Count, _FullShotImageInfo, _ClickImage, ref _RestFullShotListDel, _GetItemInfo);
            _fullShotList.RestItemPos();
            _fullShotList.RestListTrans();
        }, spaceId, styleId, search);
    }

    private void _FullShotImageInfo(Transform t, int index)
    {
        // The index refers to the list set in the latest GetPanoramas reply, and the cell must
        // already be registered by _GetItemInfo.
        _fullShotImageList[t.gameObject].InfoSet(_fullShotModelList[index]);
    }

    private void _ClickImage(GameObject g)
    {
        _fullShotImageList[g].Select();
        Debug.Log("点击全景图");
    }

    private void _GetItemInfo(GameObject g)
    {
        _fullShotImageList.Add(g, g.GetComponent<FullShotImage>());
    }

    #endregion
}
