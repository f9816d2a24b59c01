using System.Collections;
using UnityEngine;
using com.sytelor;

/// <summary>
/// One hotspot's marker in the room: its name, kept over the hotspot's point by HotspotManager. A tap opens the
/// linked room or names the furniture; while editing, a drag moves the hotspot and its delete button removes it.
/// </summary>
public class HotspotItem : MonoBehaviour
{
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private GameObject _delete;

    private HotspotItemModel _model;
    private bool _isDragged;

    public HotspotItemModel Model
    {
        get { return _model; }
    }

    void Start()
    {
        UIEventListener.Get(_delete).onClick += _OnDelete;
    }

    void Update()
    {
        _delete.SetActive(HotspotManager.Instance.IsEditing);
    }

    public void SetModel(HotspotItemModel model)
    {
        _model = model;
        name = "Hotspot" + model.id;
        _name.text = model.name;
    }

    /// <summary>
    /// Saves the hotspot as it is now; its new name shows once the server keeps it.
    /// </summary>
    public void Save()
    {
        _model.Save(_OnSaved);
    }

    /// <summary>
    /// Tells the user that the server did not keep a change of a hotspot.
    /// </summary>
    public static void ShowFailed()
    {
        PopupsManager.ShowToast(Manager.GetCurrentText("热点保存失败！", "Failed to save the hotspot!", "¡No se pudo guardar el punto!"), 2f);
    }

    //点击热点：导航热点打开所链接的房间，家具热点提示家具名称
    void OnClick()
    {
        if (HotspotManager.Instance.IsEditing)
        {
            return;
        }
        if (HotspotType.Navigation == _model.GetHotspotType())
        {
            _model.GetNavigationData(_OpenRoom);
        }
        else
        {
            _model.GetFurnitureData(_ShowFurniture);
        }
    }

    //松开时，拖动过的热点保存在松开的位置
    void OnPress(bool isPressed)
    {
        if (!isPressed && _isDragged)
        {
            _isDragged = false;
            HotspotManager.Instance.OnMoveEnd(_model, transform, (isSucceed, model) => _OnSaved(isSucceed));
        }
    }

    //编辑时拖动热点
    void OnDrag(Vector2 delta)
    {
        if (!HotspotManager.Instance.IsEditing)
        {
            return;
        }
        if (!_isDragged)
        {
            HotspotManager.Instance.OnMoveStart();
        }
        _isDragged = true;
        transform.localPosition += new Vector3(delta.x, delta.y, 0);
    }

    //删除热点
    private void _OnDelete(GameObject g)
    {
        _model.Remove(transform, isSucceed =>
        {
            if (isSucceed)
            {
                Destroy(gameObject);
            }
        });
    }

    private void _OnSaved(bool isSucceed)
    {
        if (isSucceed)
        {
            _name.text = _model.name;
        }
        else
        {
            ShowFailed();
        }
    }

    /// <summary>
    /// Leaves this room as the back button does, then opens the linked one as a tap in the scene list does.
    /// </summary>
    private void _OpenRoom(RoomSceneItemModel room)
    {
        if (null == room)
        {
            return;
        }
        GameObject view = InteractionViewModel._Instance.gameObject;
        PopupsManager.ShowLoading();
        AppConfig.CurrentRoomSceneInstance.Close(() =>
        {
            ViewManager.ShowView(ViewName.SceneView);
            ViewManager.DeleView(ViewName.InteractionView);
            SceneViewModel.Instance.StartCoroutine(_OpenWhenGone(view, room));
        });
    }

    /// <summary>
    /// A room view made before the old one is gone would lose its instances to the old one's OnDestroy.
    /// </summary>
    private static IEnumerator _OpenWhenGone(GameObject view, RoomSceneItemModel room)
    {
        while (null != view)
        {
            yield return null;
        }
        SceneViewModel.Instance.OpenRoom(room);
    }

    private void _ShowFurniture(SoftOutfitItemModel outfit)
    {
        if (null != outfit)
        {
            PopupsManager.ShowToast(outfit.name, 2f);
        }
    }
}
