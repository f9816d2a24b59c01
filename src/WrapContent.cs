using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolled list that recycles its items: at most _maxItems copies of _item are made, and data index i is
/// always shown by item i % item count. Each item is filled through the caller's callback and its taps go to
/// the caller's click handler.
/// </summary>
public class WrapContent : MonoBehaviour
{
    [SerializeField]
    private GameObject _item;
    [SerializeField]
    private UIScrollView _scrollView;
    [SerializeField]
    private int _maxItems = 12;
    [SerializeField]
    private int _perLine = 1;
    [SerializeField]
    private float _cellWidth = 200f;
    [SerializeField]
    private float _cellHeight = 200f;
    [SerializeField]
    private bool _horizontal;

    private List<Transform> _pool = new List<Transform>();
    private List<Transform> _items = new List<Transform>();
    private int _count;
    private int _start;
    private Action<Transform, int> _setItemInfo;
    private UIEventListener.VoidDelegate _clickEvent;

    /// <summary>
    /// The items in use, in the order that maps data indices onto them.
    /// </summary>
    public List<Transform> ItemList
    {
        get { return _items; }
    }

    void Awake()
    {
        _item.SetActive(false);
    }

    void Update()
    {
        if (_count <= _items.Count)
        {
            return;
        }

        int start = _StartAt(_ScrollLine() * _perLine);
        if (start != _start)
        {
            _Show(start);
        }
    }

    /// <summary>
    /// Shows count items: makes the missing item objects (addComponent runs once for each new one), then fills
    /// each through setItemInfo. resetPosition also scrolls back to the first item.
    /// </summary>
    public void SetItemInfo(int count, Action<Transform, int> setItemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> addComponent, bool resetPosition)
    {
        _count = count;
        _setItemInfo = setItemInfo;
        _clickEvent = clickEvent;

        int itemCount = Mathf.Min(count, _maxItems);
        while (_pool.Count < itemCount)
        {
            GameObject go = Instantiate(_item, _item.transform.parent);
            go.name = "Item" + _pool.Count;
            go.SetActive(true);
            UIEventListener.Get(go).onClick += _OnClick;
            _pool.Add(go.transform);
            if (addComponent != null)
            {
                addComponent(go);
            }
        }

        _items = _pool.GetRange(0, itemCount);
        for (int i = 0; i < _pool.Count; i++)
        {
            _pool[i].gameObject.SetActive(i < itemCount);
        }

        if (resetPosition)
        {
            RestListTrans();
        }
        _Show(resetPosition ? 0 : _StartAt(_start));
    }

    /// <summary>
    /// The same, handing back through restDel the call that puts the items back at the top.
    /// </summary>
    public void SetItemInfo(int count, Action<Transform, int> setItemInfo, UIEventListener.VoidDelegate clickEvent, ref Action restDel, Action<GameObject> addComponent)
    {
        restDel = RestItemPos;
        SetItemInfo(count, setItemInfo, clickEvent, addComponent, false);
    }

    /// <summary>
    /// Lays the items out from the first data index again.
    /// </summary>
    public void RestItemPos()
    {
        _Show(0);
    }

    /// <summary>
    /// Scrolls the list back to where it started.
    /// </summary>
    public void RestListTrans()
    {
        if (_scrollView != null)
        {
            _scrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Scrolls so that data index shows at the top, refilling the items; item then shows that index.
    /// </summary>
    public void BackToList(int index, Transform item)
    {
        int line = index / _perLine;
        if (_scrollView != null)
        {
            _scrollView.ResetPosition();
            Vector3 move = _horizontal ? new Vector3(-line * _cellWidth, 0, 0) : new Vector3(0, line * _cellHeight, 0);
            _scrollView.transform.localPosition += move;
            _scrollView.panel.clipOffset -= new Vector2(move.x, move.y);
        }
        _Show(_StartAt(line * _perLine));
    }

    private int _StartAt(int start)
    {
        return Mathf.Max(0, Mathf.Min(start, _count - _items.Count));
    }

    /// <summary>
    /// Lines scrolled past the start, read from the panel's clip offset.
    /// </summary>
    private int _ScrollLine()
    {
        if (_scrollView == null)
        {
            return 0;
        }
        Vector2 offset = _scrollView.panel.clipOffset;
        float scrolled = _horizontal ? offset.x : -offset.y;
        return Mathf.Max(0, Mathf.FloorToInt(scrolled / (_horizontal ? _cellWidth : _cellHeight)));
    }

    /// <summary>
    /// Places and fills the items for data indices start to start + item count - 1.
    /// </summary>
    private void _Show(int start)
    {
        _start = start;
        int itemCount = _items.Count;
        for (int i = start; i < start + itemCount; i++)
        {
            Transform t = _items[i % itemCount];
            int along = i % _perLine;
            int across = i / _perLine;
            t.localPosition = _horizontal
                ? new Vector3(across * _cellWidth, -along * _cellHeight, 0)
                : new Vector3(along * _cellWidth, -across * _cellHeight, 0);
            if (_setItemInfo != null)
            {
                _setItemInfo(t, i);
            }
        }
    }

    private void _OnClick(GameObject g)
    {
        if (_clickEvent != null)
        {
            _clickEvent(g);
        }
    }
}
