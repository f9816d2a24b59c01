/*
 * Fills the contact page from two requests: company info supplies the QR code title, logo and QR
 * image, and store info supplies the address and phone lines. Tapping the phone label calls the
 * number through NativeManager.
 */
using UnityEngine;
using com.sytelor;

public class ContactUsViewModel : MonoBehaviour
{

    [SerializeField]
    UILabel _Address;

    [SerializeField]
    UITexture _QrCode;

    [SerializeField]
    UILabel _QrCodeName;

    [SerializeField]
    UILabel _phone;

    [SerializeField]
    UITexture _Logo;

    void Start()
    {
        ModelInfo.GetCompanyInfo((keyValue) =>
        {
            bool isSucceed = keyValue.Key;
            CompanyInfoResponseModel companyModel = keyValue.Value;

            if (!isSucceed)
            {
                Debug.LogWarning("公司信息获取失败！");
                return;
            }
            _QrCodeName.text = companyModel.qrcode_title;
            // 获取Logo;
            companyModel.GetLogo((logo) =>
            {
                // A missing logo falls back to the shared default image.
                if (logo == null) _Logo.mainTexture = Manager.DefaultImage;
                else
                {
                    _Logo.mainTexture = logo;
                    _Logo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                    // Pixel-perfect size comes first; then the height is capped at 280 and the
                    // width at 900, each keeping aspect. Example: a 1200×300 logo becomes
                    // 1120×280, then 900×225.
                    _Logo.MakePixelPerfect();

                    if (_Logo.height > 280)
                    {
                        _Logo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                        _Logo.height = 280;
                    }

                    if (_Logo.width > 900)
                    {
                        _Logo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                        _Logo.width = 900;
                    }
                }
            });

            // 获取二维码;
            companyModel.GetQRCode((image) =>
            {
                if (image == null) { _QrCode.mainTexture = Manager.DefaultImage; return; }
                _QrCode.mainTexture = image;
            });

        }, false);

        ModelInfo.GetStoreInfo(kv =>
        {
            // On failure, the address and phone labels keep their current text.
            if (kv.Key)
            {
                _Address.text = "地址： " + kv.Value.address;
                _phone.text = "电话： " + kv.Value.contact;
            }
        }, false);

        UIEventListener.Get(_phone.gameObject).onClick += _OnCallPhone;
    }

    void _OnCallPhone(GameObject g)
    {
        NativeManager.CallPhone(_phone.text);


        // Sets a background width of 350 on the MessageBox found at Alert under the UI root.
        ViewManager.UIRoot.Find("Alert").GetComponent<MessageBox>()._SetBackgroundWidth = 350;
    }

}
