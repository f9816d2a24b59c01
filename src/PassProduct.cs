using System;
using UnityEngine;
using com.sytelor;

/// <summary>
/// One channel slot of the paving pattern. Slot 0 to 3 (its order among the slots under its parent) holds
/// the main, red, green and blue channel's product of PavingManager; the selected slot takes the next
/// product tapped.
/// </summary>
public class PassProduct : MonoBehaviour
{
    public static int _currtntIndex = -1;
    public static PassProduct _current;

    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UISprite _select;

    private GoodsCommonItemModel _product;
    private int _mIndex = -1;

    public GoodsCommonItemModel _passProduct
    {
        get { return _product; }
    }

    private int _index
    {
        get
        {
            if (_mIndex < 0)
            {
                _mIndex = Array.IndexOf(transform.parent.GetComponentsInChildren<PassProduct>(true), this);
            }
            return _mIndex;
        }
    }

    void OnDestroy()
    {
        if (_current == this)
        {
            _current = null;
            _currtntIndex = -1;
        }
    }

    void OnClick()
    {
        Select();
    }

    public void OpenObj()
    {
        gameObject.SetActive(true);
    }

    public void CloseObj()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the slot with the product, keeping the one it holds when that has the same use.
    /// </summary>
    public void InfoInit(GoodsCommonItemModel product)
    {
        OpenObj();
        bool keep = _product != null && _product.goods_common_use == product.goods_common_use;
        InfoSet(keep ? _product : product);
    }

    /// <summary>
    /// Puts the product (null empties the slot) in the slot and in its channel.
    /// </summary>
    public void InfoSet(GoodsCommonItemModel product)
    {
        _product = product;
        switch (_index)
        {
            case 0: PavingManager.ProductItem_Main = product; break;
            case 1: PavingManager.ProductItem_Red = product; break;
            case 2: PavingManager.ProductItem_Green = product; break;
            default: PavingManager.ProductItem_Blue = product; break;
        }

        _name.text = product == null ? string.Empty : product.goods_common_name;
        _image.mainTexture = Manager.DefaultImage;
        if (product != null)
        {
            product.GetThumbnail(tex =>
            {
                if (tex != null && _product == product)
                {
                    _image.mainTexture = tex;
                }
            });
        }
    }

    public void Select()
    {
        if (_current != null && _current != this)
        {
            _current._select.color = Color.white;
        }
        _current = this;
        _currtntIndex = _index;
        _select.color = Manager.SelectColor;
    }
}
