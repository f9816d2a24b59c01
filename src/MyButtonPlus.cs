/*
 * Click-selectable button built from NGUI sprites and labels, with a single selection shared
 * across all instances through the static _lastPlusButton. Selecting a button first restores the
 * previous one to its default colors and runs its _RestAction. It then applies this button's
 * select colors, runs _SelectAction, and records this button as the current one. OnClick is the
 * NGUI click message, and _isStartSelect selects the button in Start.
 */
using System;
using UnityEngine;

/// <summary>
/// 自定义UI组成的Button
/// </summary>
public class MyButtonPlus : MonoBehaviour
{
    private Action _mRestAction;
    public Action _RestAction { get { return _mRestAction; } set { _mRestAction = value; } }

    private Action _mSelectAction;
    public Action _SelectAction { get { return _mSelectAction; } set { _mSelectAction = value; } }

    [SerializeField]
    private UISprite[] _spriteGroup;
    [SerializeField]
    private Color32[] _spriteDefaultColor;
    [SerializeField]
    private Color32[] _spriteSelectColor;

    [SerializeField]
    private UILabel[] _textGroup;
    [SerializeField]
    private Color32[] _textDefaultColor;
    [SerializeField]
    private Color32[] _textSelectColor;

    [SerializeField]
    private bool _isStartSelect;

    void Start ()
    {
        if (_isStartSelect)
        {
            _Select();
        }
    }

    void OnDestroy()
    {
        // Drops the static reference so a later selection does not try to recolor a destroyed
        // button.
        if (_lastPlusButton == this)
        {
            _lastPlusButton = null;
        }
    }

    void OnClick()
    {
        _Select();
    }

    static MyButtonPlus _lastPlusButton;

    void _Select()
    {
        // Runs before recoloring. Clicking the button that is already selected therefore resets it
        // and fires its _RestAction, then selects it again.
        _OnRestButton();

        _SetButtonColor(this, _spriteSelectColor, _textSelectColor);

        _SelectAction?.Invoke();

        // Set after _SelectAction runs, so while that handler runs, _lastPlusButton is still null.
        _lastPlusButton = this;
    }

    void _OnRestButton()
    {
        if (_lastPlusButton == null)
        {
            return;
        }

        _SetButtonColor(_lastPlusButton, _lastPlusButton._spriteDefaultColor, _lastPlusButton._textDefaultColor);

        _lastPlusButton._mRestAction?.Invoke();

        _lastPlusButton = null;
    }

    /// <summary>
    /// The color arrays are read by the same index as the groups. Each one needs at least as many
    /// entries as its group, or the loop throws an IndexOutOfRangeException.
    /// </summary>
    void _SetButtonColor(MyButtonPlus button, Color32[] spriteColor, Color32[] textColor)
    {
        for (int i = 0, spriteCount = button._spriteGroup.Length; i < spriteCount; i++)
        {
            button._spriteGroup[i].color = spriteColor[i];
        }

        for (int i = 0, textCount = button._textGroup.Length; i < textCount; i++)
        {
            button._textGroup[i].color = textColor[i];
        }
    }
}
