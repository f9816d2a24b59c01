/*
 * Drives the login screen. On start the logo slides in, and then the logo scale and the login
 * group fade play. Each time the object is enabled, the inputs are refilled from LoginInfo.Read().
 * A login click sends the account, password and remember flag to ModelManager.OnLogin, and
 * _startLoad lets only one request run at a time. A failure shows the error prompt and re-arms the
 * guard; a success closes any open prompt and replaces this view with the home view.
 */
using System;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 登录控制
/// </summary>
public class LoginViewModel : MonoBehaviour
{
    [SerializeField]
    private GameObject _LogoFg;
    [SerializeField]
    private TweenPosition _LogoTween;
    [SerializeField]
    private TweenScale _Logo;
    [SerializeField]
    private TweenAlpha _LoginGroup;
    [SerializeField]
    private UIInput _Accout;
    [SerializeField]
    private UIInput _Password;
    [SerializeField]
    private UIToggle _RememberPassword;
    [SerializeField]
    private GameObject _LoginBtn;

    [SerializeField]
    private TweenPosition _loadBtnTween;
    [SerializeField]
    private GameObject _errowGroup;
    [SerializeField]
    private UILabel _errowText;

    public string Account
    {
        get { return _Accout.value; }
        set { _Accout.value = value; }
    }

    public string Password
    {
        get { return _Password.value; }
        set { _Password.value = value; }
    }

    void Start()
    {
        _Logo.gameObject.SetActive(true);
        _LogoFg.gameObject.SetActive(true);
        // LogoUpMoveFinish starts the next two tweens when the slide ends, so the animations run
        // one after another.
        EventDelegate.Add(_LogoTween.onFinished, LogoUpMoveFinish);
        Invoke("MoveLogo", 0.1f);

        UIEventListener.Get(_LoginBtn).onClick += _OnLogin;
    }

    void OnEnable()
    {
        // Re-arms the guard on every enable, so a request left pending while the view was disabled
        // does not block the next login.
        _startLoad = true;
        _SetInputInfo();
    }

    private void _SetInputInfo()
    {
        _Accout.value = LoginInfo.Read().Account;
        _Password.value = LoginInfo.Read().Password;
        _RememberPassword.value = LoginInfo.Read().KeepPassword;
    }

    private void MoveLogo()
    {
        _LogoTween.Play(true);
    }

    private void LogoUpMoveFinish()
    {
        _Logo.Play(true);
        _LoginGroup.Play(true);
    }

    private bool _startLoad = true;
    private void _OnLogin(GameObject g)
    {
        _OnLogin();
    }

    private void _OnLogin()
    {
        if (!_startLoad) return;
        // The guard is cleared before the request and set back only on the failure paths; on
        // success the view is deleted, so it stays cleared.
        _startLoad = false;

        Debug.Log("账号：" + _Accout.value);
        PopupsManager.ShowLoading();
        ModelManager.OnLogin(_Accout.value, _Password.value, _RememberPassword.value, (keyValue) =>
        {
            bool isSuccess = keyValue.Key;
            TokenResponseModel responseData = keyValue.Value;
            Debug.Log("记住密码： " + _RememberPassword.value);
            PopupsManager.Close();
            if (!isSuccess)
            {
                _startLoad = true;
                _OpenErrowPrompt(responseData.errmsg);
                return;
            }

            if (responseData == null)
            {
                _startLoad = true;
                _OpenErrowPrompt("账号或密码不正确，请重新输入！");
                return;
            }

            // _closeErrow is non-null only while the error prompt is open, so the prompt is hidden
            // only when one is showing.
            if(_closeErrow != null)
            {
                _closeErrow();
            }

            ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
            ViewManager.DeleView(ViewName.LoginView);
        });
    }

    private Action _closeErrow;
    private void _OpenErrowPrompt(string errow)
    {
        _errowGroup.gameObject.SetActive(true);
        _errowText.text = errow;
        // The button tween plays forward here and backward in _CloseErrowPrompt, so opening and
        // closing the prompt move the button between the same two positions.
        _loadBtnTween.Play(true);
        _closeErrow = _CloseErrowPrompt;
    }

    private void _CloseErrowPrompt()
    {
        _errowText.text = string.Empty;
        _errowGroup.SetActive(false);
        _loadBtnTween.Play(false);
        _closeErrow = null;
    }
}
