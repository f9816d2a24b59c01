/*
 * Radio-style menu button, with the selected button shared across every instance through the
 * static LastButton. A click first restores the previous button: default name color, hidden icon
 * and its _RestAction. It then colors this button's name with _selectColor, shows its icon and
 * records it as LastButton before invoking _SelectAction. Clicking the current LastButton again
 * does nothing unless _allowClickAgain is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 我的按钮，带有文本图标
/// </summary>
public class MyButton_OnOffIcon : MonoBehaviour
{
    #region  声明
    
    [SerializeField] private UILabel _btnName;
    [SerializeField] private Color32 _defaultColor = Color.white;

    [SerializeField] private UILabel _btnEnglishName;
    [SerializeField] private GameObject _btnSelectIco;
    [SerializeField] private Color32 _selectColor = Manager.SelectColor;

    private Action _mRestAction;
    public Action _RestAction { get { return _mRestAction; } set { _mRestAction = value; } }

    private Action _mSelectAction;
    public Action _SelectAction { get { return _mSelectAction; } set { _mSelectAction = value; } }

    [SerializeField]
    private bool _allowClickAgain;

    /// <summary>
    /// Static, so it holds one selection across all MyButton_OnOffIcon instances in every menu.
    /// </summary>
    public static MyButton_OnOffIcon LastButton { get; set; }

    /// <summary>
    /// The setter ignores any value it is given. Only the getter has an effect.
    /// </summary>
    public GameObject _gameObj { get { return gameObject; } set { } }
    #endregion

    void OnDestroy()
    {
        if (LastButton == this)
        {
            LastButton = null;
        }
    }

    void OnClick()
    {
        // Ignores a repeat click on the current selection, so its handler does not run twice.
        if (this == LastButton && !_allowClickAgain)
        {
            return;
        }

        _ClickBtn();
    }

    void _ClickBtn()
    {
        _RestLastBtn();

        _btnName.color = _selectColor;
        _SetEnglishName(this, _selectColor);

        _btnSelectIco.SetActive(true);

        // Set before the select action runs, so handlers already see this button as the current
        // selection.
        LastButton = this;

        _mSelectAction?.Invoke();
    }

    void _RestLastBtn()
    {
        if (LastButton == null)
        {
            return;
        }

        LastButton._btnName.color = LastButton._defaultColor;
        _SetEnglishName(LastButton, LastButton._defaultColor);

        LastButton._btnSelectIco.SetActive(false);

        LastButton._mRestAction?.Invoke();
    }

    /// <summary>
    /// Restores this button's look only. It neither clears LastButton nor fires _RestAction, so a
    /// later click on this same button is still ignored unless _allowClickAgain is set.
    /// </summary>
    public  void RestButton()
    {
         _btnName.color = _defaultColor;
        _SetEnglishName(this, _defaultColor);

        _btnSelectIco.SetActive(false);
    }

    void _SetEnglishName(MyButton_OnOffIcon btn, Color32 color)
    {
        btn._btnEnglishName.color = color;
        // The English label ends at half alpha whatever color is passed, both for default and for
        // selected.
        btn._btnEnglishName.alpha = 0.5f;
    }
}
