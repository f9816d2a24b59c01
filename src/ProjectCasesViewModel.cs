/*
 * Shows project cases as a recycling picture list and opens a zoomable full view when one is
 * clicked. Start requests the resource categories, takes the second one and loads its items;
 * _InitListItem then hands the item count and the row callbacks to WrapContent. A click starts a
 * zoom animation and keeps the data list, index, back callback and texture in pending fields,
 * which _CreatBigImageListView passes on to BigImageList once the zoom completes. Going back maps
 * the data index onto a pooled item and highlights it again.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class ProjectCasesViewModel : MonoBehaviour
{
    [SerializeField]
    private WrapContent _projectCasesList;

    private UIPanel _bigPictureListPanel;

    private List<CompanyResourceItemModel> _projectCasesData = new List<CompanyResourceItemModel>();

    /// <summary>
    /// Maps each pooled item object to its PictureInfo; _ProjectItemListAddComponent fills it, and
    /// it is read when returning from the full view.
    /// </summary>
    private Dictionary<GameObject, PictureInfo> _projectItemList = new Dictionary<GameObject, PictureInfo>();

    private void Start()
    {
        ModelInfo.GetCompanyResourceCategory(keyValue =>
        {
            bool state = keyValue.Key;
            CompanyResourceCategoryResponseModel response = keyValue.Value;

            // A failed request, a null response or list, or fewer than two categories all lead to
            // an empty list with the no-data toast.
            if (!state || response == null || response.list == null || response.list.Count < 2)
            {
                _InitListItem(null);
                return;
            }

            // Index 1 is the second category.
            ModelManager.GetCompanyResourceData(response.list[1], list =>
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

            PopupsManager.ShowToast("工程案例没有数据！", 2);
        }
        else {
            count = listData.Count;
        }

        // Stored even when null; the list is then built with zero items.
        _projectCasesData = listData;

        _projectCasesList.SetItemInfo(count, _SetInfo, _ClickProduct, _ProjectItemListAddComponent, false);
    }

    private void _SetInfo(Transform t, int i)
    {
        PictureInfo picInfo = t.GetComponent<PictureInfo>();

        if (picInfo == null)
        {
            Debug.Log("工程案例Item没有绑定脚本");
            return;
        }

        // The thumbnail arrives asynchronously. The default image, name and index are shown first so a
        // recycled item does not keep the previous row's picture in the meantime; a late thumbnail of a
        // row the item no longer shows is dropped.
        picInfo.SetPictureInfo(null, _projectCasesData[i].name, i);

        _projectCasesData[i].GetThumbnail(image => {
            
            if (image == null) {
                Debug.Log("没有图片！");
            }

            if (picInfo.Index == i) {
                picInfo.SetPictureInfo(image, _projectCasesData[i].name, i);
            }
        });

        picInfo.RollEffct();
    }

    private void _ProjectItemListAddComponent(GameObject g)
    {
        // Dictionary.Add throws on a duplicate key, so each pooled item object must be registered
        // only once.
        _projectItemList.Add(g, g.GetComponent<PictureInfo>());
    }

    private void _ClickProduct(GameObject g)
    {
        PictureInfo _picInfo = g.GetComponent<PictureInfo>();
        _picInfo.SetBorderColor();

        _OpenBigPictureList(_picInfo.UITex, g.transform, _picInfo.Index, ref _projectCasesData, _BackToProjectList);
    }

    private void _OpenBigPictureList(UITexture uiTexture, Transform t, int index, ref List<CompanyResourceItemModel> dataList, BackTransDel backToMinList )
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

        // Both big-image panels stay disabled until the zoom view's completion callback enables
        // them, so the list appears only after the zoom animation.
        _bigPictureListPanel.enabled = false;

        BigImageList.Instance.BigPictureListPanel.enabled = false;

        // These fields carry this click's arguments to _CreatBigImageListView, which runs later
        // from the zoom callback; a second click before then overwrites them.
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

    private Transform _BackToProjectList(int index)
    {
        return _BackToList(index, _projectCasesList, _projectItemList);
    }

    private Transform _BackToList(int index, WrapContent list, Dictionary<GameObject, PictureInfo> listDic)
    {
        // Maps a data index onto the pooled item that shows it: with 6 pooled items, row 14 uses
        // item 14 % 6 = 2.
        Transform _t = list.ItemList[index % list.ItemList.Count];

        list.BackToList(index, _t);

        // The item must have been registered in listDic, or the dictionary indexer throws.
        listDic[_t.gameObject].SetBorderColor();

        return _t;
    }
    #endregion
}
