using UnityEngine;
using com.sytelor;

/// <summary>
/// One product: thumbnail, name and a border marking the chosen product of its list. The choice is kept by
/// data index, so a recycled item is marked only while it shows the chosen index.
/// </summary>
public class Product : ItemInfo
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UISprite _select;

    private static Product _last;
    private static Transform _lastList;
    private static int _lastIndex = -1;

    private GoodsCommonItemModel _productModel;
    private int _index = -1;

    public GoodsCommonItemModel ProductModel
    {
        get { return _productModel; }
    }

    /// <summary>
    /// The default image shows until the thumbnail arrives; a late thumbnail of another product is dropped.
    /// </summary>
    public void SetProductInfo(GoodsCommonItemModel model, int index = -1)
    {
        gameObject.SetActive(true);
        _productModel = model;
        _index = index;
        _name.text = model.goods_common_name;
        _image.mainTexture = Manager.DefaultImage;
        model.GetThumbnail(tex =>
        {
            if (tex != null && _productModel == model)
            {
                _image.mainTexture = tex;
            }
        });
    }

    /// <summary>
    /// Redraws the border for the index now shown; isSelect marks it whatever the choice.
    /// </summary>
    public void RollEffct1(bool isSelect)
    {
        _ShowSelect(isSelect || (_lastList == transform.parent && _lastIndex == _index));
    }

    /// <summary>
    /// Marks this product as the chosen one of its list.
    /// </summary>
    public void SelectEffct2()
    {
        if (_last != null && _last != this)
        {
            _last._ShowSelect(false);
        }
        _last = this;
        _lastList = transform.parent;
        _lastIndex = _index;
        _ShowSelect(true);
    }

    private void _ShowSelect(bool isSelect)
    {
        _select.color = isSelect ? Manager.SelectColor : Manager.Color178;
        _name.color = isSelect ? Manager.SelectColor : Manager.Color51;
    }
}
