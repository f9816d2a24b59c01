// Stand-in for NGUI's layout pieces: UIGrid (lays its active children in a row of cells), UIScrollView
// (returns to its start) and SpringPanel (moves a panel to a target over frames).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float CellWidth = 200f;

    /// <summary>Reposition at the next Update.</summary>
    public bool repositionNow;

    /// <summary>Active children in order, one cell apart from left to right.</summary>
    public void Reposition()
    {
        repositionNow = false;
        int i = 0;
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf) t.localPosition = new Vector3(i++ * CellWidth, 0f, t.localPosition.z);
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
    const float Strength = 10f;

    public Vector3 target;

    /// <summary>Moves the panel's transform towards target; the clip offset moves the other way, as a scroll.</summary>
    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-Strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.0001f;
        if (done) after = target;
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
        if (done) enabled = false;
    }
}
