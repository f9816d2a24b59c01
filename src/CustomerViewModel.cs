using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// The store's customers (guests) in the server's order; a tap on one calls them. Guests added in the
/// add-guest view join the top of the list through AddGuest.
/// </summary>
public class CustomerViewModel : MonoBehaviour
{
    public static CustomerViewModel _Instance;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _add;
    [SerializeField]
    private WrapContent _guestList;

    private List<GuestItemModel> _guests = new List<GuestItemModel>();
    private Dictionary<GameObject, int> _itemIndex = new Dictionary<GameObject, int>();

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
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_add).onClick += g => ViewManager.ShowView(ViewName.AddGuestView);

        ModelInfo.GetGuest(kv =>
        {
            if (kv.Key && kv.Value != null && kv.Value.list != null)
            {
                _guests.AddRange(kv.Value.list);
            }
            else if (!kv.Key && kv.Value != null)
            {
                PopupsManager.ShowToast(kv.Value.errmsg, 2f);
            }
            _ShowList();
        }, true);
    }

    public void AddGuest(GuestItemModel guest)
    {
        _guests.Insert(0, guest);
        _ShowList();
    }

    private void _ShowList()
    {
        _guestList.SetItemInfo(_guests.Count, _SetInfo, _OnClickGuest, null, false);
    }

    /// <summary>
    /// The item's label shows the guest's name and mobile number.
    /// </summary>
    private void _SetInfo(Transform t, int i)
    {
        _itemIndex[t.gameObject] = i;
        t.GetComponentInChildren<UILabel>().text = _guests[i].guest_name + "  " + _guests[i].guest_mobile;
    }

    private void _OnClickGuest(GameObject g)
    {
        _guests[_itemIndex[g]].CallPhone();
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView);
        ViewManager.DeleView(ViewName.CustomerView);
    }
}
