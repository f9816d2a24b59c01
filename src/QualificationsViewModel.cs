/*
 * Shows construction qualifications as a recycling picture list, loaded from the third company
 * resource category, and opens a zoomable full view on click. Start requests the categories and
 * loads the items of the third one; _InitListItem passes the count and row callbacks to
 * WrapContent. A click plays a zoom animation and stores the data list, index, back callback and
 * texture in pending fields, which _CreatBigImageListView hands to BigImageList once the zoom
 * completes. _BackToList maps a data index onto its pooled item and highlights it again.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class QualificationsViewModel : MonoBehaviour
{
    [SerializeField]
    private WrapContent _panoramicList;

    private UIPanel _bigPictureListPanel;

    private List<CompanyResourceItemModel> _qualificationsData = new List<CompanyResourceItemModel>();
    /// <summary>
    /// Filled once per pooled item object through _qualificationsItemListAddComponent and read by
    /// _BackToList.
    /// </summary>
    private Dictionary<GameObject, PictureInfo> _qualificationsItemList = new Dictionary<GameObject, PictureInfo>();

    private void Start()
    {
        _InstQualifications();
    }

    private void _InstQualifications()
    {
        ModelInfo.GetCompanyResourceCategory(keyValue =>
        {
            bool state = keyValue.Key;
            CompanyResourceCategoryResponseModel response = keyValue.Value;

            // Needs a successful response with at least three categories and a non-null third one;
            // otherwise the list is built empty and the toast is shown.
            if (!state || response == null || response.list == null || response.list.Count < 3 || response.list[2] == null)
            {
                _InitListItem(null);
                return;
            }

            // Index 2 is the third category.
            ModelManager.GetCompanyResourceData(response.list[2], list =>
            {
                _InitListItem(list);
            });

        }, false);
    }

    private void _InitListItem(List<CompanyResourceItemModel> listData)
    {
        int count = 0;
        if (listData == null || listData.Count < 1)
        {
            count = 0;

            PopupsManager.ShowToast("施工资质没有数据！", 2);
        }
        else
        {
            count = listData.Count;
        }

        // Stored even when null, in which case the list has zero items.
        _qualificationsData = listData;

        _panoramicList.SetItemInfo(count, _SetInfo, _ClickProduct, _qualificationsItemListAddComponent, false);
    }

    private void _SetInfo(Transform t, int i)
    {
        PictureInfo picInfo = t.GetComponent<PictureInfo>();

        if (picInfo == null)
        {
            Debug.Log("施工资质Item没有绑定脚本！");
            return;
        }

        // The thumbnail arrives asynchronously. The default image, name and index are shown first so a
        // recycled item does not keep another row's picture while it loads; a late thumbnail of a row
        // the item no longer shows is dropped.
        picInfo.SetPictureInfo(null, _qualificationsData[i].name, i);

        _qualificationsData[i].GetThumbnail(image => {
            if (image == null)
            {
                Debug.Log("施工资质没有图片！");
            }

            if (picInfo.Index == i)
            {
                picInfo.SetPictureInfo(image, _qualificationsData[i].name, i);
            }
        });

        picInfo.RollEffct();
    }

    private void _qualificationsItemListAddComponent(GameObject g)
    {
        // Dictionary.Add throws if the same object is passed twice, so each pooled item must
        // arrive here only once.
        _qualificationsItemList.Add(g, g.GetComponent<PictureInfo>());
    }

    private void _ClickProduct(GameObject g)
    {
        PictureInfo _picInfo = g.GetComponent<PictureInfo>();
        _picInfo.SetBorderColor();

        _OpenBigPictureList(_picInfo.UITex, g.transform, _picInfo.Index, ref _qualificationsData, _BackToQualificationsList);
    }

    private void _OpenBigPictureList(UITexture uiTexture, Transform t, int index, ref List<CompanyResourceItemModel> dataList, BackTransDel backToMinList)
    {
        Transform objPicModel = ViewManager.ShowView(ViewName.PictureZoomView, Vector3.zero);
        PictureZoomView model = objPicModel.GetComponent<PictureZoomView>();
        model.OnImageZoom(uiTexture, t, () =>
        {
            _CreatBigImageListView();
        }, () => {

        });

        Transform _Obj = ViewManager.ShowView(ViewName.BigImageView, Vector3.zero);

        if (_bigPictureListPanel == null)
        {
            _bigPictureListPanel = _Obj.GetComponent<UIPanel>();
        }

        // The panels stay disabled until the zoom view's completion callback enables them, so the
        // big list appears only after the zoom animation.
        _bigPictureListPanel.enabled = false;

        BigImageList.Instance.BigPictureListPanel.enabled = false;

        // Kept for _CreatBigImageListView, which runs later from the zoom callback; another click
        // before it runs replaces these values.
        _pendingDataList = dataList;

        _pendingIndex = index;

        _pendingBackToMinList = backToMinList;

        _pendingTexture = uiTexture;
    }

    List<CompanyResourceItemModel> _pendingDataList = null;
    int _pendingIndex = 0;
    BackTransDel _pendingBackToMinList = null;
    UITexture _pendingTexture = null;
    private void _CreatBigImageListView()
    {
        _bigPictureListPanel.enabled = true;
        BigImageList.Instance.BigPictureListPanel.enabled = true;

        BigImageList.Instance.SetListData(ref _pendingDataList, _pendingIndex, _pendingBackToMinList, () =>
        {
            ViewManager.HideView(ViewName.PictureZoomView);
            PopupsManager.Close();
        }, _pendingTexture);
    }

    #region 点击返回上级

    private Transform _BackToQualificationsList(int index)
    {
        return _BackToList(index, _panoramicList, _qualificationsItemList);
    }

    private Transform _BackToList(int index, WrapContent list, Dictionary<GameObject, PictureInfo> listDic)
    {
        // With 5 pooled items, data row 12 maps to item 12 % 5 = 2.
        Transform _t = list.ItemList[index % list.ItemList.Count];

        list.BackToList(index, _t);

        // Throws if the item object was never registered in listDic.
        listDic[_t.gameObject].SetBorderColor();

        return _t;
    }
    #endregion
}
