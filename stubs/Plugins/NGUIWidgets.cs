// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot):
// they keep size, colour, alpha, text, sprite and texture; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    Color mColor = Color.white;
    int mWidth = 100, mHeight = 100;
    AspectRatioSource mKeep;
    float mAspect = 1f;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set { mKeep = value; SetSize(mWidth, mHeight); }
    }

    /// <summary>With a locked ratio the height follows.</summary>
    public int width
    {
        get { return mWidth; }
        set { SetSize(value, mKeep == AspectRatioSource.Free ? mHeight : Mathf.RoundToInt(value / mAspect)); }
    }

    /// <summary>With a locked ratio the width follows.</summary>
    public int height
    {
        get { return mHeight; }
        set { SetSize(mKeep == AspectRatioSource.Free ? mWidth : Mathf.RoundToInt(value * mAspect), value); }
    }

    protected void SetSize(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (mKeep == AspectRatioSource.Free && h > 0) mAspect = (float)w / h;
    }

    protected void SetNativeSize(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (h > 0) mAspect = (float)w / h;
    }
}

public class UILabel : UIWidget
{
    string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    float mFill = 1f;

    public string spriteName;

    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;

    /// <summary>Takes the texture's own size.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture != null) SetNativeSize(mainTexture.width, mainTexture.height);
    }
}

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    float mAlpha = 1f;
    Vector2 mClipOffset;

    public OnClippingMoved onClipMove;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    /// <summary>Setting a new offset is a clip move: onClipMove runs.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }
}

/// <summary>Marks the root of the UI.</summary>
public class UIRoot : MonoBehaviour
{
}
