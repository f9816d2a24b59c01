using System;
using UnityEngine;

/// <summary>
/// A tab of the child menu: the selected tab shows its background and coloured text; one tab is selected at
/// a time. A tap selects it and runs _clickEvent.
/// </summary>
public class SwitchBgVsTextColorBtn : MonoBehaviour
{
    [SerializeField]
    private UISprite _bg;
    [SerializeField]
    private UILabel _text;

    public Action _clickEvent;

    private static SwitchBgVsTextColorBtn _last;

    void OnDestroy()
    {
        if (_last == this)
        {
            _last = null;
        }
    }

    void OnClick()
    {
        Select();
        if (_clickEvent != null)
        {
            _clickEvent();
        }
    }

    /// <summary>
    /// Shows this tab selected without running _clickEvent.
    /// </summary>
    public void Select()
    {
        if (_last != null && _last != this)
        {
            _last._Show(false);
        }
        _last = this;
        _Show(true);
    }

    private void _Show(bool isSelect)
    {
        _bg.alpha = isSelect ? 1f : 0f;
        _text.color = isSelect ? Manager.SelectColor : Manager.Color102;
    }
}
