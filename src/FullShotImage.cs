/*
 * A list cell for one panorama item that shows its name, creation time, thumbnail, download state,
 * selection border and delete button. The list view binds a model to a recycled cell through
 * InfoSet. Select opens the panorama and swaps views once its progress reaches 1. The download
 * button starts a download whose callback only stores progress, and Update moves that value onto
 * the slider. Static fields shared by every cell hold the selected cell and id, the delete-mode
 * flag and the delete buttons that ShowDelete and CancelDelete toggle together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class FullShotImage : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _date;

    [SerializeField]
    private GameObject _delete;
    [SerializeField]
    private GameObject _noDownload;
    [SerializeField]
    private GameObject _downloadBtn;

    [SerializeField]
    private UISlider _progress;

    [SerializeField]
    private GameObject _border;

    private PanoramaItemModel _itemModel;

    /// <summary>
    /// Run after the server reports a successful delete; the list view assigns it to rebuild the
    /// list.
    /// </summary>
    public static Action _deleteDel;
    /// <summary>
    /// The cell that currently shows the border, so the next selection can clear it.
    /// </summary>
    private static FullShotImage _last;
    /// <summary>
    /// The id is kept apart from _last because cells are recycled; InfoSet compares each newly
    /// bound model against it to move the border to whichever cell now shows that item.
    /// </summary>
    private static string _lastID;
    /// <summary>
    /// _progressValue is written by the download callback, and _lastProgValue is the value last
    /// pushed to the slider.
    /// </summary>
    private bool _isDownloading;
    private float _lastProgValue;
    private float _progressValue;
    /// <summary>
    /// Shared delete mode: while it is true, a tap on any cell or its download button only leaves
    /// delete mode.
    /// </summary>
    private static bool _isShowDelete;

    public PanoramaItemModel _model
    {
        get { return _itemModel; }
    }

    private void Start()
    {
        UIEventListener.Get(_downloadBtn).onClick += _OnDownload;
        UIEventListener.Get(_delete).onClick += _OnDelete;
        // Registering the delete button lets the static ShowDelete and CancelDelete reach every
        // live cell.
        _deleteObjs.Add(_delete);
    }

    private void OnDestroy()
    {
        // Destroying any cell sets the shared delete flag to false and removes its button from the
        // shared list.
        _isShowDelete = false;
        _deleteObjs.Remove(_delete);
    }

    private void Update()
    {
        if (!_isDownloading)
        {
            return;
        }

        // Only increases move the slider, so a lower value that arrives late is ignored; for
        // example 0.5 then 0.4 leaves the slider at 0.5.
        if (_progressValue <= _lastProgValue)
        {
            return;
        }

        _lastProgValue = _progressValue;
        _progress.value = _progressValue;

        // A value of 0.98 or more counts as finished: the slider and the not-downloaded overlay
        // are hidden, and the tracking is reset for the next download.
        if (_progressValue >= 0.98f)
        {
            _progress.gameObject.SetActive(false);
            _noDownload.SetActive(false);
            _isDownloading = false;
            _lastProgValue = 0;
        }
    }

    /// <summary>
    /// Called when a recycled cell is bound to a new model; the placeholder is set first and a late
    /// thumbnail of an earlier model is dropped, so a stale thumbnail never shows.
    /// </summary>
    public void InfoSet(PanoramaItemModel model)
    {
        _itemModel = model;
        _name.text = model.name;
        _date.text = model.GetCreationTime();

        _image.mainTexture = Manager.DefaultImage;
        model.GetThumbnail((tex) =>
        {
            if (tex != null && _itemModel == model)
            {
                _image.mainTexture = tex;
            }
        });

        // A downloaded model only hides the overlay. Otherwise the download button, slider and
        // progress fields are reset, so a recycled cell never carries progress from its previous
        // model.
        if (model.IsDownloaded())
        {
            _noDownload.SetActive(false);
        }
        else
        {
            _noDownload.SetActive(true);
            _downloadBtn.SetActive(true);
            _progress.gameObject.SetActive(false);
            _isDownloading = false;
            _progressValue = 0;
            _lastProgValue = 0;
        }

        // A cell that rebinds to the previously selected id takes the selection and clears the
        // border on the old holder; a cell bound to another id shows no border.
        if (_itemModel.id == _lastID)
        {
            if (_last != null && this != _last)
            {
                _last._RestSelect();
            }
            _Select();
            _last = this;
        }
        else
        {
            _RestSelect();
        }
    }

    public void Select()
    {
        // In delete mode a tap only cancels delete mode and opens nothing.
        if (_isShowDelete)
        {
            CancelDelete();
            return;
        }

        // The old border is cleared here, and _Select at the end of this method sets the new one
        // at once, without waiting for the open to progress.
        if (_last != null)
        {
            _last._RestSelect();
        }

        // The local copy makes the callback record the model that was opened, even if this cell is
        // rebound to another model while it opens.
        PanoramaItemModel model = _itemModel;
        _itemModel.Open((progress) =>
        {
            // 当前全景
            Manager._currentPanorama = model;

            // The views are swapped only at full progress; earlier progress calls just set the
            // current panorama.
            if (progress >= 1)
            {
                ViewManager.ShowView(ViewName.FullShotView);
                ViewManager.HideViewAlpha(ViewName.FullShotListView);

                // 返回
                FullShotViewModel._instance._backDel = () =>
                {
                    ViewManager.ShowView(ViewName.FullShotListView);
                    ViewManager.HideView(ViewName.FullShotView);
                };
            }
             
        });
        _Select();

        Debug.Log("打开全景，创建全景页面");
    }

    private void _Select()
    {
        _border.SetActive(true);
        _last = this;
        // Both the cell and the id are recorded, so the selection survives recycling through
        // InfoSet.
        _lastID = _itemModel.id;
    }

    private void _RestSelect()
    {
        _border.SetActive(false);
    }

    private void _OnDownload(GameObject g)
    {
        if (_isShowDelete)
        {
            CancelDelete();
            return;
        }
        // The button is hidden so that a second download can't start; Update hides the slider when
        // progress finishes.
        _progress.gameObject.SetActive(true);
        _isDownloading = true;
        _downloadBtn.SetActive(false);

        _itemModel.Download((progress) =>
        {
            _progressValue = progress;
        });
    }

    private void _OnDelete(GameObject g)
    {
        // The item is removed on the server. A reply whose Key is true runs _deleteDel, and a
        // failed reply is only logged.
        ModelInfo.OnPanoramaDeleted(_itemModel.id, (keyValue) =>
        {
            if (keyValue.Key)
            {
                if (_deleteDel != null)
                {
                    _deleteDel();
                }
            }
            else
            {
                Debug.Log("删除失败");
            }
        });
    }

    /// <summary>
    /// Delete buttons of all live cells, added in Start and removed in OnDestroy.
    /// </summary>
    private static List<GameObject> _deleteObjs = new List<GameObject>();
    public static void ShowDelete()
    {
        // ShowDelete acts as a toggle: calling it in delete mode hides the buttons again.
        if (_isShowDelete)
        {
            CancelDelete();
            return;
        }

        _isShowDelete = true;
        for (int i = 0, _itemCount = _deleteObjs.Count; i < _itemCount; i++)
        {
            _deleteObjs[i].SetActive(true);
        }
    }

    public static void CancelDelete()
    {
        // Does nothing when delete mode is off, so taps on cells and on the background are
        // harmless outside delete mode.
        if (!_isShowDelete)
        {
            return;
        }

        _isShowDelete = false;
        for (int i = 0, _itemCount = _deleteObjs.Count; i < _itemCount; i++)
        {
            _deleteObjs[i].SetActive(false);
        }
    }
}
