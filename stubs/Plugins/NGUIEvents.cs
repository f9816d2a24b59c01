// Stand-in for NGUI's event side: EventDelegate lists, UIEventListener and UICamera. There is no touch input;
// UICamera.Notify(go, "OnClick", null) is a user's tap and sends the message to go.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public bool oneShot;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>A callback already in the list is not added twice.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate d in list)
        {
            if (d.mCallback == callback) return d;
        }
        EventDelegate ed = new EventDelegate(callback);
        ed.oneShot = oneShot;
        list.Add(ed);
        return ed;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d.mCallback == callback) > 0;
    }

    /// <summary>Runs each delegate in order; one-shot ones are removed after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (!list.Contains(d)) continue;
            if (d.oneShot) list.Remove(d);
            d.Execute();
        }
    }
}

/// <summary>Turns the messages a tap sends (OnClick, OnPress ...) into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick, onDoubleClick, onDragStart, onDragEnd;
    public BoolDelegate onPress, onSelect, onHover;
    public VectorDelegate onDrag;

    int mOwner;

    void OnClick() { if (Own().onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (Own().onDoubleClick != null) onDoubleClick(gameObject); }
    void OnPress(bool isDown) { if (Own().onPress != null) onPress(gameObject, isDown); }
    void OnSelect(bool selected) { if (Own().onSelect != null) onSelect(gameObject, selected); }
    void OnHover(bool isOver) { if (Own().onHover != null) onHover(gameObject, isOver); }
    void OnDragStart() { if (Own().onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (Own().onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (Own().onDragEnd != null) onDragEnd(gameObject); }

    /// <summary>A copy made by Instantiate starts with no delegates, as in Unity (they are not serialized).</summary>
    UIEventListener Own()
    {
        if (mOwner != gameObject.GetInstanceID())
        {
            mOwner = gameObject.GetInstanceID();
            onClick = onDoubleClick = onDragStart = onDragEnd = null;
            onPress = onSelect = onHover = null;
            onDrag = null;
        }
        return this;
    }

    /// <summary>The object's listener, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener.Own();
    }
}

/// <summary>Sits on the UI camera; Notify delivers the user's taps.</summary>
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> mList = new List<UICamera>();
    static Camera mCurrentCamera;

    /// <summary>The live UI camera (the first enabled one).</summary>
    public static UICamera current
    {
        get
        {
            mList.RemoveAll(c => c == null);
            return mList.Count > 0 ? mList[0] : null;
        }
    }

    /// <summary>The camera that handles UI events: the one set, else the UI camera's, else the main camera.</summary>
    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera != null) return mCurrentCamera;
            UICamera cam = current;
            Camera c = cam != null ? cam.GetComponent<Camera>() : null;
            return c != null ? c : Camera.main;
        }
        set { mCurrentCamera = value; }
    }

    void OnEnable() { mList.Add(this); }

    void OnDisable() { mList.Remove(this); }

    /// <summary>
    /// A user's action on go: the message goes to go's components unless go is hidden or its collider is off.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
