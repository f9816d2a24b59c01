/*
 * Implements toggle-style buttons that tint their sprites and label when selected and run optional
 * select and reset callbacks. The static LastBtn and Current fields are shared by all instances,
 * so clicking one button can reset the previously selected one. Click buttons go through OnClick,
 * which decides whether to reset the previous selection and then calls Select. Press buttons
 * (_isPress) do nothing in OnClick except record Current, and act in OnPress instead, optionally
 * alternating between their select and reset actions on each press. Disable and Activate grey the
 * button out and toggle its BoxCollider so it stops or resumes receiving input.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomButton : MonoBehaviour {

    #region CustomButton
    /// <summary>
    /// Each instance is added in Start and removed in OnDestroy.
    /// </summary>
    private static List<CustomButton> _allBtns = new List<CustomButton>();
    private static List<CustomButton> _currentSelect = new List<CustomButton>();
    
    /// <summary>
    /// Most recently selected click button, shared by every instance; _RestLast clears it, and
    /// RestSelf clears it when it points at the button being reset.
    /// </summary>
    private static CustomButton _mLastBtn;

    public static CustomButton LastBtn 
    {
        get { return _mLastBtn; }
        set { _mLastBtn = value; }
    }
    private static CustomButton _mCurrent;
    /// <summary>
    /// Set at the start of every OnClick, including on press buttons, so it names the last clicked
    /// button even when nothing gets selected.
    /// </summary>
    public static CustomButton Current { get { return _mCurrent; } }

    /// <summary>
    /// Optional callbacks run on selection and on reset; when null, nothing runs.
    /// </summary>
    public System.Action _SelectAction { get; set; }
    public System.Action _RestAction { get; set; }
    #endregion

    #region 按钮样式属性

    [SerializeField]
    UISprite _icon0;
    [SerializeField]
    UnityEngine.Color32 _icon0Color;
    [SerializeField]
    UISprite _icon1;
    [SerializeField]
    UnityEngine.Color32 _icon1Color;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UnityEngine.Color32 _nameColor;

    /// <summary>
    /// _selectColor replaces both icon colors and the label color on selection, and _disableColor
    /// does the same in Disable; the reset path restores the three individual colors instead.
    /// </summary>
    [SerializeField]
    UnityEngine.Color32 _selectColor;
    [SerializeField]
    UnityEngine.Color32 _disableColor = UnityEngine.Color.gray;

    public UILabel _nameLabel { get { return _name; } set { _name = value; } }
    /// <summary>
    /// Write-only; the text is dropped when no label is assigned.
    /// </summary>
    public string _setName
    {
        set
        {
            if (null != _name)
            {
                _name.text = value;
            }
        }
    }

    #endregion

    #region 按钮基本属性
    #region 可重复选中属性
    /// <summary>
    /// 是否可重复选择
    /// </summary>
    [SerializeField]
    bool _continueSelf;

    #endregion
    
    /// <summary>
    /// Changed only by Disable and Activate; while true, _SetRestColor leaves the colors alone so
    /// the grey disabled look survives resets.
    /// </summary>
    bool _isDisable;

    /// <summary>
    /// 是否为长按按钮
    /// </summary>
    [SerializeField]
    bool _isPress;

    /// <summary>
    /// 长按是否切换状态
    /// </summary>
    [SerializeField]
    bool _isSelectVsRestPress;

    /// <summary>
    /// Chooses which action the next press runs, true meaning select; it flips after each press
    /// only when _isSelectVsRestPress is set, and RestSelf puts it back to true.
    /// </summary>
    bool _isPressSelect = true;

    /// <summary>
    /// 具有互斥性的按钮分组
    /// </summary>
    [SerializeField]
    int _group;

    #endregion

    public GameObject _gObj
    {
        get { return gameObject; }
    }

    BoxCollider _mBox;
    /// <summary>
    /// Looks up the BoxCollider on first access and caches it; Activate and Disable need it to
    /// exist.
    /// </summary>
    public BoxCollider _box
    {
        get
        {
            if(_mBox == null)
            {
                _mBox = transform.GetComponent<BoxCollider>();
            }
            return _mBox;
        }
        set { _mBox = value; }
    }

    void Start()
    {
        _allBtns.Add(this);
    }

    void OnDestroy()
    {
        // Unregisters so the static list does not keep destroyed buttons; the break right after
        // Remove stops iterating a list that has just been changed.
        foreach(var item in _allBtns)
        {
            if(item == this)
            {
                _allBtns.Remove(item);
                break;
            }
        }

        foreach(var item in _currentSelect)
        {
            if(item == this)
            {
                _currentSelect.Remove(item);
            }
            break;
        }
    }
    #region CustomButtonSelect

    void OnClick()
    {
        _mCurrent = this;
        // Press buttons only record Current here; their behaviour is in OnPress.
        if (_isPress)
        {
            return;
        }

        //禁止重复点击按钮
        if (_mLastBtn != null)
        {
            // Clicking the already selected button never selects it again: with _continueSelf it
            // is toggled off through _RestLast, otherwise the click does nothing.
            if (_mLastBtn == this)
            {
                //点击同一按钮 进行取消操作
                if (_continueSelf)
                {
                    _RestLast();
                }

                return;
            }

            //若上一次点击按钮与点击该按钮为同组按钮 则restLast
            //或上一次点击按钮不能为多重选择方式
            if (_mLastBtn._group == _group && !_mLastBtn._continueSelf ||  !_mLastBtn._isPress)
            {
                _mLastBtn._RestLast();
            }
        }
        
        Select();
    }

    void OnPress(bool isDown)
    {
        if (_isPress)
        {
            // On press-down the select color is shown and the select or reset action runs; on
            // release the rest color returns, so the button is tinted only while held.
            if (isDown)
            {
                        _SetSelectColor(this);
                        if (_isPressSelect)
                        {
                            _OnSelectAction(this);
                        }
                        else
                            {
                            _OnRestAction(this);
                            }
                if (_isSelectVsRestPress)
                {
                    _isPressSelect = !_isPressSelect;
                }
            }
                else
                {
                    _SetRestColor(this);
                }
            
        }
    }
    /// <summary>
    /// 点击选中
    /// </summary>
    public void Select()
    {

        // Selects without the group checks made in OnClick, and records this button as LastBtn so
        // a later click on another button can reset it.
        _SetSelectColor(this);

        if (_SelectAction != null)
        {
            _SelectAction();
        }

        _mLastBtn = this;
    }

    public void RestSelf()
    {
        // Resets this button whether or not it is the current selection, clears LastBtn only when
        // it points here, and makes the next press start with select again.
        _SetRestColor(this);
        _OnRestAction(this);

        if (_mLastBtn == this)
        {
            _mLastBtn = null;
        }

        if (_isSelectVsRestPress)
        {
            _isPressSelect = true;
        }
    }

    /// <summary>
    /// 取消上一次的选中
    /// </summary>
    void _RestLast()
    {
        // Needs _mLastBtn to be set, which both OnClick call sites ensure; the color helper
        // tolerates null but the _RestAction lookup does not.
        _SetRestColor(_mLastBtn);

        if(_mLastBtn._RestAction != null)
        {
            _mLastBtn._RestAction();
        }

        _mLastBtn = null;
    }

    void _OnSelectAction(CustomButton btn)
    {
        if(btn._SelectAction != null)
        {
            btn._SelectAction();
        }
    }
    void _OnRestAction(CustomButton btn)
    {
        if (btn._RestAction != null)
        {
            btn._RestAction();
        }
    }

    #endregion

    void _SetSelectColor(CustomButton btn)
    {
        _SetColor(btn, _selectColor, _selectColor, _selectColor);
    }

    void _SetRestColor(CustomButton btn)
    {
        if(btn == null || _isDisable)
        {
            return;
        }

        // Restores the target button's own configured colors.
        _SetColor(btn, btn._icon0Color, btn._icon1Color, btn._nameColor);
    }

    void _SetColor(CustomButton btn, UnityEngine.Color32 icon0Color, UnityEngine.Color32 icon1Color, UnityEngine.Color32 nameColor)
    {
        // Each target is optional; a missing sprite or label is skipped.
        if (btn._icon0 != null)
        {
            btn._icon0.color = icon0Color;
        }
        if (btn._icon1 != null)
        {
            btn._icon1.color = icon1Color;
        }
        if (btn._name != null)
        {
            btn._name.color = nameColor;
        }
    }

#region Disable

    public void Activate()
    {
        // The early return makes Activate and Disable idempotent, so repeated calls neither
        // re-tint nor toggle the collider again.
        if (!_isDisable)
        {
            return;
        }

        _isDisable = false;
        _SetColor(this, _icon0Color, _icon1Color, _nameColor);
        _box.enabled = true;
    }

    public void Disable()
    {
        if (_isDisable)
        {
            return;
        }

        _isDisable = true;
        _SetColor(this, _disableColor, _disableColor, _disableColor);
        _box.enabled = false;
    }

#endregion
}
