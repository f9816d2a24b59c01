using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// Big pictures of a company resource list, one at a time with previous and next. Back shrinks the picture
/// onto its item in the small list, which the caller's BackTransDel finds and marks.
/// </summary>
public class BigImageList : MonoBehaviour
{
    public static BigImageList Instance;

    [SerializeField]
    private UIPanel _listPanel;
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _previous;
    [SerializeField]
    private GameObject _next;

    private List<CompanyResourceItemModel> _list;
    private int _index;
    private BackTransDel _backToMinList;
    private Action _onClose;

    public UIPanel BigPictureListPanel
    {
        get { return _listPanel; }
    }

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_previous).onClick += g => _ShowPicture(_index - 1);
        UIEventListener.Get(_next).onClick += g => _ShowPicture(_index + 1);
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    /// <summary>
    /// Shows the picture at index, starting with the zoomed thumbnail uiTexture until the big image arrives.
    /// onClose runs when the picture has shrunk back after Back.
    /// </summary>
    public void SetListData(ref List<CompanyResourceItemModel> list, int index, BackTransDel backToMinList, Action onClose, UITexture uiTexture)
    {
        _list = list;
        _backToMinList = backToMinList;
        _onClose = onClose;
        _image.mainTexture = uiTexture.mainTexture;
        _ShowPicture(index);
    }

    private void _ShowPicture(int index)
    {
        if (_list == null || index < 0 || index >= _list.Count)
        {
            return;
        }

        _index = index;
        CompanyResourceItemModel model = _list[index];
        _name.text = model.name;
        _previous.SetActive(index > 0);
        _next.SetActive(index < _list.Count - 1);
        model.GetImage(image =>
        {
            // A late image of a picture no longer shown is dropped.
            if (_index == index && image != null)
            {
                _image.mainTexture = image;
            }
        });
    }

    private void _OnBack(GameObject g)
    {
        Transform item = _backToMinList != null ? _backToMinList(_index) : null;
        ViewManager.HideView(ViewName.BigImageView);
        Transform zoom = ViewManager.ShowView(ViewName.PictureZoomView);
        if (item == null || zoom == null)
        {
            if (_onClose != null) _onClose();
            return;
        }
        zoom.GetComponent<PictureZoomView>().ZoomBack(item, _image.mainTexture, _onClose);
    }
}
