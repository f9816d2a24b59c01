/*
 * Shows the product list for the current series, plus search, favorite and back-to-series buttons
 * that switch its contents. Every path ends in InstProduct(list), which replaces productDataList
 * and rebuilds the WrapContent; ProductInfo then fills each recycled item by index from that list.
 * Search and favorite are mutually exclusive modes tracked by _isSearch and _isFavorite. While the
 * series panel has registered _hideProductSeriestDel, clicking either mode only closes that panel.
 * Clicking a product records it as _currentProduct and closes the pave, series and search panels
 * before notifying _selectProduct.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductPanel : MonoBehaviour
{
    public static ProductPanel _Instance;

    [SerializeField]
    private TweenPosition _productGroup;

    [SerializeField]
    private WrapContent _productList;

    [SerializeField]
    private GameObject _backSeries;

    [SerializeField]
    private CustomButton _mOpenSeries;

    public Action _hideProductSeriestDel;

    public Action<com.sytelor.GoodsCommonItemModel> _selectProduct;

    private com.sytelor.GoodsClassItemModel _currentSeriesModel;

    #region 当前产品

    public com.sytelor.GoodsCommonItemModel _currentProduct
    {
        get;
        set;
    }

    #endregion 当前产品

    #region 打开产品选择界面

    private bool _isOpenProductPanel;

    #endregion 打开产品选择界面

    #region 产品列表

    private List<com.sytelor.GoodsCommonItemModel> productDataList = new List<com.sytelor.GoodsCommonItemModel>();

    private Dictionary<GameObject, Product> _productItemList = new Dictionary<GameObject, Product>();

    public WrapContent ProductList
    {
        get
        {
            return _productList;
        }
    }

    #endregion 产品列表

    #region 系列

    public CustomButton _openSeries
    {
        get
        {
            return _mOpenSeries;
        }
        set
        {
            _mOpenSeries = value;
        }
    }

    #endregion 系列

    #region 搜索收藏

    [SerializeField]
    private GameObject _search;

    [SerializeField]
    private GameObject _favorite;

    /// <summary>
    /// Non-null only while the series panel is open: ProductSeriesPanel sets _hideProductSeriestDel
    /// when it opens and clears it in _HidePanel.
    /// </summary>
    private System.Action _onSearchFavoriteDel
    {
        get
        {
            return _hideProductSeriestDel;
        }
    }

    private bool _isSearch;

    private bool _isSearchAgain;

    private bool _isFavorite;

    #endregion 搜索收藏

    private void Awake()
    {
        _Instance = this;
    }

    private void OnDestroy()
    {
        _Instance = null;
    }

    private void Start()
    {
        //添加搜索事件
        UIEventListener.Get(_search).onClick += _OnSearch;

        //添加收藏事件
        UIEventListener.Get(_favorite).onClick += _OnFavorite;

        //添加返回系列事件
        UIEventListener.Get(_backSeries).onClick += _OnBackSeries;

        // Invoke looks the method up by its name string, so renaming _InitProduct silently stops
        // the delayed first load.
        Invoke("_InitProduct", 0.3f);
    }

    private void _InitProduct()
    {
        com.sytelor.ModelInfo.GetGoodsClass((KeyValuePair<bool, com.sytelor.GoodsClassResponseModel> keyValue) =>
        {
            bool isSucceed = keyValue.Key;
            com.sytelor.GoodsClassResponseModel response = keyValue.Value;
            if (!isSucceed || response == null)
            {
                Debug.Log("第一级系列数据为空!");
                return;
            }

            // The first top-level series becomes the current one and its products are loaded.
            _currentSeriesModel = response.list[0];
            InstProduct(response.list[0]);
        }, false);
    }

    //实例化产品
    public void InstProduct(com.sytelor.GoodsClassItemModel seriesModel)
    {
        // Products arrive asynchronously; the callback rebuilds the list with them.
        com.sytelor.ModelManager.GetCategoryProducts(seriesModel, (List<com.sytelor.GoodsCommonItemModel> productList) =>
        {
            InstProduct(productList);
        });
    }

    //实例化产品
    public void InstProduct(System.Collections.Generic.List<com.sytelor.GoodsCommonItemModel> productList)
    {
        int count = 0;

        productDataList = productList;

        // A null or empty list gives a count of 0, so no items are shown.
        count = (productDataList == null || productDataList.Count < 1) ? 0 : productDataList.Count;

        // ProductInfo fills an item, _ClickProduct handles its click, and _AddProductComponent
        // caches each new item's Product component.
        _productList.SetItemInfo(count, ProductInfo,_ClickProduct, _AddProductComponent, false);

        _productList.RestItemPos();
        _productList.RestListTrans();
    }

    //获取产品的数据
    public void ProductInfo(Transform t, int i)
    {
        // Items are found in the cache built by _AddProductComponent; i indexes the list last
        // passed to InstProduct.
        Product product = _productItemList[t.gameObject];
        if (product == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        product.SetProductInfo(productDataList[i], i);
        product.RollEffct1(false);
    }

    //保存每个 item 的 ItemInfo 组件
    private void _AddProductComponent(GameObject g)
    {
        // Dictionary.Add throws if the same GameObject is registered twice.
        _productItemList.Add(g, g.GetComponent<Product>());
    }

    //点击产品
    public void _ClickProduct(GameObject g)
    {
        Product productItem = _productItemList[g];

        productItem.SelectEffct2();

        // Set before OnProductIntoScreen, because RightGroup's reverse path checks this value to
        // decide whether to stay in place.
        _currentProduct = productItem.ProductModel;

        RightGroup._Instance.OnProductIntoScreen();

        //关闭铺设界面
        PavePanel._Instance.ClosePavePanel();

        //关闭系列面板
        if (_hideProductSeriestDel != null)
        {
            _hideProductSeriestDel();
        }
        //关闭搜索面板
        if (SearchPanel._Instanct._closeDel != null)
        {
            SearchPanel._Instanct._closeDel();
        }

        if (_selectProduct != null)
        {
            _selectProduct(productItem.ProductModel);
        }

        //关闭照片视图自动旋转
        com.sytelor.AppConfig.IsAutoRotateCamera = false;
    }

    //产品列表打开
    private void _OpenProductPanel()
    {
        if (_isOpenProductPanel)
        {
            return;
        }
        _productGroup.Play(true);
        _isOpenProductPanel = true;
    }

    //产品列表关闭
    private void _CloseProductPanel()
    {
        if (!_isOpenProductPanel)
        {
            return;
        }
        _productGroup.Play(false);
        _isOpenProductPanel = false;
    }

    #region 搜索收藏

    private UISprite _searchSp
    {
        get
        {
            // Fetched with GetComponent on every access.
            return _search.GetComponent<UISprite>();
        }
        set
        {
            _search.GetComponent<UISprite>();
        }
    }

    private UISprite _favoriteSp
    {
        get
        {
            return _favorite.GetComponent<UISprite>();
        }
        set
        {
            _favorite.GetComponent<UISprite>();
        }
    }

    private void _OnSearch(GameObject g)
    {
        //关闭铺设界面
        PavePanel._Instance.ClosePavePanel();

        if (_onSearchFavoriteDel != null)
        {
            //搜索和收藏同一时间只能选择打开一个
            _onSearchFavoriteDel();
        }
        else
        {
            // The search panel opens on every click; the rest runs only when no previous search is
            // being continued.
            SearchPanel._Instanct.OnOpen();

            Debug.Log("_isSearchAgain " + _isSearchAgain);

            // RestSearch sets this flag when the search panel is closed by a click, so the
            // previous query and highlight are kept.
            if (_isSearchAgain)
            {
                return;
            }
            SearchPanel._Instanct._searchValue = string.Empty;
            _searchSp.color = Manager.SelectColor;
            _OpenBackSeriesBtn();
            _isSearch = true;
            if (_isFavorite)
            {
                _RestFavorite();
            }
        }
    }

    private void _RestSearch()
    {
        // Does nothing unless search mode is on; otherwise it closes the search panel through
        // _closeDel and clears both flags.
        if (_isSearch)
        {
            _searchSp.color = Color.white;
            if (SearchPanel._Instanct._closeDel != null)
            {
                SearchPanel._Instanct._closeDel();
            }
            _isSearch = false;

            _isSearchAgain = false;
        }
    }

    //当前选择的搜索结果选择继续搜索
    public void RestSearch()
    {
        _isSearchAgain = true;
    }

    private void _OnFavorite(GameObject g)
    {
        //关闭铺设界面
        PavePanel._Instance.ClosePavePanel();

        if (_onSearchFavoriteDel != null)
        {
            //搜索和收藏同一时间只能选择打开一个
            _onSearchFavoriteDel();
        }
        else
        {
            // A second click while favorites are shown is ignored.
            if (_isFavorite)
            {
                return;
            }
            // Search mode is cleared first so only one mode stays highlighted.
            _RestSearch();
            _OpenBackSeriesBtn();
            _isFavorite = true;
            _favoriteSp.color = Manager.SelectColor;

            com.sytelor.ModelManager.GetFavoriteProducts((List<com.sytelor.GoodsCommonItemModel> list) =>
            {
                InstProduct(list);
            });
        }
    }

    private void _RestFavorite()
    {
        _favoriteSp.color = Color.white;
        _isFavorite = false;
    }

    #endregion 搜索收藏

    #region 返回系列面板

    public void CurrentSeries(com.sytelor.GoodsClassItemModel model)
    {
        _currentSeriesModel = model;

        _openSeries._nameLabel.text = model.stc_name;
    }

    private void _OnBackSeries(GameObject g)
    {
        // Restores the series button, reloads the current series' products and leaves whichever
        // mode was active.
        _backSeries.SetActive(false);
        _openSeries._gObj.SetActive(true);

        if (_currentSeriesModel != null)
        {
            InstProduct(_currentSeriesModel);
        }

        if (_isFavorite)
        {
            _RestFavorite();
        }
        else
        {
            _RestSearch();
        }
    }

    private void _OpenBackSeriesBtn()
    {
        _backSeries.SetActive(true);
        _openSeries._gObj.SetActive(false);
    }

    #endregion 返回系列面板
}
