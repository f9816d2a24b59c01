/*
 * Estimates how many tiles a room needs and what they cost, from six numeric inputs. Each frame,
 * Update rereads every field and compares it with a cached copy. When any field changed, it
 * recomputes the tile count and then the price, in that order because the price multiplies the
 * stored count. Clicking a field makes it the current input, restores the placeholder of the field
 * left empty, and reports the choice through ClickInput; Enter or Tab moves on through MyKeyboard.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using com.sytelor;

public class CalculatorViewModel : MonoBehaviour
{
    #region 返回计算接口

    public delegate void ResultDelegate();

    private System.Action<UIInput> _clickInput;
    private System.Action _tileResultDel;
    private System.Action _costResultDel;

    [SerializeField]
    GameObject _back;

    [SerializeField]
    UIInput _houseLength;
    [SerializeField]
    UIInput _houseWidth;
    [SerializeField]
    UIInput _tileLength;
    [SerializeField]
    UIInput _tileWidth;
    [SerializeField]
    UIInput _attritionRate;
    [SerializeField]
    UIInput _productPrice;
    [SerializeField]
    UILabel _totalTile;
    [SerializeField]
    UILabel _totalPrice;

    /// <summary>
    /// Upper limit, in percent, for the loss rate. The AttritionRate getter rewrites the field text
    /// to this value when the input exceeds it.
    /// </summary>
    [SerializeField]
    float _MaxAttritionRate = 50f;

    UIInput _currentInput;


    /// <summary>
    /// Filled by AddEvent in on-screen order, from house length to price.
    /// </summary>
    List<UIInput> _MyInput = new List<UIInput>();

    public System.Collections.Generic.List<UIInput> MyInput
    {
        get
        {
            return _MyInput;
        }
        set
        {
            _MyInput = value;
        }
    }

    public UIInput CurrentInput
    {
        get
        {
            return _currentInput;
        }
        set
        {
            _currentInput = value;
        }
    }

    /// <summary>
    /// Last tile total, kept so OnCost can price it without recomputing.
    /// </summary>
    double _totalTileNum;

    /// <summary>
    /// Input values from the previous frame. OnResult compares against them to detect edits.
    /// </summary>
    double _hLenght;
    double _hWidth;
    double _tLenght;
    double _tWidth;
    double _mAttritionRate;
    double _mPrice;

    public System.Action TotalResultDel
    {
        get
        {
            return _tileResultDel;
        }
        set
        {
            _tileResultDel = value;
        }
    }

    public System.Action TotalCostDel
    {
        get
        {
            return _costResultDel;
        }
        set
        {
            _costResultDel = value;
        }
    }



    #region 事件控制接口

    public System.Action<UIInput> ClickInput
    {
        get
        {
            return _clickInput;
        }

        set
        {
            _clickInput = value;
        }
    }

    #endregion

    #endregion



    #region 物体赋值
    double HouseLength
    {
        get
        {
            return GetValue(_houseLength);
        }
    }

    double HouseWidth
    {
        get
        {
            return GetValue(_houseWidth);
        }
    }

    double TileLength
    {

        get
        {
            return GetValue(_tileLength);

        }
    }

    double TileWidth
    {
        get
        {
            return GetValue(_tileWidth);

        }
    }
    /// <summary>
    /// Returns the loss rate as a fraction: input 8 gives 0.08. Input 70 with the default limit of
    /// 50 rewrites the field to 50 and gives 0.5. A negative input is rewritten to 0.
    /// </summary>
    double AttritionRate
    {
        get
        {
            var rate = GetValue(_attritionRate);
            if (rate > _MaxAttritionRate)
            {
                _attritionRate.value = _MaxAttritionRate.ToString();
                rate = _MaxAttritionRate;
            }
            else if (rate < 0)
            {
                _attritionRate.value = 0.ToString();
                rate = 0;
            }

            // Reached only when the limit is set to 100 or more; the rate then becomes a fixed
            // large multiplier instead of a fraction.
            if (rate >= 100)
            {
                return 999999999999;
            }
            else
            {
                return rate / 100;
            }
        }
    }

    double ProductPrice
    {
        get
        {
            return GetValue(_productPrice);
        }
    }
    #endregion


    void Start()
    {

        AddEvent();

        // Assigned after AddEvent, replacing any delegates given through TotalResultDel or
        // TotalCostDel before Start.
        _tileResultDel = OnTitleNum;
        _costResultDel = OnCost;
    }

    void Update()
    {
        // Each property read parses its field again, and reading AttritionRate can also rewrite
        // its field.
        OnResult(ref _hLenght, HouseLength);
        OnResult(ref _hWidth, HouseWidth);
        OnResult(ref _tLenght, TileLength);
        OnResult(ref _tWidth, TileWidth);
        OnResult(ref _mAttritionRate, AttritionRate);
        OnResult(ref _mPrice, ProductPrice);
        NextInput();
    }

    #region 事件监听
    void AddEvent()
    {
        // The back button is wired only on wide screens.
        if (ResolutionUtility.IsWideScreen)
        {
            UIEventListener.Get(_back).onClick += OnBack;
        }
        UIEventListener.Get(_houseLength.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_houseWidth.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_tileLength.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_tileWidth.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_attritionRate.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_productPrice.gameObject).onClick += SetCurrentInput;

        MyInput.Add(_houseLength);
        MyInput.Add(_houseWidth);
        MyInput.Add(_tileLength);
        MyInput.Add(_tileWidth);
        MyInput.Add(_attritionRate);
        MyInput.Add(_productPrice);
    }


    void SetCurrentInput(GameObject g)
    {
        SetCurrentInput(g.GetComponent<UIInput>());
    }

    public void SetCurrentInput(UIInput input)
    {

        // Before switching, an empty previous field gets its default text back on its label so it
        // does not show blank.
        if (_currentInput != null && string.IsNullOrEmpty(_currentInput.value))
        {
            _currentInput.label.text = _currentInput.defaultText;
        }
        _currentInput = input;

        _currentInput.isSelected = true;

        // The chosen field is also published as UIInput.current, then handed to the ClickInput
        // listener if one is set.
        UIInput.current = _currentInput;
        if (_clickInput != null)
            _clickInput(_currentInput);
    }

    double GetValue(UIInput input)
    {
        // Text that does not start with a digit counts as 0. An empty field also fails the
        // pattern, so it gives 0 as well, and so does text that is no number, such as 5.5.5.
        string value = input.value;

        if (!regNum.IsMatch(value))
        {
            return 0;
        }
        double result;
        return double.TryParse(value, out result) ? result : 0;
    }

    #endregion

    void OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.MoreView);
        ViewManager.DeleView(ViewName.CalculatorView);
    }

    #region 计算结果
    void OnTitleNum()
    {

        // A zero tile side would divide by zero, so the result is cleared and the count reset,
        // which also makes OnCost show 0.0.
        if (TileLength == 0 || TileWidth == 0)
        {
            _totalTile.text = string.Empty;
            _totalTileNum = 0;
            return;
        }

        // Tile sizes are scaled by 0.001 before dividing. Example: house 4 by 3, tiles 800 by 600,
        // rate 0.08 gives lengthNum = 4 × (ceil(3 / 0.6) + 1) = 24 and widthNum = 3 × (ceil(4 /
        // 0.8) + 1) = 18, so total = 42 × 1.08 ≈ 45.36. Float rounding of 0.001f can shift the
        // last digits.
        double lengthNum = HouseLength * (Math.Ceiling(HouseWidth / (TileWidth * 0.001f)) + 1);

        double widthNum = HouseWidth * (Math.Ceiling(HouseLength / (TileLength * 0.001f)) + 1);

        double totalNum = (lengthNum + widthNum) * (1 + AttritionRate);

        _totalTile.text = totalNum.ToString();
        _totalTileNum = totalNum;
    }

    void OnCost()
    {
        // Formatted to one decimal place: for example, 45.36 tiles at 20 each gives 907.2.
        _totalPrice.text = (_totalTileNum * ProductPrice).ToString("0.0");
    }

    void OnResult(ref double oddNum, double newNum)
    {
        // Recalculates only when a value changed, so the labels are not rewritten on every frame.
        if (oddNum != newNum)
        {
            OnTitleNum();
            OnCost();
            oddNum = newNum;
        }
    }
    #endregion

    void NextInput()
    {
        // Keypad Enter, Tab and Return all advance to the next input.
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Return))
        {
            MyKeyboard.Instance.NextInput();
        }
    }

    /// <summary>
    /// Only the first character must be a digit; GetValue checks the full text with
    /// double.TryParse.
    /// </summary>
    System.Text.RegularExpressions.Regex regNum = new Regex("^[0-9]");
}
