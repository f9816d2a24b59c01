/*
 * Global instance that forwards full-screen enter and exit requests to optional callbacks and
 * fades its panels with a TweenAlpha. Start subscribes to FunctionPanel's actions, so
 * FunctionPanel's Awake must already have run; opening the function panel then hides these panels
 * and closing it shows them again.
 */
using UnityEngine;
using System;

public class FullScreen : MonoBehaviour {

    public static FullScreen _Instance;

    public Action _RestFullAction;
    public Action _FullAction;


    [SerializeField]
    TweenAlpha _tweenAlpha;

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        FunctionPanel._Instance._OpenFunctionAction += HidePanel;
        FunctionPanel._Instance._CloseFunctionAction += ShowPanel;
    }

    public void OutFullScreen()
    {
        if (_RestFullAction != null)
        {
            _RestFullAction();
        }
    }

    public void IntoFullScreen()
    {
        if (_FullAction != null)
        {
            _FullAction();
        }
    }

    /// <summary>
    /// 隐藏所有panel
    /// </summary>
    public void HidePanel()
    {
        _tweenAlpha.Play(true);
    }

    /// <summary>
    /// 显示panel
    /// </summary>
    public void ShowPanel()
    {
        _tweenAlpha.Play(false);
    }
}
