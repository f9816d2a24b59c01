/*
 * Shows one panorama item in a scrolling list and tracks the selected item in two static fields
 * shared by every instance. List items are reused for different indices, so the selection is held
 * as an index. RollingItem recolors an item as selected or not after its data changes. ClickItem
 * moves the selection and opens the item's URL.
 */
using UnityEngine;
using com.sytelor;

public class Panoramic : MonoBehaviour
{
    [SerializeField]
    private UITexture _panoramicImage;
    [SerializeField]
    private UILabel _panoramicName;
    [SerializeField]
    private UISprite _panoramicBorder;

    private CompanyPanoramaItemModel _panoramicVideo;
    private int _index;

    void OnDestroy()
    {
        _last = null;
        _lastIndex = -1;
    }

    /// <summary>
    /// The image may arrive later, so the name and data are set first and the image is fitted when
    /// it arrives; an image of data the item no longer shows is dropped.
    /// </summary>
    public void SetPanoramicVideoInfo(CompanyPanoramaItemModel panoramicVideo, int index)
    {
        panoramicVideo.GetImage((image) =>
        {
            if (_panoramicVideo != panoramicVideo)
            {
                return;
            }
            if (image == null)
            {
                Debug.LogError("智能家居视频图片没有！");
                return;
            }

            // The widget's current size is the box the image must fit. MakePixelPerfect resizes
            // the widget to the texture's own size, and any side that overflows is then clamped
            // with the aspect locked to it. For a 400 by 300 box and an 800 by 400 image, the
            // width is set to 400 and the height follows to 200.
            int width = _panoramicImage.width;
            int height = _panoramicImage.height;
            _panoramicImage.mainTexture = image;
            _panoramicImage.MakePixelPerfect();
            if(_panoramicImage.width > width)
            {
                _panoramicImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                _panoramicImage.width = width;
            }
            if(_panoramicImage.height > height)
            {
                _panoramicImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _panoramicImage.height = height;
            }
        });
        _panoramicName.text = panoramicVideo.name;
        _panoramicVideo = panoramicVideo;
        _index = index;
    }

    private static Panoramic _last;
    private static int _lastIndex = -1;
    public void ClickItem()
    {
        // Clicking the selected instance again does nothing while it still shows the selected index.
        if (this == _last && _index == _lastIndex) return;
        // Restores the previous item's yellow colors before this one turns blue.
        if(_last != null)
        {
            _RestSelect(_last);
        }
        _Select();
        _last = this;
        _lastIndex = _index;

        _panoramicVideo.OpenURL();
    }

    public void RollingItem()
    {
        if(_last != null)
        {
            // Compares indices, not instances, because this item may now show another entry;
            // nothing changes while no item is selected.
            if(_index == _lastIndex)
            {
                _Select();
            }
            else
            {
                _RestSelect(this);
            }
        }
    }

    void _Select()
    {
        _ShowEffect(this, Manager.BlueText, Manager.BlueText);
    }

    void _RestSelect(Panoramic video)
    {
        _ShowEffect(video, Manager.YellowText, Manager.YellowText);
    }

    void _ShowEffect(Panoramic video, Color32 textColor, Color32 borderColor)
    {
        if (video == null) return;
        
        //标题
        video._panoramicName.color = textColor;
        //选择框
        video._panoramicBorder.color = borderColor;
    }
}
