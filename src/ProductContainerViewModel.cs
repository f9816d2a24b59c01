using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// ProductContainerView, the product center opened from Home: the goods classes, the children of the chosen
/// class in a second list, and the chosen class's products. The first class starts chosen.
/// </summary>
public class ProductContainerViewModel : MonoBehaviour
{
    [SerializeField]
    private GameObject _Back;
    [SerializeField]
    private WrapContent _seriesList;
    [SerializeField]
    private WrapContent _childSeriesList;
    [SerializeField]
    private WrapContent _productList;

    private List<GoodsClassItemModel> _seriesData;
    private List<GoodsClassItemModel> _childSeriesData;
    private List<GoodsCommonItemModel> _productData;

    /// <summary>
    /// The chosen row of the second list; it is unmarked when another class is chosen in the first.
    /// </summary>
    private ProductSeries _lastChildSeries;

    void Start()
    {
        UIEventListener.Get(_Back).onClick += OnBack;

        ModelInfo.GetGoodsClass((keyValue) =>
        {
            // A failed request has no list, so no rows are shown.
            _seriesData = keyValue.Value.list;
            int count = _seriesData == null ? 0 : _seriesData.Count;
            _seriesList.SetItemInfo(count, _SeriesInfo, _ClickSeries, null, false);
            if (count > 0)
            {
                _ClickSeries(_seriesList.ItemList[0].gameObject);
            }
        }, false);
    }

    // 返回首页
    void OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
        ViewManager.DeleView(ViewName.ProductContainerView);
    }

    void _SeriesInfo(Transform t, int i)
    {
        // A class without children shows no arrow.
        List<GoodsClassItemModel> children = _seriesData[i].stc_children;
        t.GetComponent<ProductSeries>().SetSeriesInfo(_seriesData[i], children != null && children.Count > 0 ? children : null, i);
    }

    void _ChildSeriesInfo(Transform t, int i)
    {
        t.GetComponent<ProductSeries>().SetSeriesInfo1(_childSeriesData[i], null, i);
    }

    // 点击一级系列
    void _ClickSeries(GameObject g)
    {
        ProductSeries series = g.GetComponent<ProductSeries>();
        series.SelectEffct();
        if (_lastChildSeries != null)
        {
            _lastChildSeries.RestSelectEffct3();
            _lastChildSeries = null;
        }

        _childSeriesData = series._ChildList;
        _childSeriesList.SetItemInfo(_childSeriesData == null ? 0 : _childSeriesData.Count, _ChildSeriesInfo, _ClickChildSeries, null, true);
        _InstProduct(series.SeriesModel);
    }

    // 点击二级系列
    void _ClickChildSeries(GameObject g)
    {
        _lastChildSeries = g.GetComponent<ProductSeries>();
        _lastChildSeries.SelectEffct1();
        _InstProduct(_lastChildSeries.SeriesModel);
    }

    void _InstProduct(GoodsClassItemModel seriesModel)
    {
        ModelManager.GetCategoryProducts(seriesModel, (productList) =>
        {
            _productData = productList;
            _productList.SetItemInfo(productList == null ? 0 : productList.Count, _ProductInfo, null, null, true);
        });
    }

    void _ProductInfo(Transform t, int i)
    {
        t.GetComponent<Product>().SetProductInfo(_productData[i], i);
    }
}
