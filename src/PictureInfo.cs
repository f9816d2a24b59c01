using UnityEngine;

/// <summary>
/// One picture of a company resource list: image, name and a border that marks the chosen picture. The
/// choice is kept by data index and list, so a recycled item is marked only while it shows the chosen index.
/// </summary>
public class PictureInfo : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UISprite _border;

    private static PictureInfo _last;
    private static Transform _lastList;
    private static int _lastIndex = -1;

    private int _index;

    public UITexture UITex
    {
        get { return _image; }
    }

    public int Index
    {
        get { return _index; }
    }

    /// <summary>
    /// A null image keeps the default image.
    /// </summary>
    public void SetPictureInfo(Texture2D image, string name, int index)
    {
        _image.mainTexture = image != null ? image : Manager.DefaultImage;
        _name.text = name;
        _index = index;
        RollEffct();
    }

    /// <summary>
    /// Marks this picture as the chosen one of its list.
    /// </summary>
    public void SetBorderColor()
    {
        if (_last != null && _last != this)
        {
            _last._ShowBorder(false);
        }
        _last = this;
        _lastList = transform.parent;
        _lastIndex = _index;
        _ShowBorder(true);
    }

    /// <summary>
    /// Redraws the border after the item was filled with another index.
    /// </summary>
    public void RollEffct()
    {
        _ShowBorder(_lastList == transform.parent && _lastIndex == _index);
    }

    private void _ShowBorder(bool isSelect)
    {
        _border.color = isSelect ? Manager.SelectColor : Manager.Color178;
        _name.color = isSelect ? Manager.SelectColor : Manager.Color51;
    }
}
