/*
 * A clickable paving-type entry that shows a model's name and thumbnail. When clicked, it
 * highlights itself and passes the model to _selectDel. The static _last holds the single
 * highlighted entry across all instances, so selecting or refilling any entry clears the previous
 * highlight.
 */
using System;
using UnityEngine;

public class Paving : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _selectTag;

    public Action<com.sytelor.PavingTypeItemModel> _selectDel;

    private com.sytelor.PavingTypeItemModel _pavingModel;

    private GameObject _mObj;

    private static Paving _last;

    #region 属性

    public com.sytelor.PavingTypeItemModel _model
    {
        get
        {
            return _pavingModel;
        }
        set
        {
            _pavingModel = value;
        }
    }

    private GameObject _obj
    {
        get
        {
            if (_mObj == null)
            {
                _mObj = gameObject;
            }
            return _mObj;
        }
        set
        {
            _mObj = value;
        }
    }

    #endregion 属性

    private void OnClick()
    {
        _Select();
    }

    private void _Select()
    {
        if (_last != null)
        {
            _last._Rest();
        }

        _name.color = Manager.SelectColor;
        _selectTag.gameObject.SetActive(true);

        _last = this;

        // _selectDel is invoked without a null check, so it must be assigned once a model is set.
        if (_pavingModel != null)
        {
            _selectDel(_pavingModel);
        }
    }

    private void _Rest()
    {
        _name.color = Manager.Color102;
        _selectTag.gameObject.SetActive(false);

        _last = null;
    }

    public void InfoSet(com.sytelor.PavingTypeItemModel model)
    {
        // Refilling any entry drops the current highlight, even when it belongs to another
        // instance.
        if (_last != null)
        {
            _last._Rest();
        }

        _pavingModel = model;

        _name.text = model.name;

        // The default image is shown until the asynchronous thumbnail arrives; a null texture
        // leaves the default in place, and a late thumbnail of an earlier model is dropped.
        _image.mainTexture = Manager.DefaultImage;

        model.GetThumbnail((Texture2D tex) =>
        {
            if (tex != null && _pavingModel == model)
            {
                _image.mainTexture = tex;
            }
        });
    }

    public void ShowVsHeid(bool isShow)
    {
        // SetActive is skipped when the active state already matches.
        if (_obj.activeSelf == isShow)
        {
            return;
        }

        _obj.SetActive(isShow);
    }
}
