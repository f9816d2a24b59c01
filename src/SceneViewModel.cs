using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// The scene list: house scenes and room scenes. A room scene is downloaded when needed and opened in the
/// room view; a house scene grows into its hotspot map in the scene hotspot view.
/// </summary>
public class SceneViewModel : MonoBehaviour
{
    public static SceneViewModel Instance;

    /// <summary>
    /// The hotspot map of the house scene opened last, kept hidden until the hotspot view shows it.
    /// </summary>
    public GameObject _HotSpotImageObject;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private WrapContent _houseList;
    [SerializeField]
    private WrapContent _roomList;

    private List<HouseSceneItemModel> _houses = new List<HouseSceneItemModel>();
    private List<RoomSceneItemModel> _rooms = new List<RoomSceneItemModel>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // 关闭房间回到列表时，房间显示新的截图
    void OnEnable()
    {
        _roomList.SetItemInfo(_rooms.Count, _SetRoom, _OnClickRoom, null, false);
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;

        ModelManager.GetAllHouseScenes(list =>
        {
            _houses = list ?? new List<HouseSceneItemModel>();
            _houseList.SetItemInfo(_houses.Count, _SetHouse, _OnClickHouse, null, true);
        });

        ModelManager.GetAllRoomScenes(list =>
        {
            _rooms = list ?? new List<RoomSceneItemModel>();
            _roomList.SetItemInfo(_rooms.Count, _SetRoom, _OnClickRoom, null, true);
        });
    }

    private void _SetHouse(Transform t, int i)
    {
        PictureInfo info = t.GetComponent<PictureInfo>();
        HouseSceneItemModel model = _houses[i];
        info.SetPictureInfo(null, model.GetName(), i);
        model.GetThumbnail(image =>
        {
            if (info.Index == i) info.SetPictureInfo(image, model.GetName(), i);
        });
    }

    private void _SetRoom(Transform t, int i)
    {
        PictureInfo info = t.GetComponent<PictureInfo>();
        RoomSceneItemModel model = _rooms[i];
        info.SetPictureInfo(null, model.name, i);
        model.GetThumbnail(image =>
        {
            if (info.Index == i) info.SetPictureInfo(image, model.name, i);
        });
    }

    private void _OnClickRoom(GameObject g)
    {
        PictureInfo info = g.GetComponent<PictureInfo>();
        info.SetBorderColor();
        OpenRoom(_rooms[info.Index]);
    }

    /// <summary>
    /// Downloads the room scene when it is missing or the server has a newer version, then opens it in the room view.
    /// </summary>
    public void OpenRoom(RoomSceneItemModel model)
    {
        if (model.IsDownloaded() && !model.HasUpdate())
        {
            _OpenRoom(model);
            return;
        }

        // Progress may be reported more than once at its end, so only the first end counts.
        bool isEnded = false;
        PopupsManager.ShowLoading();
        model.Download(progress =>
        {
            if (isEnded) return;
            if (progress > 0.99f)
            {
                isEnded = true;
                _OpenRoom(model);
            }
            else if (!model.IsDownloading())
            {
                isEnded = true;
                _ShowFailed();
            }
        });
    }

    private void _OpenRoom(RoomSceneItemModel model)
    {
        PopupsManager.ShowLoading();
        model.Open(_OnRoomOpened);
    }

    /// <summary>
    /// A room opened from the list or from a house's hotspot map shows in InteractionView alone.
    /// </summary>
    private void _OnRoomOpened(GameObject go)
    {
        if (go == null)
        {
            _ShowFailed();
            return;
        }
        PopupsManager.Close();
        ViewManager.ShowView(ViewName.InteractionView);
        ViewManager.HideView(ViewName.SceneView);
        ViewManager.HideView(ViewName.SceneHotSpotView);
    }

    private void _OnClickHouse(GameObject g)
    {
        PictureInfo info = g.GetComponent<PictureInfo>();
        info.SetBorderColor();
        HouseSceneItemModel model = _houses[info.Index];
        model.HasUpdate(hasUpdate =>
        {
            if (model.IsDownloadedHotspotMap() && !hasUpdate)
            {
                _OpenHouse(model, info.UITex);
                return;
            }

            bool isEnded = false;
            PopupsManager.ShowLoading();
            model.Download(progress =>
            {
                if (isEnded) return;
                if (progress >= 1f)
                {
                    isEnded = true;
                    PopupsManager.Close();
                    _OpenHouse(model, info.UITex);
                }
                else if (!model.IsDownloading())
                {
                    isEnded = true;
                    _ShowFailed();
                }
            });
        });
    }

    /// <summary>
    /// The thumbnail grows in the hotspot view while the hotspot map loads; the map shows when both are done.
    /// </summary>
    private void _OpenHouse(HouseSceneItemModel model, UITexture thumbnail)
    {
        if (_HotSpotImageObject != null)
        {
            Destroy(_HotSpotImageObject);
            _HotSpotImageObject = null;
        }

        ViewManager.ShowView(ViewName.SceneHotSpotView);
        SceneHotSpotViewModel hotSpotView = SceneHotSpotViewModel.Instance;
        hotSpotView._InitImage(model, thumbnail);
        model.OpenHotspotMap(hotSpotView._HotSpotParent, go =>
        {
            if (go == null)
            {
                _ShowFailed();
                return;
            }
            go.SetActive(false);
            _HotSpotImageObject = go;
            // 点击户型图上的房间，打开该房间
            foreach (Transform room in go.transform)
            {
                UIEventListener.Get(room.gameObject).onClick += g =>
                {
                    PopupsManager.ShowLoading();
                    model.OpenRoomScene(g.name, _OnRoomOpened);
                };
            }
            if (hotSpotView != null && hotSpotView.SwitchHotSpotImageAction != null)
            {
                hotSpotView.SwitchHotSpotImageAction();
                hotSpotView.SwitchHotSpotImageAction = null;
            }
        });
    }

    private void _ShowFailed()
    {
        PopupsManager.ShowToast(Manager.GetCurrentText("场景加载失败！", "Failed to load the scene!", "¡No se pudo cargar la escena!"), 2f);
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView);
        ViewManager.DeleView(ViewName.SceneView);
    }
}
