using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// The open room's hotspots: a marker for each, kept over its point by HotspotManager. Where the account may edit
/// them, the edit button turns editing on and off; while editing, an add button puts a new hotspot where the user
/// tapped, and the user picks its target (a related room or a soft outfit) from the target list.
/// </summary>
public class HotspotPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject _edit;
    [SerializeField]
    private GameObject _addNavigation;
    [SerializeField]
    private GameObject _addFurniture;
    [SerializeField]
    private HotspotItem _marker;
    [SerializeField]
    private WrapContent _targetList;

    private HotspotItem _adding;
    private List<string> _targetNames;
    private Action<int> _link;
    private Dictionary<GameObject, int> _itemIndex = new Dictionary<GameObject, int>();

    void Awake()
    {
        _marker.gameObject.SetActive(false);
    }

    void Start()
    {
        UIEventListener.Get(_edit).onClick += _OnEdit;
        UIEventListener.Get(_addNavigation).onClick += _OnAddNavigation;
        UIEventListener.Get(_addFurniture).onClick += _OnAddFurniture;
        _addNavigation.SetActive(false);
        _addFurniture.SetActive(false);
        _targetList.gameObject.SetActive(false);
        // Editing does not carry over from the room left before.
        HotspotManager.Instance.IsEditing = false;

        RoomSceneItemModel room = AppConfig.CurrentRoomSceneInstance;
        room.IsSupportHotspotEdit(_edit.SetActive);
        room.IsSupportHotspotShow(isSupport =>
        {
            if (isSupport)
            {
                ModelManager.GetHotspotsFromRoomScene(room, _ShowMarkers);
            }
        });
    }

    private void _ShowMarkers(List<HotspotItemModel> list)
    {
        foreach (HotspotItemModel model in list)
        {
            HotspotItem marker = Instantiate(_marker, transform);
            marker.SetModel(model);
            HotspotManager.Instance.AddToDict(model, marker.transform);
        }
    }

    //编辑按钮：进入或退出热点编辑，添加按钮随之显示或隐藏
    private void _OnEdit(GameObject g)
    {
        bool isEditing = !HotspotManager.Instance.IsEditing;
        HotspotManager.Instance.IsEditing = isEditing;
        AppConfig.CurrentRoomSceneInstance.IsSupportNavigationHotspot(isSupport => _addNavigation.SetActive(isEditing && isSupport));
        AppConfig.CurrentRoomSceneInstance.IsSupportFurnitureHotspot(isSupport => _addFurniture.SetActive(isEditing && isSupport));
    }

    //添加导航热点
    private void _OnAddNavigation(GameObject g)
    {
        _Add(HotspotType.Navigation);
    }

    //添加家具热点
    private void _OnAddFurniture(GameObject g)
    {
        _Add(HotspotType.Furniture);
    }

    /// <summary>
    /// Puts a new hotspot where the user tapped; once the server keeps it, its possible targets are listed.
    /// </summary>
    private void _Add(HotspotType type)
    {
        HotspotItem marker = Instantiate(_marker, transform);
        HotspotManager.Instance.Add(type, marker.transform, (isSucceed, model) =>
        {
            if (!isSucceed)
            {
                HotspotManager.Instance.RemoveFromDict(marker.transform);
                Destroy(marker.gameObject);
                HotspotItem.ShowFailed();
                return;
            }
            marker.SetModel(model);
            _adding = marker;
            if (HotspotType.Navigation == type)
            {
                AppConfig.CurrentRoomSceneInstance.GetRelativeScenes(list =>
                    _ShowTargets(list.ConvertAll(item => item.name), i => model.SetNavigationData(list[i])));
            }
            else
            {
                ModelManager.GetAllSoftOutfits(list =>
                    _ShowTargets(list.ConvertAll(item => item.name), i => model.SetFurnitureData(list[i])));
            }
        });
    }

    private void _ShowTargets(List<string> names, Action<int> link)
    {
        _targetNames = names;
        _link = link;
        _targetList.gameObject.SetActive(true);
        _targetList.SetItemInfo(names.Count, _SetTarget, _OnPickTarget, null, true);
    }

    private void _SetTarget(Transform t, int i)
    {
        _itemIndex[t.gameObject] = i;
        t.GetComponentInChildren<UILabel>().text = _targetNames[i];
    }

    //选择新热点的目标：链接、以目标命名并保存
    private void _OnPickTarget(GameObject g)
    {
        int i = _itemIndex[g];
        _link(i);
        _adding.Model.name = _targetNames[i];
        _targetList.gameObject.SetActive(false);
        _adding.Save();
    }
}
