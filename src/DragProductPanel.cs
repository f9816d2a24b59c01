/*
 * Keeps one global instance, set in Awake and cleared in OnDestroy, that shows a dragged product's
 * texture at a given size and is shown or hidden by setting its panel alpha instead of
 * deactivating the object.
 */
using UnityEngine;

public class DragProductPanel : MonoBehaviour {

    public static DragProductPanel _Instance;

    [SerializeField]
    UITexture _image;
    [SerializeField]
    UIPanel _panel;

    [SerializeField]
    Transform _mDragProduct;
    public Transform _dragProduct
    {
        get { return _mDragProduct; }
        set { _mDragProduct = value; }
    }

    void Awake()
    {
        _Instance = this;
    }

	void OnDestroy()
    {
        _Instance = null;
    }

    public void InfoSet(Texture tex, int width, int height)
    {
        _image.mainTexture = tex;
        _image.width = width;
        _image.height = height;
    }

    public void Open()
    {
        _panel.alpha = 1;
    }

    public void Close()
    {
        _panel.alpha = 0;
    }
}
