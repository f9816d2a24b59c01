/*
 * Global instance for the editing tool panel: opening and closing slide it with a TweenPosition,
 * update RightGroup and raise actions that FullScreen subscribes to. The move and rotate handlers
 * switch AppConfig flags on and off, undo goes through the UndoCommandManager singleton, and
 * AwakenUndo enables or greys out the undo button through CustomButton's Activate and Disable.
 */
using UnityEngine;
using com.sytelor;
using System;

public class FunctionPanel : MonoBehaviour
{

    public static FunctionPanel _Instance;

    public Action _OpenFunctionAction;
    public Action _CloseFunctionAction;

    [SerializeField]
    TweenPosition _tweenPos;

    void Awake()
    {
        _Instance = this;
    }

	void OnDestroy()
    {
        _Instance = null;
    }

    public void OpenFunctionPanel()
    {
        RightGroup._Instance.OnProductIntoScreen();
        _tweenPos.Play(true);

        if(_OpenFunctionAction != null)
        {
            _OpenFunctionAction();
        }
    }

    public void CloseFunctionPanel()
    {
         // RightGroup is restored only when no product is selected; with a product selected it
         // stays as it is.
         if (ProductPanel._Instance._currentProduct == null)
         {
             RightGroup._Instance.RestOnProductIntoScreen();
         }
         _tweenPos.Play(false);

        if(_CloseFunctionAction != null)
        {
            _CloseFunctionAction();
        }
    }

    public void OnMove()
    {
        Debug.Log("点击移动");
        AppConfig.IsEnableTileOffset= true;
    }

    public void RestMove()
    {
        Debug.Log("取消移动");
        AppConfig.IsEnableTileOffset = false;

    }

    public void OnRotate()
    {
        AppConfig.IsEnableTileRotation = true;
        Debug.Log("点击旋转");

    }

    public void RestRotate()
    {
        AppConfig.IsEnableTileRotation = false;
        Debug.Log("取消旋转");

    }

    public void OnUndo()
    {
        Debug.Log("点击撤销");
        Singleton<UndoCommandManager>.Instance.Undo();
    }

    public void AwakenUndo(bool isWake)
    {
        if (isWake)
        {
            InteractionViewModel._Instance._undoBtn.Activate();
        }
        else
        {
            InteractionViewModel._Instance._undoBtn.Disable();
        }
    }

    public void OnEsc()
    {
        Debug.Log("点击退出");
        // Esc only closes the panel, which also raises the close action.
        CloseFunctionPanel();
    }
}
