/*
 * Lists company videos. Start requests the resource categories, takes the fourth entry as the
 * video category and loads its items. It then hands the count to WrapContent, which calls _SetInfo
 * for each row it shows and _ClickProduct on a click. A failed request, or fewer than four
 * categories, ends with an empty list and a toast.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
/// <summary>
/// VideoView
/// </summary>
public class VideoViewModel : MonoBehaviour
{
    [SerializeField] private WrapContent _videoList;
    private List<CompanyResourceItemModel> _videoData = new List<CompanyResourceItemModel>();
    /// <summary>
    /// Maps each recycled list item to the video it shows now, so a click plays the right one.
    /// </summary>
    private Dictionary<GameObject, CompanyResourceItemModel> _videlDataList = new Dictionary<GameObject, CompanyResourceItemModel>();

    void Start()
    {
        _InstVideo();
    }

    void _InstVideo()
    {
        ModelInfo.GetCompanyResourceCategory((keyValue) => 
        {
            bool state = keyValue.Key;
            CompanyResourceCategoryResponseModel response = keyValue.Value;

            // Index 3 is the fourth category, so fewer than four entries, or a null fourth entry,
            // counts as no data.
            if (!state || response == null || response.list == null || response.list.Count < 4 || response.list[3] == null)
            {
                _InitListItem(null);
                return;
            }

            ModelManager.GetCompanyResourceData(response.list[3], (list) => 
            {
                _InitListItem(list);
            });
        }, false);
    }

    void _InitListItem(List<CompanyResourceItemModel> listData)
    {
        int count = 0;
        if (listData == null || listData.Count < 1)
        {
            count = 0;
            PopupsManager.ShowToast("视频资源没有数据！", 2);
        }
        else
        {
            count = listData.Count;
        }

        // May be null or empty. _SetInfo checks for that before indexing.
        _videoData = listData;

        _videoList.SetItemInfo (count, _SetInfo, _ClickProduct, null, false);
    }
    /// <summary>
    /// Called with a row index i into _videoData; t may be an item object reused from an earlier
    /// row.
    /// </summary>
    void _SetInfo(Transform t, int i)
    {    
        PictureInfo picInfo = t.GetComponent<PictureInfo>();
        if (picInfo == null)
        {
            Debug.Log("视频没有绑定脚本！");
            return;
        }

        if (_videoData == null || _videoData.Count < 1)
        {
            Debug.Log("没有视频数据！");
            return;
        }

        // Sets the name with no image until the thumbnail callback supplies one.
        picInfo.SetPictureInfo(null, _videoData[i].name, i);
        
        // Clicks resolve through _videlDataList, whose entry for this item is the row it shows now;
        // a late thumbnail of a row the item no longer shows is dropped.
        _videlDataList[t.gameObject] = _videoData[i];
        _videoData[i].GetThumbnail((image) => 
        {
            if (image == null)
            {
                Debug.Log("视频资源没有图片！");
            }

            if (picInfo.Index == i)
            {
                picInfo.SetPictureInfo(image, _videoData[i].name, i);
            }
        });

        picInfo.RollEffct();
    }

    void _ClickProduct(GameObject g)
    {
        g.GetComponent<PictureInfo>().SetBorderColor();
        // Throws KeyNotFoundException if the clicked item never got an entry, for example when
        // _SetInfo returned early for it.
        _videlDataList[g].PlayVideo();
    }
}
