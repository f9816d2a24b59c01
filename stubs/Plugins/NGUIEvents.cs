// Stand-in for NGUI's event side: EventDelegate lists, UIEventListener and UICamera. There is no touch input;
// UICamera.Notify(go, "OnClick", null) is a user's tap and sends the message to go.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>A callback already in the list is not added twice; no caller asks for a one-shot one.</summary>
    public static void Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        if (!list.Exists(d => d.mCallback == callback)) list.Add(new EventDelegate(callback));
    }

    /// <summary>Runs each delegate in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.mCallback();
    }
}

/// <summary>Turns the OnClick message a tap sends into a call of onClick.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    int mOwner;

    void OnClick() { if (Own().onClick != null) onClick(gameObject); }

    /// <summary>A copy made by Instantiate starts with no delegate, as in Unity (it is not serialized).</summary>
    UIEventListener Own()
    {
        if (mOwner != gameObject.GetInstanceID())
        {
            mOwner = gameObject.GetInstanceID();
            onClick = null;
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

    /// <summary>The camera that handles UI events: the first enabled UI camera's, else the main camera.</summary>
    public static Camera currentCamera
    {
        get
        {
            mList.RemoveAll(u => u == null);
            Camera c = mList.Count > 0 ? mList[0].GetComponent<Camera>() : null;
            return c != null ? c : Camera.main;
        }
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
        go.SendMessage(funcName, obj);
    }
}
