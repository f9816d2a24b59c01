// Stand-in for NGUI's controls: UIInput, UIToggle, UIProgressBar with UISlider and UIScrollBar. Setting a
// value that changes runs its onChange list (for UIInput, with the input as the static current meanwhile).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    static UIInput mSelection;

    UILabel mLabel;
    string mValue = "";
    string mDefaultText;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The label showing the text: the first in the children, else a new child.</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = GetComponentInChildren<UILabel>();
                if (mLabel == null)
                {
                    GameObject go = new GameObject("Label");
                    go.transform.SetParent(transform, false);
                    mLabel = go.AddComponent<UILabel>();
                }
                if (mDefaultText == null) mDefaultText = mLabel.text;
            }
            return mLabel;
        }
    }

    /// <summary>The label's first text, shown while the value is empty.</summary>
    public string defaultText
    {
        get
        {
            UILabel l = label;
            return mDefaultText;
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            UIInput prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    public bool isSelected
    {
        get { return mSelection == this; }
        set
        {
            if (value) mSelection = this;
            else if (mSelection == this) mSelection = null;
        }
    }

    void UpdateLabel()
    {
        label.text = mValue.Length > 0 ? mValue : defaultText;
    }
}

public class UIToggle : MonoBehaviour
{
    bool mValue;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>A tap flips the toggle.</summary>
    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Between 0 and 1.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            value = Mathf.Clamp01(value);
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
    /// <summary>Visible part of the content: all of it, as nothing is laid out here.</summary>
    public float barSize { get { return 1f; } }
}
