using UnityEngine;
using com.sytelor;

/// <summary>
/// One agency of the dealer list: thumbnail, area, name, mobile and address.
/// </summary>
public class Dealer : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _area;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _mobile;
    [SerializeField]
    private UILabel _address;

    private CompanyAgencyItemModel _agencyModel;

    public UITexture UITex
    {
        get { return _image; }
    }

    public CompanyAgencyItemModel AgencyModel
    {
        get { return _agencyModel; }
    }

    /// <summary>
    /// The default image shows until the thumbnail arrives; a late thumbnail of another agency is dropped.
    /// </summary>
    public void SetDealerInfo(CompanyAgencyItemModel model, string area)
    {
        _agencyModel = model;
        _area.text = area;
        _name.text = model.name;
        _mobile.text = model.mobile;
        _address.text = model.address;
        _image.mainTexture = Manager.DefaultImage;
        model.GetThumbnail(tex =>
        {
            if (tex != null && _agencyModel == model)
            {
                _image.mainTexture = tex;
            }
        });
    }
}
