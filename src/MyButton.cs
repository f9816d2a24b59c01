/*
 * Gives a group of buttons one shared selection through the static _LastButton. Selecting a button
 * first restores the previous one's default colors and runs its reset action, then colors this
 * button with _selectColor and runs its select action. Clicking the selected button again
 * deselects it, unless _allowSelf is set, in which case the select action just runs again. Disable
 * and Activate switch the collider and the colors, and OnDestroy keeps the shared field from
 * pointing at a destroyed button.
 */
using System;
using UnityEngine;

public class MyButton : MonoBehaviour
{
    /// <summary>
    /// Shared by every MyButton instance; null when no button is selected.
    /// </summary>
    private static MyButton _LastButton;
    [SerializeField]
    private UISprite _buttonIcon;
    [SerializeField]
    private UISprite _buttonIcon1;
    [SerializeField]
    private UILabel _buttonName;

    [SerializeField]
    private Color32 _defaultIconColor;//默认图标颜色
    [SerializeField]
    private Color32 _defaultIconColor1;//默认图标颜色1
    [SerializeField]
    private Color32 _defaultTextColor;//默认文本颜色
    [SerializeField]
    private Color32 _selectColor;
    [SerializeField]
    private Color32 _disableColor = Color.gray;

    [SerializeField]
    private bool _allowSelf = false;//是否允许连续选择自己多次，多用于关闭按键

    private Action _mRestAction;
    private Action _mSelectAction;

    void OnDestroy()
    {
        if(_LastButton == this)
        {
            _LastButton = null;
        }
    }

    public static MyButton LastButton
    {
        get{ return _LastButton; }
        set{ _LastButton = value; }
    }

    public Action _RestAction
    {
        get{ return _mRestAction; }
        set{ _mRestAction = value; }
    }

    public Action _SelectAction
    {
        get{ return _mSelectAction; }
        set{ _mSelectAction = value; }
    }

    public void OnClick()
    {
        if(_allowSelf)
        {
            _AllowContinuousSelectSelf();
            return;
        }

        // The reset comes before the self check, so clicking the selected button restores its
        // defaults and fires its reset action, then leaves nothing selected.
        if(_LastButton != null)
        {
            RestSelect(_LastButton);
            if(_LastButton == this) 
            {
                _LastButton = null;
                return;
            }
        }

        _SetButton(this, _selectColor, _selectColor, _selectColor);
        if (_SelectAction != null)
        {
            _SelectAction();
        }
        _LastButton = this;
    }

    /// <summary>
    /// Resets this button and clears the shared selection even when another button held it.
    /// </summary>
    public void RestSelect()
    {
        _SetButton(this, _defaultIconColor, _defaultIconColor1, _defaultTextColor);
        _LastButton = null;
        if(_RestAction != null)
        {
            _RestAction();
        }
    }

    /// <summary>
    /// Unlike the parameterless overload, this leaves _LastButton as it is; the caller sets it
    /// afterwards.
    /// </summary>
    public void RestSelect(MyButton myBtn)
    {
        _SetButton(myBtn, myBtn._defaultIconColor, myBtn._defaultIconColor1, myBtn._defaultTextColor);
        if(myBtn._RestAction != null)
        {
            myBtn._RestAction();
        }
    }

    /// <summary>
    /// Each sprite or label is optional and is skipped when not assigned.
    /// </summary>
    private void _SetButton(MyButton button, Color32 iconColor1, Color32 iconColor2, Color32 textColor)
    {
        if(button._buttonIcon != null)
        {
            button._buttonIcon.color = iconColor1;
        }

        if(button._buttonIcon1 != null)
        {
            button._buttonIcon1.color = iconColor2;
        }

        if(button._buttonName != null)
        {
            button._buttonName.color = textColor;
        }
    }

    public void Disable()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if(box != null)
        {
            box.enabled = false;
        }

        if(_buttonIcon != null)
        {
            _buttonIcon.color = _disableColor;
        }

        if(_buttonIcon1 != null)
        {
            _buttonIcon1.color = _disableColor;
        }

        if(_buttonName != null)
        {
            _buttonName.color = _disableColor;
        }

        // Clears the shared selection whichever button held it, without restoring that button's
        // colors.
        if(_LastButton != null)
        {
            _LastButton = null;
        }
    }

    public void Activate(GameObject g)
    {
        Activate();
    }

    /// <summary>
    /// Restores the default colors and the collider only; the button is not selected again.
    /// </summary>
    public void Activate()
    {
        _SetButton(this, _defaultIconColor, _defaultIconColor1, _defaultTextColor);
        BoxCollider box = GetComponent<BoxCollider>();
        if(box != null)
        {
            box.enabled = true;
        }
    }

    //添加特殊属性，允许连续多次选择自己
    private void _AllowContinuousSelectSelf()
    {
        if(_LastButton != null)
        {
            // Repeat clicks on the selected button rerun the select action without a reset, so the
            // colors and _LastButton stay as they are.
            if(_LastButton == this)
            {
                if (_SelectAction != null)
                {
                    _SelectAction();
                }
                return;
            }
            RestSelect(_LastButton);
        }

        _SetButton(this, _selectColor, _selectColor, _selectColor);
        if (_SelectAction != null)
        {
            _SelectAction();
        }
        _LastButton = this;
    }
}
