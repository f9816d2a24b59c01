/*
 * Shows the opened panorama's materials from FullShotViewModel each time Open runs: products fill
 * a recycled list row by row through _SetInfo, seam names are joined one per line into a label,
 * and the panel slides from the opening button to its resting place. Closing only hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// The material list of the opened panorama: its products and the names of its gap fillers. It slides out
/// of the button that opened it.
/// </summary>
public class FullShotMaterialList : MonoBehaviour
{
    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private WrapContent _productList;
    [SerializeField]
    private UILabel _seams;

    private List<GoodsCommonItemModel> _products = new List<GoodsCommonItemModel>();

    void Start()
    {
        UIEventListener.Get(_close).onClick += g => _panel.SetActive(false);
    }

    public void Open(Transform from)
    {
        FullShotViewModel view = FullShotViewModel._instance;
        // Null material data becomes an empty list, so the list shows no rows.
        _products = view._materialData ?? new List<GoodsCommonItemModel>();

        List<string> names = new List<string>();
        if (view._seamData != null)
        {
            foreach (SeamItemModel seam in view._seamData)
            {
                names.Add(seam.name);
            }
        }
        _seams.text = string.Join("\n", names.ToArray());

        _panel.SetActive(true);
        _productList.SetItemInfo(_products.Count, _SetInfo, null, null, true);

        // The button's world position is turned into the local space of the tween's parent, the
        // same space as the zero end point.
        _tweenPos.from = _tweenPos.transform.parent.InverseTransformPoint(from.position);
        _tweenPos.to = Vector3.zero;
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
    }

    private void _SetInfo(Transform t, int i)
    {
        t.GetComponent<Product>().SetProductInfo(_products[i], i);
    }
}
