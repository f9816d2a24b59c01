/*
 * Links ProductPanel, the pattern list and PavePassPanel: opening needs a chosen product, slides
 * the panel in and loads patterns through ModelInfo.GetPavingType. A tapped pattern sends itself
 * and the chosen product to PavePassPanel and slides the panel out. Each product ProductPanel
 * reports through _selectProduct goes to PavePassPanel's current channel.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// The paving patterns of the room view. A tapped pattern lays the chosen product out in the pattern's
/// channels; a product tapped in the product list goes to the selected channel.
/// </summary>
public class PavePanel : MonoBehaviour
{
    public static PavePanel _Instance;

    [SerializeField]
    private GameObject _open;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private Paving _pavingPrefab;
    [SerializeField]
    private UIGrid _grid;

    private List<Paving> _pavings = new List<Paving>();
    private bool _isOpen;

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
        UIEventListener.Get(_open).onClick += _OnOpen;
        // ProductPanel._Instance must already exist when this Start runs.
        ProductPanel._Instance._selectProduct += _OnSelectProduct;
    }

    public void ClosePavePanel()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tweenPos.Play(false);
    }

    /// <summary>
    /// Opens the patterns, or closes them when open. A product must be chosen first.
    /// </summary>
    private void _OnOpen(GameObject g)
    {
        if (_isOpen)
        {
            ClosePavePanel();
            return;
        }

        if (ProductPanel._Instance._currentProduct == null)
        {
            PopupsManager.ShowToast(Manager.GetCurrentText("请先选择产品", "Choose a product first", "Elija un producto primero"), 2f);
            return;
        }

        _isOpen = true;
        _tweenPos.Play(true);

        ModelInfo.GetPavingType(kv =>
        {
            // A failed request (false key) or a null value counts as no patterns, which hides
            // every existing item.
            List<PavingTypeItemModel> list = kv.Key && kv.Value != null ? kv.Value.list : null;
            int count = list == null ? 0 : list.Count;
            // Items are reused: the loop runs to the larger of pattern count and item count,
            // adding an item only at a missing index and hiding the surplus; with 3 patterns and 5
            // items, items 0 to 2 show and 3 and 4 hide.
            for (int i = 0; i < Mathf.Max(count, _pavings.Count); i++)
            {
                if (i == _pavings.Count)
                {
                    Paving paving = Instantiate(_pavingPrefab, _grid.transform);
                    paving.transform.localScale = Vector3.one;
                    paving._selectDel = _OnSelectPave;
                    _pavings.Add(paving);
                }
                _pavings[i].ShowVsHeid(i < count);
                if (i < count)
                {
                    _pavings[i].InfoSet(list[i]);
                }
            }
            _grid.Reposition();
        }, false);
    }

    private void _OnSelectPave(PavingTypeItemModel pave)
    {
        PavePassPanel._Instance.PassListSet(pave, ProductPanel._Instance._currentProduct);
        ClosePavePanel();
    }

    private void _OnSelectProduct(GoodsCommonItemModel product)
    {
        PavePassPanel._Instance.CurrentPassInfoSet(product);
    }
}
