using System;
using UnityEngine;
using com.sytelor;

/// <summary>
/// The VR mode of an opened panorama. Back leaves VR, closes this view and runs _backDel.
/// </summary>
public class VRView : MonoBehaviour
{
    public static VRView _instance;

    [SerializeField]
    private GameObject _back;

    public Action _backDel;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
    }

    private void _OnBack(GameObject g)
    {
        VRUtility.Enable(false, false);
        Action back = _backDel;
        ViewManager.DeleView(ViewName.VRView);
        if (back != null)
        {
            back();
        }
    }
}
