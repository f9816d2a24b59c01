// Stand-in for NGUI's controls: UIInput, UIToggle, UIProgressBar with UISlider and UIScrollBar. Setting a
// value that changes runs its onChange list, with the control as the static current meanwhile.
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

    /// <summary>The label showing the text: the one set, else the first in the children, else a new child.</summary>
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
        set
        {
            mLabel = value;
            if (mDefaultText == null && value != null) mDefaultText = value.text;
        }
    }

    /// <summary>Shown by the label while the value is empty.</summary>
    public string defaultText
    {
        get
        {
            UILabel l = label;
            return mDefaultText ?? "";
        }
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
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
        UILabel l = label;
        l.text = mValue.Length > 0 ? mValue : defaultText;
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    bool mValue;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            UIToggle prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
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
    public static UIProgressBar current;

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
            UIProgressBar prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
    float mSize = 1f;

    /// <summary>Visible part of the content, 0 to 1.</summary>
    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
