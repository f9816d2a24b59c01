/*
 * Shows the company introduction text and picture, fetched by ModelInfo.GetCompanyInfo, inside a
 * scrolling panel. A faded hint is shown while more text lies below the visible area. Start
 * decides it from the scroll bar size, and each panel clip move then toggles it from the scroll
 * position.
 */
using UnityEngine;
using com.sytelor;

public class CompanyProfileViewModel : MonoBehaviour
{
    [SerializeField]
    UILabel _ProfileContent;

    [SerializeField]
    UITexture _CompanyPicture;

    [SerializeField]
    UIPanel _Panel;

    [SerializeField]
    TweenAlpha _MoreContent;

    [SerializeField]
    UIScrollBar _ScrollBar;



    void Start()
    {

        _SetContent();

        // A bar size under 0.972 means the content is taller than the panel, so the hint fades in.
        if (_ScrollBar.barSize < 0.972f)
        {
            // The tween is played only from its end value, so it is not restarted while already
            // showing or fading.
            if (_MoreContent.value == 0f)
            {
                _MoreContent.Play(true);
            }
        }
        else
        {
            if (_MoreContent.value == 1f)
            {
                _MoreContent.Play(false);
            }
        }

        _Panel.onClipMove = SwitchMore;
    }


    void SwitchMore(UIPanel panel)
    {
        // At 0.99 or more the view is at the bottom, so the hint fades out.
        if (_ScrollBar.value >= 0.99f)
        {
            if (_MoreContent.value == 1f)
            {
                _MoreContent.Play(false);
            }
        }
        else
        {
            if (_MoreContent.value == 0f)
            {
                _MoreContent.Play(true);
            }
        }
    }

    void _SetContent()
    {
        ModelInfo.GetCompanyInfo((keyValue) =>
        {
            bool isSucceed = keyValue.Key;
            CompanyInfoResponseModel companyModel = keyValue.Value;

            // 获取失败时返回;
            if (!isSucceed || companyModel == null)
                return;

            // 设置公司简介内容;
            _ProfileContent.text = companyModel.intro;

            // 获取公司简介内容中的图;
            companyModel.GetImage((image) =>
            {
                // Fits the picture into the widget's original box. It takes the pixel-perfect size
                // first, then restores the width keeping aspect, then caps the height. Example: a
                // 400×300 box and an 800×800 image give 400×400, and the height cap then gives
                // 300×300.
                var w = _CompanyPicture.width;
                var h = _CompanyPicture.height;
                _CompanyPicture.mainTexture = image;
                _CompanyPicture.MakePixelPerfect();
                _CompanyPicture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                _CompanyPicture.width = w;

                if (_CompanyPicture.width > w)
                {
                    _CompanyPicture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    _CompanyPicture.width = w;
                }

                if (_CompanyPicture.height > h)
                {
                    _CompanyPicture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    _CompanyPicture.height = h;
                }
            });
        }, false);
    }

    void _InvokeRestPanel()
    {
        SpringPanel spring = _Panel.GetComponent<SpringPanel>();
        if (spring == null)
        {
            spring = _Panel.gameObject.AddComponent<SpringPanel>();
        }

        // Springs the panel 55 units upward from where it is, adding a SpringPanel if none is
        // attached.
        spring.target = _Panel.transform.localPosition + new Vector3(0, 55, 0);
        spring.enabled = true;
    }
}
