// Stand-in for NGUI's layout pieces: UIGrid (lays its active children in cells), UIScrollView (returns to
// its start) and SpringPanel (moves a panel to a target over frames).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>Cells in a line before the next line starts; 0 means one line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Reposition at the next Update.</summary>
    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    /// <summary>Active children in order, left to right then downwards (Horizontal) or top to bottom then right.</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(along * cellWidth, -across * cellHeight, z)
                : new Vector3(across * cellWidth, -along * cellHeight, z);
        }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow) Reposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;
    Vector3 mStartPosition;
    Vector2 mStartClip;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
                mStartPosition = transform.localPosition;
                mStartClip = mPanel.clipOffset;
            }
            return mPanel;
        }
    }

    void Awake()
    {
        UIPanel p = panel;
    }

    /// <summary>Back to where the view started: its position and clip offset; a running spring stops.</summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        transform.localPosition = mStartPosition;
        p.clipOffset = mStartClip;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Moves the panel's transform towards target; the clip offset moves the other way, as a scroll.</summary>
    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.0001f;
        if (done) after = target;
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}
