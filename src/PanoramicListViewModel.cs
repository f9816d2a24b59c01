/*
 * Loads the panorama list after a short delay, under a loading toast, and feeds it to a
 * WrapContent list. The list calls _SetInfo to fill each item and _ClickProduct on clicks. Leaving
 * the view shows a loading popup, frees unused assets and collects garbage, then after half a
 * second returns to the home view.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class PanoramicListViewModel : MonoBehaviour 
{
    [SerializeField]
    private GameObject _Back;
    [SerializeField]
    private WrapContent _panoramicList;
    private List<CompanyPanoramaItemModel> panoramicListData = new List<CompanyPanoramaItemModel>();
    
    void Start () 
    {
        PopupsManager.ShowToastLongTime("正在加载，请稍后……");
        Invoke("_InstPanoramic", 0.2f);
        UIEventListener.Get(_Back).onClick += OnBack;
	}

    void OnBack(GameObject g)
    {
        PopupsManager.ShowLoading();

        Resources.UnloadUnusedAssets();
        GC.Collect();

        Invoke("_InvokeBack", 0.5f);
    }

    void _InvokeBack()
    {
        PopupsManager.Close();

        ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
        ViewManager.DeleView(ViewName.PanoramicListView);
    }

    void _InstPanoramic()
    {
        ModelInfo.GetCompanyPanorama((keyValue) =>
        {
            bool isSuccess = keyValue.Key;
            CompanyPanoramaResponseModel responseData = keyValue.Value;
            int count = 0;
            // A failed call, a missing response or an empty list all pass a count of zero to the
            // list.
            if(!isSuccess || responseData == null)
            {
                Debug.LogError("全景没有数据！");
                count = 0;
            }
            else if(responseData.list == null || responseData.list.Count == 0)
            {
                Debug.Log("全景数据有问题！");
                count = 0;
            }
            else
            {
                count = responseData.list.Count;
            }
            // The stored list is null only when the response is missing; _SetInfo checks for null
            // and empty before indexing it.
            panoramicListData = responseData == null ? null : responseData.list;
            _panoramicList.SetItemInfo(count, _SetInfo, _ClickProduct, null, false);
            PopupsManager.Close();
        }, false);
    }

    void _SetInfo(Transform t, int i)
    {
        if (panoramicListData == null || panoramicListData.Count < 1)
        {
            Debug.Log("全景没数据！");
            return;
        }

        Panoramic video = t.GetComponent<Panoramic>();
        video.SetPanoramicVideoInfo(panoramicListData[i], i);
        // Recolors the reused item according to whether its index is the selected one.
        video.RollingItem();
    }

    void _ClickProduct(GameObject g)
    {
        Panoramic panoramic = g.GetComponent<Panoramic>();

        panoramic.ClickItem();
    }
}
