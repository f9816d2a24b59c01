/*
 * Builds the three-level category menu from one pool of ProductCategory buttons reused at every
 * level. On the first use of the series button it loads the top level. Each open closes the pave
 * panel, shows the background and registers _HidePanel with ProductPanel, so the search and
 * favorite buttons close this menu. Clicking a category loads its products into ProductPanel and,
 * when it has children, redraws the same pool with the next level. Each button's callback calls
 * through the shared _clickDel field, so a click is handled by whichever level InitSeries last
 * drew.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductSeriesPanel : MonoBehaviour
{
    public static ProductSeriesPanel _Instance;

    [SerializeField]
    private ProductCategory _seriesPrefab;

    [SerializeField]
    private Transform _seriesParent;

    [SerializeField]
    private UIScrollView _seriesScroll;

    [SerializeField]
    private ProductSeriesBg _seriesBg;

    private UIGrid _mSeriesGrid;

    /// <summary>
    /// Replaced by each InitSeries; buttons reach it through a lambda, so they do not hold a fixed
    /// handler.
    /// </summary>
    private Action<ProductCategory> _clickDel;

    #region 属性

    private UIGrid _seriesGrid
    {
        get
        {
            if (_mSeriesGrid == null)
            {
                _mSeriesGrid = _seriesParent.GetComponent<UIGrid>();
            }
            return _mSeriesGrid;
        }
        set
        {
            _mSeriesGrid = value;
        }
    }

    #endregion 属性

    private void Awake()
    {
        _Instance = this;
    }

    private bool _isStart = true;

    private List<ProductCategory> _categoryItem = new List<ProductCategory>();

    private void Start()
    {
        ProductPanel._Instance._openSeries._SelectAction = () =>
        {
            // Categories are loaded on the first open, and again while none has loaded; later
            // opens reuse the last level shown.
            if (_isStart || _categoryItem.Count < 1)
            {
                InitSeries();
            }

            //当点击系列按钮的时候关闭铺设面板
            PavePanel._Instance.ClosePavePanel();

            //标注只有 bg 显示出来后才可以销毁 item
            _isStart = false;

            //开启 bg
            _seriesBg.OpenSeriesBg();

            ProductPanel._Instance._hideProductSeriestDel = _HidePanel;
            // The series button's collider stays off until _HidePanel turns it back on.
            ProductPanel._Instance._openSeries._box.enabled = false;
        };

        //关闭系列面板
        UIEventListener.Get(_seriesBg._close).onClick += _HidePanel;
        UIEventListener.Get(_seriesBg._blackBg).onClick += _HidePanel;
    }

    //初始化系列
    public void InitSeries()
    {
        com.sytelor.ModelInfo.GetGoodsClass(keyValue =>
        {
            com.sytelor.GoodsClassResponseModel response = keyValue.Value;

            ///获取的第一级系列
            System.Collections.Generic.List<com.sytelor.GoodsClassItemModel> firstSeriesList = response != null ? response.list : null;
            // A failed request or an empty top level leaves the current buttons unchanged.
            if (!keyValue.Key || response == null || firstSeriesList == null || firstSeriesList.Count < 1)
            {
                return;
            }
            InitSeries(firstSeriesList, 1);
        }, false);
    }

    //初始化系列
    //Group: 就一级、二级、三级系列，所以从1开始计算
    public void InitSeries(System.Collections.Generic.List<com.sytelor.GoodsClassItemModel> model, int group)
    {
        if (model == null || model.Count < 1)
        {
            return;
        }

        if (group == 1)
        {
            _clickDel = _ClickFirstCategory;
        }
        else if(group == 2)
        {
            _clickDel = _ClickSecondCategory;
        }
        else
        {
            _clickDel = _ClickThirdCategory;
        }

        int lastNum = _categoryItem.Count;
        int currentNum = model.Count;

        _seriesBg.SetBgSize(currentNum);

        // Scroll position, clip offset and transform are reset so each new level starts from the
        // top.
        _seriesScroll.ResetPosition();
        _seriesScroll.panel.clipOffset = Vector2.zero;
        _seriesScroll.transform.localPosition = Vector3.zero;

        // Example: 6 pooled buttons and 4 categories fill buttons 0 to 3 and hide 4 and 5; 4
        // pooled buttons and 6 categories refill 0 to 3 and create 2 new ones.
        if (lastNum >= currentNum)
        {
            for (int i = 0; i < lastNum; i++)
            {
                bool isShow = i < currentNum;

                _categoryItem[i].ShowVsHeid(isShow);

                if (isShow)
                {
                    _categoryItem[i].InfoSet(model[i], group);
                }
            }
        }
        else
        {
            for (int i = 0; i < currentNum; i++)
            {
                if (i < lastNum)
                {
                    _categoryItem[i].ShowVsHeid(true);
                    _categoryItem[i].InfoSet(model[i], group);
                }
                else
                {
                    ProductCategory _item = _Init();
                    _item.InfoSet(model[i], group);
                    _categoryItem.Add(_item);

                    // SetSelectEvent keeps only its first callbacks, so this binding is made once
                    // per pooled button.
                    _item.SetSelectEvent(()=> { _clickDel(_item); }, null);
                }
            }
        }
    }

    //点击第一级系列
    private void _ClickFirstCategory(ProductCategory categoryItem)
    {
        com.sytelor.GoodsClassItemModel seriesModel = categoryItem._productSeries;
        ProductPanel._Instance.InstProduct(seriesModel);
        _CurrentCategoryName(seriesModel);

        // A leaf category keeps its highlight and the menu stays on this level.
        if (seriesModel.stc_children == null || seriesModel.stc_children.Count < 1)
        {
            return;
        }

        ///缓存当前第一级父节点
        CurrentProductCategory._Instance.RecordFirst(categoryItem);

        InitSeries(seriesModel.stc_children, 2);

        //当点击第一级时，从新初始化第二级系列时，不需要显示上一个第二级的样式
        //但是需要显示出下一个 Bg 的高度
        categoryItem.RestSelf();
    }

    //点击第二级系列
    private void _ClickSecondCategory(ProductCategory categoryItem)
    {
        com.sytelor.GoodsClassItemModel seriesModel = categoryItem._productSeries;
        ProductPanel._Instance.InstProduct(seriesModel);
        _CurrentCategoryName(seriesModel);

        // Hands CurrentProductCategory a callback that removes this button's highlight.
        CurrentProductCategory._Instance._closeFirstCategoryDel = () =>
        {
            categoryItem.RestSelf();
        };

        if (seriesModel.stc_children == null || seriesModel.stc_children.Count < 1)
        {
            return;
        }

        ///缓存当前第二级父节点
        CurrentProductCategory._Instance.RecordSecond(categoryItem);

        InitSeries(seriesModel.stc_children, 3);

        categoryItem.RestSelf();
    }

    //点击第三级系列
    private void _ClickThirdCategory(ProductCategory categoryItem)
    {
        com.sytelor.GoodsClassItemModel seriesModel = categoryItem._productSeries;
        ProductPanel._Instance.InstProduct(seriesModel);
        _CurrentCategoryName(seriesModel);

        CurrentProductCategory._Instance._closeSecondCategoryDel = () =>
        {
            categoryItem.RestSelf();
        };

    }

    //实例化系列预制体
    private ProductCategory _Init()
    {
        ProductCategory _category = Instantiate(_seriesPrefab);
        Transform _t = _category.transform;
        // Assigning parent keeps the world position, so local position and scale are reset
        // afterwards; the grid then lays out its children again.
        _t.parent = _seriesParent;
        _t.localPosition = Vector3.zero;
        _t.localScale = Vector3.one;
        _seriesGrid.Reposition();

        return _category;
    }

    private void _CurrentCategoryName(com.sytelor.GoodsClassItemModel model)
    {
        ProductPanel._Instance.CurrentSeries(model);
    }

    private void _HidePanel(GameObject g)
    {
        _HidePanel();
    }

    //隐藏当前 bg
    private void _HidePanel()
    {
        _seriesBg.CloseSeriesBg();
        ProductPanel._Instance._openSeries.RestSelf();
        // Clearing the delegate returns ProductPanel's search and favorite buttons to their normal
        // behavior.
        ProductPanel._Instance._hideProductSeriestDel = null;
        ProductPanel._Instance._openSeries._box.enabled = true;
    }
}
