using System;
using UnityEngine;

/// <summary>
/// The path of the category levels opened in the series panel: tapping the first or second level goes back
/// to the categories of that level.
/// </summary>
public class CurrentProductCategory : MonoBehaviour
{
    public static CurrentProductCategory _Instance;

    [SerializeField]
    private UILabel _first;
    [SerializeField]
    private UILabel _second;

    /// <summary>
    /// Clears the highlight of the chosen second level category when the first level opens again.
    /// </summary>
    public Action _closeFirstCategoryDel;
    /// <summary>
    /// Clears the highlight of the chosen third level category when a higher level opens again.
    /// </summary>
    public Action _closeSecondCategoryDel;

    private com.sytelor.GoodsClassItemModel _firstCategory;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_first.gameObject).onClick += _OnFirst;
        UIEventListener.Get(_second.gameObject).onClick += _OnSecond;
        _first.gameObject.SetActive(false);
        _second.gameObject.SetActive(false);
    }

    public void RecordFirst(ProductCategory category)
    {
        _firstCategory = category._productSeries;
        _first.text = category._productSeries.stc_name;
        _first.gameObject.SetActive(true);
        _second.gameObject.SetActive(false);
    }

    public void RecordSecond(ProductCategory category)
    {
        _second.text = category._productSeries.stc_name;
        _second.gameObject.SetActive(true);
    }

    private void _OnFirst(GameObject g)
    {
        _Close(ref _closeSecondCategoryDel);
        _Close(ref _closeFirstCategoryDel);
        _first.gameObject.SetActive(false);
        _second.gameObject.SetActive(false);
        ProductSeriesPanel._Instance.InitSeries();
    }

    private void _OnSecond(GameObject g)
    {
        _Close(ref _closeSecondCategoryDel);
        _second.gameObject.SetActive(false);
        ProductSeriesPanel._Instance.InitSeries(_firstCategory.stc_children, 2);
    }

    private void _Close(ref Action del)
    {
        if (del != null)
        {
            del();
        }
        del = null;
    }
}
