/*
 * Lays out up to four pass slots for the current paving type and sizes the background sprite
 * behind them. PassListSet is the entry point. It stores the paving type in PavingManager and
 * parses the channel count. It then either fills slots 0 to 2 according to the product's use
 * value, or passes to _PassListSet, which shows one slot per channel. CurrentPassInfoSet later
 * swaps a product into a slot and moves the selection, driven by PassProduct's static current
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PavePassPanel : MonoBehaviour
{
    public static PavePassPanel _Instance;

    [SerializeField]
    private UISprite _bgSp;

    [SerializeField]
    private List<PassProduct> _passList = new List<PassProduct>();

    private TweenScale _mBgTween;

    private int _currentPassNum;

    private bool _isOpenBg;

    #region 获取组件

    private TweenScale _bgTween
    {
        get
        {
            if (_mBgTween == null)
            {
                _mBgTween = _bgSp.transform.GetComponent<TweenScale>();
            }
            return _mBgTween;
        }
        set
        {
            _mBgTween = value;
        }
    }

    #endregion 获取组件

    private void Awake()
    {
        _Instance = this;
    }

    private void OnDestroy()
    {
        _Instance = null;
    }

    public void PassListSet(com.sytelor.PavingTypeItemModel pave, com.sytelor.GoodsCommonItemModel product,bool isNewUse = false)
    {
        // int.Parse throws on a non-numeric channel string, before any state has changed.
        _currentPassNum = int.Parse(pave.display_channel_number);
        com.sytelor.PavingManager.PavingTypeItem = pave;
        string use = product.goods_common_use;
        string combinedUse = use.Combine();
        // For these combined use values three slots are shown and the fourth is hidden; the inner
        // branch decides which slots keep their products.
        if (combinedUse == "9" || combinedUse == "11")
        {
            _OpenBg(int.Parse(pave.display_channel_number));

            _passList[0].OpenObj();
            _passList[1].OpenObj();
            _passList[2].OpenObj();

            _passList[3].CloseObj();

            if(use == "10" || use == "12")
            {
                _passList[2].InfoSet(product);
                _passList[2].Select();
                // An empty slot 0 clears only slot 1; a slot 0 whose use differs from
                // use.ReduceOne() clears both, so a matching earlier pair is kept.
                if(_passList[0]._passProduct == null)
                {
                    _passList[1].InfoSet(null);
                }
                else if(_passList[0]._passProduct.goods_common_use != use.ReduceOne())
                {
                    _passList[0].InfoSet(null);
                    _passList[1].InfoSet(null);
                }
            }
            else
            {
                _passList[0].InfoSet(product);

                // Slot 1 keeps its product when its use already matches; otherwise it is
                // overwritten.
                if (_passList[1]._passProduct == null || _passList[1]._passProduct.goods_common_use != use)
                {
                    _passList[1].InfoSet(product);
                }

                _passList[1].Select();

                if (_passList[2]._passProduct == null || _passList[2]._passProduct.goods_common_use != use.AddOne())
                {
                    _passList[2].InfoSet(product);
                }
            }

        }
        else
        {
            _PassListSet(_currentPassNum, product,isNewUse);
        }
    }

    private void _PassListSet(int passNum, com.sytelor.GoodsCommonItemModel productModel,bool isNewUse)
    {
        // Under two channels no slot is shown, the background closes and the same product goes to
        // all four PavingManager product fields; -1 marks no slot selected.
        if (passNum < 2)
        {
            for (int i = 0; i < 4; i++)
            {
                _passList[i].CloseObj();
            }
            com.sytelor.PavingManager.ProductItem_Main = productModel;
            com.sytelor.PavingManager.ProductItem_Red = productModel;
            com.sytelor.PavingManager.ProductItem_Green = productModel;
            com.sytelor.PavingManager.ProductItem_Blue = productModel;
            _CloseBg();
            PassProduct._currtntIndex = -1;

            return;
        }

        // Example: passNum 3 fills slots 0 to 2 with InfoInit and closes slot 3.
        for (int i = 0; i < 4; i++)
        {
            if (i < passNum)
            {
                _passList[i].InfoInit(productModel);
            }
            else
            {
                _passList[i].CloseObj();
            }
        }

        _OpenBg(passNum);

        // isNewUse selects slot 1 instead of 0; the early return avoids reselecting the slot that
        // is already current.
        int toSelectIndex = 0;
        if (isNewUse)
        {
            toSelectIndex = 1;
        }

        if (PassProduct._currtntIndex == toSelectIndex)
        {
            return;
        }

        _passList[toSelectIndex].Select();
    }

    public void CurrentPassInfoSet(com.sytelor.GoodsCommonItemModel product)
    {
        if (_currentPassNum < 2)
        {
            com.sytelor.PavingManager.ProductItem_Main = product;
            com.sytelor.PavingManager.ProductItem_Red = product;
            com.sytelor.PavingManager.ProductItem_Green = product;
            com.sytelor.PavingManager.ProductItem_Blue = product;
            return;
        }

        string use = product.goods_common_use;
        if (use == "10" || use == "12")
        {
            _passList[2].InfoSet(product);
            _passList[2].Select();
        }
        else if (use == "9" || use == "11")
        {
            // With slot 1 current, slot 1 gets the product and the selection moves to slot 0;
            // otherwise slot 0 gets it and slot 1 is selected.
            if (PassProduct._currtntIndex == 1)
            {
                _passList[1].InfoSet(product);
                _passList[0].Select();
            }
            else
            {
                _passList[0].InfoSet(product);
                _passList[1].Select();
            }
        }
        else
        {
            // Other uses overwrite whichever slot is current, then advance the selection.
            PassProduct._current.InfoSet(product);
            _TakeTurnsSelect();
        }
    }

    private void _TakeTurnsSelect()
    {
        // Cycles through visible slots: with 3 channels index 0 goes to 1, 1 goes to 2, and 2
        // wraps to 0 because 2 + 2 > 3.
        int index = PassProduct._currtntIndex + 2 > _currentPassNum ? 0 : PassProduct._currtntIndex + 1;
        _passList[index].Select();
    }

    private void _OpenBg(int num)
    {
        // Height is set on every call, so an already open background still resizes for a new
        // channel count.
        _SetPassBg(num);

        if (_isOpenBg)
        {
            return;
        }
        _isOpenBg = true;

        _bgTween.Play(true);
    }

    private void _CloseBg()
    {
        if (!_isOpenBg)
        {
            return;
        }
        _isOpenBg = false;

        _bgTween.Play(false);
    }

    private void _SetPassBg(int num)
    {
        // Each channel adds 126 units plus a fixed 34: three channels give 126 * 3 + 34 = 412.
        _bgSp.height = 126 * num + 34;
    }
}
