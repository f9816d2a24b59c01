/*
 * Drives one reusable popup: Open resets its text and hides both buttons, SetButtons then shows
 * each button that got a text and stores its callback, and CloseAfter schedules Close through
 * Unity's Invoke by method name. Every Open and Close cancels a pending timed Close, so a popup
 * reopened before its timer fires stays visible. A button tap closes the popup first and then runs
 * the stored callback.
 */
using System;
using UnityEngine;

/// <summary>
/// A popup shown by PopupsManager: its text, background and up to two buttons.
/// </summary>
public class MessageBox : MonoBehaviour
{
    [SerializeField]
    private UILabel _text;
    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private GameObject _confirm;
    [SerializeField]
    private UILabel _confirmText;
    [SerializeField]
    private GameObject _cancel;
    [SerializeField]
    private UILabel _cancelText;

    private Action _onConfirm;
    private Action _onCancel;

    public int _SetBackgroundWidth
    {
        set { _background.width = value; }
    }

    void Awake()
    {
        // Buttons left unassigned are skipped, here and in _SetButton, so a popup without one or
        // both buttons still works.
        if (_confirm != null) UIEventListener.Get(_confirm).onClick += _OnConfirm;
        if (_cancel != null) UIEventListener.Get(_cancel).onClick += _OnCancel;
    }

    /// <summary>
    /// Shows the popup on top with the text and no buttons.
    /// </summary>
    public void Open(string text)
    {
        CancelInvoke("Close");
        _text.text = text;
        SetButtons(null, null, null, null);
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A button whose text is null stays hidden.
    /// </summary>
    public void SetButtons(string confirm, Action onConfirm, string cancel, Action onCancel)
    {
        _onConfirm = onConfirm;
        _onCancel = onCancel;
        _SetButton(_confirm, _confirmText, confirm);
        _SetButton(_cancel, _cancelText, cancel);
    }

    private void _SetButton(GameObject button, UILabel label, string text)
    {
        if (button == null) return;
        button.SetActive(text != null);
        if (label != null) label.text = text ?? string.Empty;
    }

    public void CloseAfter(float seconds)
    {
        CancelInvoke("Close");
        Invoke("Close", seconds);
    }

    public void Close()
    {
        CancelInvoke("Close");
        gameObject.SetActive(false);
    }

    private void _OnConfirm(GameObject g)
    {
        // Closing before the callback lets the callback open this popup again without it being
        // hidden right afterwards.
        Action action = _onConfirm;
        Close();
        if (action != null) action();
    }

    private void _OnCancel(GameObject g)
    {
        Action action = _onCancel;
        Close();
        if (action != null) action();
    }
}
