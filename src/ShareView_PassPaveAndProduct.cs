/*
 * Fills a share card with one paving entry and at most four products. The first min(count, 4)
 * product slots get data and the rest are hidden; with two products, slots 0 and 1 are filled and
 * slots 2 and 3 are deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
/// <summary>
/// ShireView-pass 铺装 商品
/// </summary>
public class ShareView_PassPaveAndProduct : MonoBehaviour
{
    [SerializeField]
    private Pave _pave;

    [SerializeField]
    private List<Product> _productList;

    public void SetPassPaveAndProduct(PavingTypeItemModel paveModel, List<GoodsCommonItemModel> product)
    {
        _pave.SetPaveInfo1(paveModel);

        int count = product.Count;
        count = count > 4 ? 4 : count;
        // _productList needs at least four entries. Slots hidden here are never reactivated by a
        // later call.
        for (int i = 0; i < 4; i++)
        {
            if (i < count)
            {
                _productList[i].SetProductInfo(product[i]);
            }
            else
            {
                _productList[i].gameObject.SetActive(false);
            }
        }
    }
}
