/*
 * Collects a new customer's name, phone and sex from a form and submits them through
 * ModelInfo.OnAddGuest. The sex buttons set _isMan, which defaults to man, and the submit button
 * sends the form. The reply either shows a warning or adds the returned item to the shared
 * customer list and removes this view. Closing takes two steps: the close button only sets a flag,
 * and the view is removed when the background fade next finishes.
 */
using UnityEngine;
using com.sytelor;

public class AddGuestViewModel : MonoBehaviour
{

    #region 物体属性
    [SerializeField]
    GameObject _close;

    [SerializeField]
    TweenAlpha _backgroundAlpha;

    [SerializeField]
    UILabel _name;

    [SerializeField]
    UILabel _phoneNum;

    [SerializeField]
    GameObject _sex_man;

    [SerializeField]
    GameObject _sex_girl;

    [SerializeField]
    GameObject _submit;

    [SerializeField]
    UILabel _waringText;

    [SerializeField]
    TweenScale _waringTween;

    [SerializeField]
    TweenPosition _submitTween;


    #endregion

    /// <summary>
    /// Set by the close button and read by _CloseView. A fade that finishes while this is false
    /// leaves the view open.
    /// </summary>
    bool _isClose;
    bool _isMan = true;

    /// <summary>
    /// True while a warning is shown, so a success only runs the hide tweens when there is
    /// something to hide.
    /// </summary>
    bool _hasWaring;

    void Start()
    {
        UIEventListener.Get(_close).onClick += _OnClose;
        EventDelegate.Add(_backgroundAlpha.onFinished, _CloseView);
        UIEventListener.Get(_sex_man).onClick += _OnMan;
        UIEventListener.Get(_sex_girl).onClick += _OnGirl;

        UIEventListener.Get(_submit).onClick += _OnApply;
    }

    void _OnClose(GameObject g)
    {
        _isClose = true;
    }

    void _CloseView()
    {
        if (_isClose)
        {
            ViewManager.DeleView(ViewName.AddGuestView);
        }
    }

    void _OnMan(GameObject g)
    {
        _isMan = true;
    }

    void _OnGirl(GameObject g)
    {
        _isMan = false;
    }

    void _OnApply(GameObject g)
    {
        ModelInfo.OnAddGuest(
            _name.text,
            _phoneNum.text,
            _isMan,
            keyValue =>
            {
                // Key is the success flag. On failure, Value may still carry the server's errmsg;
                // on success, Value must hold the created item.
                bool isSucceed = keyValue.Key;

                if (!isSucceed)
                {
                    if (keyValue.Value != null) _OnWaring(keyValue.Value.errmsg, true);
                    else _OnWaring("新增客户失败，请重试！", true);
                    return;
                }

                // A success with no reply body gets a different message, asking the user to check
                // the input instead of just retrying.
                if (keyValue.Value == null)
                {
                    _OnWaring("新增客户失败，请确认输入是否正确！", true);
                    return;
                }

                if (_hasWaring) _OnWaring("", false);

                CustomerViewModel._Instance.AddGuest(keyValue.Value.item);

                ViewManager.DeleView(ViewName.AddGuestView);
            }
            );
    }

    void _OnWaring(string text, bool hasWaring)
    {
        _hasWaring = hasWaring;
        _waringText.text = text;
        // Both tweens play forward to show the warning and backward to hide it, so the text and
        // the submit button move together.
        _waringTween.Play(hasWaring);
        _submitTween.Play(hasWaring);
    }

}
