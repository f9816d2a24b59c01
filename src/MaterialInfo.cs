using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// One row of the share view's material list: an area's pattern and its products.
/// </summary>
public class MaterialInfo : MonoBehaviour
{
    [SerializeField]
    private ShareView_PassPaveAndProduct _passPaveAndProduct;

    public void InfoSet(PavingTypeItemModel pave, List<GoodsCommonItemModel> products)
    {
        _passPaveAndProduct.SetPassPaveAndProduct(pave, products ?? new List<GoodsCommonItemModel>());
    }
}
