/*
 * Shows a scrolling list of certificate pictures from a company resource category and opens a
 * zoomed gallery when one is tapped. Start_Data fetches the categories and takes the first
 * subcategory of the first category. _InstListInfo then checks the resource list and loads that
 * category's items, which _GetData stores in _cateDataList and hands to the WrapContent. The
 * WrapContent calls back to register each row object in _cateItemList and to fill rows by index. A
 * tap stores its arguments in the pending fields, and the gallery is built only after the zoom
 * animation calls _CreatBigImageListView.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class CertificateViewModel : MonoBehaviour
{

    [SerializeField]
    UIPanel _CateGroup;

    [Header("--------------- 荣誉证书数据 ----------------")]
    [SerializeField]
    WrapContent _cateList;

    /// <summary>
    /// First subcategory of the first category returned by the server; null until Start_Data
    /// succeeds.
    /// </summary>
    CompanyResourceCategoryItemModel _cateCategoryModel;

    List<CompanyResourceItemModel> _cateDataList = new List<CompanyResourceItemModel>();

    /// <summary>
    /// Maps each row object to its PictureInfo. Filled through _CateItemListAddComponent, and read
    /// both when rows are filled and when returning from the gallery.
    /// </summary>
    Dictionary<GameObject, PictureInfo> _cateItemList = new Dictionary<GameObject, PictureInfo>();

    UIPanel _bigPictureListPanel;

    void Start()
    {
        // Registers the parent's Control_Cate as the last shown view before any data is requested.
        Control_Cate.LastView = _CateGroup.transform.parent.GetComponent<Control_Cate>();
        Start_Data();
    }

    void Start_Data()
    {
        ModelInfo.GetCompanyResourceCategory((keyValue) =>
        {
            bool isSucceed = keyValue.Key;
            CompanyResourceCategoryResponseModel resourceCategoryModel = keyValue.Value;

            // Any missing level of the category tree ends in _GetCateData(null), which shows the
            // no-data toast and an empty list.
            if (!isSucceed || resourceCategoryModel == null ||
                resourceCategoryModel.list == null || resourceCategoryModel.list.Count == 0 ||
                resourceCategoryModel.list[0].subcategories == null || resourceCategoryModel.list[0].subcategories.Count == 0
                )
            {
                _GetCateData(null);
                return;
            }

            _cateCategoryModel = resourceCategoryModel.list[0].subcategories[0];

            _InstCate();

        }, false);
    }

    void _InstCate()
    {
        Debug.Log("_cateCategoryModel : " + _cateCategoryModel.name);
        _InstListInfo(0, _cateCategoryModel, _GetCateData);
    }

    void _CateInfo(Transform t, int i)
    {
        _SetItemInfo(_cateItemList, _cateDataList, t.gameObject, i);
    }
    void _CateItemListAddComponent(GameObject g) { _cateItemList.Add(g, g.GetComponent<PictureInfo>()); }

    void _ClickCate(GameObject g)
    {
        PictureInfo pictureInfo = g.GetComponent<PictureInfo>();
        pictureInfo.SetBorderColor();
        _OpenBigPictureList(pictureInfo.UITex, g.transform, pictureInfo.Index, ref _cateDataList, _BackToCateList);
    }


    void _InstListInfo(int listIndex, CompanyResourceCategoryItemModel dataCategory, System.Action<List<CompanyResourceItemModel>> listData)
    {
        ModelInfo.GetCompanyResource((keyValue) =>
        {
            bool isSucceed = keyValue.Key;
            CompanyResourceResponseModel resourceModel = keyValue.Value;
            if (!isSucceed || resourceModel == null) { Debug.Log("企业资源没有！"); return; }

            // When the resource list or the entry at listIndex is empty, the method only logs and
            // never calls listData, so the list keeps what it showed before.
            if (resourceModel.list == null || resourceModel.list.Count == 0 ||
                resourceModel.list[listIndex] == null || resourceModel.list[listIndex].resource_list == null || resourceModel.list[listIndex].resource_list.Count == 0)
            {
                Debug.Log("ModelInfo.GetCompanyResource的" + listIndex + "没有数据"); return;
            }

            if (dataCategory == null) { Debug.Log(dataCategory + " 分类没有数据！"); return; }

            // The category's items are fetched only after the resource check passes, and they
            // arrive through listData.
            ModelManager.GetCompanyResourceData(dataCategory, (list) =>
            {
                listData(list);
            });
        }, false);
    }


    void _GetCateData(List<CompanyResourceItemModel> list)
    {
        _GetData(list, ref _cateDataList, _cateList, _CateInfo, _ClickCate, _CateItemListAddComponent);
    }

    void _GetData(List<CompanyResourceItemModel> list,
                      ref List<CompanyResourceItemModel> recoderData,
                      WrapContent scrollingList, System.Action<Transform, int> setItemInfo,
                      UIEventListener.VoidDelegate clickEvent,
                      System.Action<GameObject> addComponent)
    {
        int count = 0;

        if (list == null || list.Count < 1)
        {
            count = 0;
            PopupsManager.ShowToast("荣誉证书没有数据！", 2);
        }
        else
        {
            count = list.Count;
        }

        // The ref parameter replaces the caller's list, so _cateDataList matches the count given
        // to the WrapContent.
        recoderData = list;
        Debug.Log("count : " + count);

        if (count > 0)
            Debug.Log(list[0].name);
        // The WrapContent gets the row count and the callbacks for filling rows, handling taps and
        // registering row objects.
        scrollingList.SetItemInfo(count, setItemInfo, clickEvent, addComponent, false);
    }

    void _SetItemInfo(Dictionary<GameObject, PictureInfo> itemList, List<CompanyResourceItemModel> listData, GameObject item, int index)
    {
        PictureInfo info = itemList[item];

        // The default image, name and index are shown until the thumbnail arrives. A late thumbnail
        // of a row the item no longer shows is dropped.
        info.SetPictureInfo(null, listData[index].name, index);

        listData[index].GetThumbnail(image =>
        {
            if (image == null) { image = Manager.DefaultImage; }

            if (info.Index == index) { info.SetPictureInfo(image, listData[index].name, index); }
        });

        info.RollEffct();
    }


    void _OpenBigPictureList(UITexture uiTexture, Transform t, int index, ref List<CompanyResourceItemModel> dataList, BackTransDel backToMinList)
    {
        Transform zoomGo = ViewManager.ShowView(ViewName.PictureZoomView);
        var pictureZoom = zoomGo.GetComponent<PictureZoomView>();
        pictureZoom.OnImageZoom(uiTexture, t, _CreatBigImageListView, () => { });

        Transform imageListGo = ViewManager.ShowView(ViewName.BigImageView);
        if (_bigPictureListPanel == null) { _bigPictureListPanel = imageListGo.GetComponent<UIPanel>(); }

        // Both gallery panels stay disabled while the zoom animation runs; _CreatBigImageListView
        // enables them.
        _bigPictureListPanel.enabled = false;
        BigImageList.Instance.BigPictureListPanel.enabled = false;

        // PictureZoomView calls _CreatBigImageListView with no arguments, so the tapped list,
        // index, back callback and texture wait in these fields until then.
        _pendingDataList = dataList;
        _pendingIndex = index;
        _pendingBackToMinList = backToMinList;
        _pendingTexture = uiTexture;
    }

    List<CompanyResourceItemModel> _pendingDataList;
    int _pendingIndex;
    BackTransDel _pendingBackToMinList;
    UITexture _pendingTexture;

    Transform _BackToCateList(int index)
    {
        return _BackToList(index, _cateList, _cateItemList);
    }

    Transform _BackToList(int index, WrapContent list, Dictionary<GameObject, PictureInfo> listDic)
    {
        // Rows reuse a fixed set of objects, so the row for an index is the entry at index modulo
        // the set size: with 6 objects, index 14 maps to object 2.
        var findObj = list.ItemList[index % list.ItemList.Count];
        list.BackToList(index, findObj);

        // The found row is highlighted, and its transform is returned to whoever invoked the back
        // callback.
        listDic[findObj.gameObject].SetBorderColor();

        return findObj;
    }


    void _CreatBigImageListView()
    {
        _bigPictureListPanel.enabled = true;

        BigImageList.Instance.BigPictureListPanel.enabled = true;

        BigImageList.Instance.SetListData(ref _pendingDataList, _pendingIndex, _pendingBackToMinList, () =>
        {
            ViewManager.HideView(ViewName.PictureZoomView);
            PopupsManager.Close();
        }
        , _pendingTexture);
    }


}
