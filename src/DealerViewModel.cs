using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// Lists the company's agencies area by area. Tapping one zooms its picture, and the next tap zooms it back
/// onto the agency.
/// </summary>
public class DealerViewModel : MonoBehaviour
{
    [SerializeField]
    private WrapContent _dealerList;

    private List<CompanyAgencyItemModel> _dealerData = new List<CompanyAgencyItemModel>();

    /// <summary>
    /// Parallel to _dealerData: the area each agency is listed under.
    /// </summary>
    private List<string> _areaData = new List<string>();

    private Dealer _zoomDealer;

    private void Start()
    {
        ModelInfo.GetCompanyAgency(keyValue =>
        {
            // A failed request has no list, so it shows the toast as an empty one does.
            if (keyValue.Value.list != null)
            {
                foreach (CompanyAgencyDictItemModel area in keyValue.Value.list)
                {
                    foreach (CompanyAgencyItemModel agency in area.area_list)
                    {
                        _dealerData.Add(agency);
                        _areaData.Add(area.area);
                    }
                }
            }

            if (_dealerData.Count < 1)
            {
                PopupsManager.ShowToast("经销商没有数据！", 2);
            }

            _dealerList.SetItemInfo(_dealerData.Count, _SetInfo, _ClickDealer, null, false);
        }, false);
    }

    private void _SetInfo(Transform t, int i)
    {
        t.GetComponent<Dealer>().SetDealerInfo(_dealerData[i], _areaData[i]);
    }

    // 点击经销商，放大图片
    private void _ClickDealer(GameObject g)
    {
        Dealer dealer = g.GetComponent<Dealer>();
        dealer.AgencyModel.GetImage(image =>
        {
            _zoomDealer = dealer;
            Transform zoomGo = ViewManager.ShowView(ViewName.PictureZoomView);
            UIEventListener.Get(zoomGo.gameObject).onClick = _OnZoomBack;
            zoomGo.GetComponent<PictureZoomView>().OnImageZoom(dealer.UITex, dealer.transform, null, () =>
            {
                ViewManager.HideView(ViewName.PictureZoomView);
            }, image);
        });
    }

    // 再次点击，缩回图片
    private void _OnZoomBack(GameObject g)
    {
        g.GetComponent<PictureZoomView>().ZoomBack(_zoomDealer.transform, _zoomDealer.UITex.mainTexture, null);
    }
}
