/*
 * A category button in the three-level series menu. Select and Select1 first clear the highlight
 * of the previously selected button in the same _group, which is tracked in the static _lasts list
 * shared by all instances. They then highlight this button's border. Select also runs the delegate
 * set through SetSelectEvent and returns the category model. InfoSet fills the label and shows the
 * arrow only for categories with children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductCategory : MonoBehaviour
{
    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UISprite _border;

    [SerializeField]
    private UISprite _arrow;

    [SerializeField]
    private int _group;

    public Action _selectDel
    {
        get { return _mSelectDel; }
        set { _mSelectDel = value; }
    }

    public Action _restDel
    {
        get { return _mRestDel; }
        set { _mRestDel = value; }
    }

    private GameObject _mObj;

    private com.sytelor.GoodsClassItemModel _mProductSeries;

    private Action _mSelectDel;

    private Action _mRestDel;

    private static List<ProductCategory> _lasts = new List<ProductCategory>();

    private bool _isStart = true;

    #region  属性

    public GameObject _object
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

    public com.sytelor.GoodsClassItemModel _productSeries
    {
        get
        {
            return _mProductSeries;
        }
    }

    #endregion  属性

    /// <summary>
    /// The list is static, so destroying any one button clears the selection record for all of
    /// them.
    /// </summary>
    private void OnDestroy()
    {
        if (_lasts != null)
        {
            _lasts.Clear();
        }
    }

    private void OnClick()
    {
        Select();
    }

    public void InfoSet(com.sytelor.GoodsClassItemModel model, int group)
    {
        _mProductSeries = model;
        _group = group;
        _name.text = model.stc_name;

        if (model.stc_children == null || model.stc_children.Count < 1)
        {
            _arrow.alpha = 0;
            _name.transform.localPosition = Vector3.zero;
        }
        else
        {
            _arrow.alpha = 1;
            // The label moves 6 units left to make room for the arrow.
            _name.transform.localPosition = new Vector3(-6, 0, 0);
        }
    }

    public com.sytelor.GoodsClassItemModel Select(bool isSelect = true)
    {
        _Rest();
        if (isSelect)
        {
            _border.color = Manager.SelectColor;
        }
        // Called without a null check, so SetSelectEvent must have run before the first click.
        _mSelectDel();

        _lasts.Add(this);
        return _mProductSeries;
    }

    /// <summary>
    /// Highlights the button and records it without running the select delegate.
    /// </summary>
    public void Select1()
    {
        _Rest();
        _border.color = Manager.SelectColor;

        _lasts.Add(this);
    }

    public void RestSelf()
    {
        _border.color = Manager.Color178;

        _lasts.Remove(this);
    }

    private void _Rest()
    {
        if (_lasts != null && _lasts.Count > 0)
        {
            for (int i = 0; i < _lasts.Count; i++)
            {
                // Only the first entry of the same group is removed; the break also stops the loop
                // right after RemoveAt shifts the remaining elements.
                if (_lasts[i]._group == _group)
                {
                    _lasts[i]._border.color = Manager.Color178;
                    _lasts.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void ShowVsHeid(bool isShow)
    {
        if (_object.activeSelf == isShow)
        {
            return;
        }

        _object.SetActive(isShow);
    }

    public void SetSelectEvent(Action select, Action rest)
    {
        // Only the first call takes effect, so a reused button keeps its original callbacks.
        if (_isStart)
        {
            _mSelectDel = select;
            _mRestDel = rest;
            _isStart = false;
        }
    }
}
