/*
 * A search popup whose input runs a product search on every change and sends the results to
 * ProductPanel's list. OnOpen plays the four tweens forward and publishes _closeDel so
 * ProductPanel can close the popup. Closing plays them back and clears _closeDel.
 */
using System;
using UnityEngine;

public class SearchPanel : MonoBehaviour
{
    public static SearchPanel _Instanct;

    [SerializeField]
    private TweenAlpha _tweenAlpha;

    [SerializeField]
    private TweenScale _tweenScale;

    [SerializeField]
    private TweenPosition _tweenPos;

    [SerializeField]
    private TweenAlpha _bgTween;

    [SerializeField]
    private UIInput _searchInput;

    [SerializeField]
    private GameObject _close;

    public Action _closeDel;

    public string _searchValue
    {
        get
        {
            return _searchInput.value;
        }
        set
        {
            _searchInput.value = value;
        }
    }

    private void Awake()
    {
        _Instanct = this;
    }

    private void OnDestroy()
    {
        _Instanct = null;
    }

    private void Start()
    {
        //增加关闭事件
        UIEventListener.Get(_close).onClick += _OnClose;
        // Clicking the dim background closes the popup the same way the close button does.
        UIEventListener.Get(_bgTween.gameObject).onClick += _OnClose;

        //增加键盘输入事件
        EventDelegate.Add(_searchInput.onChange, _OnSearch);
    }

    //搜索
    private void _OnSearch()
    {
        Debug.Log(_searchInput.value);

        // Results arrive asynchronously and replace the product list.
        com.sytelor.ModelManager.GetSearchInAllProducts(_searchInput.value, productList =>
        {
            ProductPanel._Instance.InstProduct(productList);
        });
    }

    //搜索界面的打开
    public void OnOpen()
    {
        _tweenAlpha.Play(true);
        _tweenPos.Play(true);
        _tweenScale.Play(true);
        _bgTween.Play(true);

        _closeDel = _OnClose;
    }

    //搜索界面的关闭
    private void _OnClose(GameObject g)
    {
        _OnClose();

        // Only click-driven closes mark the search for continuation, so ProductPanel's next search
        // click keeps the previous query.
        ProductPanel._Instance.RestSearch();
    }

    //搜索界面的关闭
    private void _OnClose()
    {
        _tweenAlpha.Play(false);
        _tweenPos.Play(false);
        _tweenScale.Play(false);
        _bgTween.Play(false);

        // Cleared so ProductPanel does not try to close a popup that is already closed.
        _closeDel = null;
    }
}
