/*
 * Highlights category entries in a list whose items are reused as it scrolls, keeping at most one
 * selected entry per _Group. Two static lists, shared by every instance, run in parallel:
 * _sProductSeries holds the selected components and _selectIndex holds the data index each one had
 * when it was selected. The Select methods recolor and drop the previous entry of the same group
 * before adding this one, and the Rest methods only drop it. SetSeriesInfo binds a row and then
 * runs a Roll method, which recolors this group's selected entry depending on whether it still
 * shows the row it was selected on.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class ProductSeries : ItemInfo
{
    [SerializeField]
    private UILabel _Name;

    [SerializeField]
    private UISprite _Arrow;

    [SerializeField]
    private UISprite _select;
    
    /// <summary>
    /// Selection is exclusive only among instances that share this value; instances with other
    /// values keep their own entries in the static lists.
    /// </summary>
    [SerializeField]
    private int _Group;

    private GoodsClassItemModel _seriesModel;

    private List<GoodsClassItemModel> _childList;

    /// <summary>
    /// Entry i always pairs with _selectIndex[i], so every add and remove is done on both lists at
    /// the same position.
    /// </summary>
    private static List<ProductSeries> _sProductSeries = new List<ProductSeries>();

    /// <summary>
    /// Holds the index recorded at selection time; it is compared later with the component's
    /// current _index to tell whether the recycled item still shows the selected row.
    /// </summary>
    private static List<int> _selectIndex = new List<int>();

    private BoxCollider _mBoxcollider;

    /// <summary>
    /// Data index of the row bound now; every SetSeriesInfo call replaces it.
    /// </summary>
    private int _index;

    public GoodsClassItemModel SeriesModel {
        get { return _seriesModel; }
    }

    public List<GoodsClassItemModel> _ChildList {
        get { return _childList; }
        set { _childList = value; }
    }

    public UILabel Name {
        get { return _Name; }
        set { _Name = value; }
    }

    public UISprite Arrow {
        get { return _Arrow; }
        set { _Arrow = value; }
    }


    /// <summary>
    /// Looks up the BoxCollider on first use and caches it.
    /// </summary>
    private BoxCollider _boxcollider {
        get {
            if (_mBoxcollider == null)
            {
                _mBoxcollider = transform.GetComponent<BoxCollider>();
            }
            return _mBoxcollider;
        }
    }

    /// <summary>
    /// Destroying any one instance empties both static lists, which clears the selection of every
    /// group and not only this one.
    /// </summary>
    private void OnDestroy()
    {
        _sProductSeries.Clear();
        _selectIndex.Clear();
    }

    /// <summary>
    /// Binds a row and refreshes highlights with the select-sprite scheme of RollEffct.
    /// </summary>
    public void SetSeriesInfo(GoodsClassItemModel seriesModel, List<GoodsClassItemModel> childList, int index)
    {
        SetSeriesInfo(seriesModel, childList, index, RollEffct);
    }

    /// <summary>
    /// Same binding, but refreshes with RollEffct1, which recolors the name and the arrow instead
    /// of the select sprite.
    /// </summary>
    public void SetSeriesInfo1(GoodsClassItemModel seriesModel, List<GoodsClassItemModel> childList, int index)
    {
        SetSeriesInfo(seriesModel, childList, index, RollEffct1);
    }

    public void SetSeriesInfo(GoodsClassItemModel seriesModel, List<GoodsClassItemModel> childList, int index, System.Action RollEffct)
    {
        _seriesModel = seriesModel;

        _Name.text = seriesModel.stc_name;

        // A null child list hides the arrow; an empty but non-null list still shows it.
        if (childList == null)
        {
            _childList = null;
            _Arrow.gameObject.SetActive(false);
        }
        else {
            _childList = childList;
            _Arrow.gameObject.SetActive(true);
        }

        _index = index;

        // Runs after _index is updated, so the comparison inside the callback sees the row just
        // bound.
        RollEffct();

        if (ResolutionUtility.IsWideScreen)
        {
            _SetBox();
        }
    }

    /// <summary>
    /// Fits the collider to the label: for a label 100 wide the size is 213 x 80 and the center x
    /// is 3, so the box extends to the right with the text.
    /// </summary>
    private void _SetBox()
    {
        if (!ResolutionUtility.IsWideScreen)
        {
            _boxcollider.size = new Vector3(113 + _Name.width, 80, 1);
            _boxcollider.center = new Vector3(-47 + _Name.width * 0.5f, 0, 0);
        }
    }

    /// <summary>
    /// 设置选中
    /// </summary>
    public void SelectEffct() {
        // The count is read once before the loop; break follows the single RemoveAt at once, so
        // the shrunk list is never indexed past its end.
        int _count = _sProductSeries.Count;

        if (_count > 0)
        {
            for (int i = 0; i < _count; i++)
            {
                // The previous selection of this group may be this same instance; it is reset and
                // removed, then added again at the end.
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._select.color = Manager.ZG_015847;

                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }

        // Appending keeps one entry per group, because any earlier entry of the group was removed
        // above.
        _select.color = Manager.ZG_41BEA0;
        _Arrow.color = Color.white;
        _sProductSeries.Add(this);
        _selectIndex.Add(_index);
    }
    /// <summary>
    /// Variant of SelectEffct that marks the selection through the name and arrow colors rather
    /// than the select sprite.
    /// </summary>
    public void SelectEffct1()
    {
        int _count = _sProductSeries.Count;

        if (_count > 0)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Name.color = Manager.Color102;
                    _sProductSeries[i]._Arrow.color = Manager.Color201;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }

        _Name.color = Manager.SelectColor;
        _Arrow.color = Manager.SelectColor;
        _sProductSeries.Add(this);
        _selectIndex.Add(_index);
    }

    /// <summary>
    /// 重置选中
    /// </summary>
    public void RestSelectEffct()
    {
        // Clears this group's selection without selecting anything: the previous entry is
        // recolored and removed, and nothing is added.
        int _count = _sProductSeries.Count;

        if (_count > 0)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._select.color = Manager.ZG_015847;
                    _sProductSeries[i]._Arrow.color = Manager.SelectColor;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Like RestSelectEffct, but only the arrow color of the previous entry is reset.
    /// </summary>
    public void RestSelectEffct1()
    {
        int _count = _sProductSeries.Count;

        if (_count > 0)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Arrow.color = Manager.SelectColor;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 滚动恢复其中选项效果
    /// </summary>
    public void RollEffct()
    {
        // Only entries of this group are touched. An entry stays highlighted while its stored
        // index equals the index its component now shows: selected at row 3 and rebound to row 7,
        // 3 != 7, so the sprite goes back to the unselected color.
        int _count = _sProductSeries.Count;

        for (int i = 0; i < _count; i++)
        {
            if (_sProductSeries[i]._Group == _Group) {
                if (_selectIndex[i] == _sProductSeries[i]._index)
                {
                    _sProductSeries[i]._select.color = Manager.ZG_41BEA0;

                }
                else {
                    _sProductSeries[i]._select.color = Manager.ZG_015847;
                }
            }
        }
    }

    /// <summary>
    /// Name-and-arrow counterpart of RollEffct; it returns at the first entry of this group whose
    /// stored and current indexes match.
    /// </summary>
    public void RollEffct1()
    {
        int _count = _sProductSeries.Count;

        for (int i = 0; i < _count; i++)
        {
            if (_sProductSeries[i]._Group == _Group)
            {
                if (_selectIndex[i] == _sProductSeries[i]._index)
                {
                    _sProductSeries[i]._Name.color = Manager.SelectColor;
                    _sProductSeries[i]._Arrow.color = Manager.SelectColor;

                    return;
                }
                else {
                    _sProductSeries[i]._Name.color = Manager.Color51;
                    _sProductSeries[i]._Arrow.color = Manager.Color201;
                }
            }
        }
    }

    /// <summary>
    /// Same as SelectEffct1, except that the previous entry's arrow is reset to Color51 instead of
    /// Color201.
    /// </summary>
    public void SelectEffct3()
    {
        int _count = _sProductSeries.Count;

        if (_count > 0)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Name.color = Manager.Color51;
                    _sProductSeries[i]._Arrow.color = Manager.Color51;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }

        _Name.color = Manager.SelectColor;
        _Arrow.color = Manager.SelectColor;
        _sProductSeries.Add(this);
        _selectIndex.Add(_index);
    }
    /// <summary>
    /// Clears this group's selection, resets the previous entry to the unselected colors RollEffct1
    /// uses, and adds nothing.
    /// </summary>
    public void RestSelectEffct3()
    {
        int _count = _sProductSeries.Count;

        if (_count > 0)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Name.color = Manager.Color51;
                    _sProductSeries[i]._Arrow.color = Manager.Color201;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }

    }
}
