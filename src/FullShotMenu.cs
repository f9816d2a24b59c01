/*
 * A slide-in filter menu holding space and style buttons. The first open requests room types and
 * style types and instantiates a FullShotType button for each entry in two groups; later opens
 * reuse them. Opening plays a position tween forward and fades in a close overlay, and closing
 * reverses the tween and hides the overlay. The _isOpen flag makes repeated open or close calls do
 * nothing.
 */
using System;
using UnityEngine;
using com.sytelor;

public class FullShotMenu : MonoBehaviour
{
    [SerializeField]
    private FullShotType _prefab;
    [SerializeField]
    private Transform _spaceParent;
    [SerializeField]
    private Transform _styleParent;
    [SerializeField]
    private GameObject _close;

    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private TypeBtnControl _spaceSwitch;
    [SerializeField]
    private TypeBtnControl _styleSwitch;

    private bool _isOpen;
    /// <summary>
    /// Cleared on the first open so the buttons are built once per menu instance.
    /// </summary>
    private bool _isStart = true;

    private void Start()
    {
        UIEventListener.Get(_close).onClick += _OnClose;
    }

    public void OnOpen()
    {
        if (_isOpen)
        {
            return;
        }
        // The fade is reset so it starts from the beginning on every open, not only the first.
        var _tweenA = _close.GetComponent<TweenAlpha>();
        _tweenA.ResetToBeginning();
        _isOpen = true;
        _tweenPos.Play(true);
        _close.SetActive(true);
        _tweenA.Play(true);

        // The flag is cleared right after both requests are sent, so a failed request is not sent
        // again on later opens.
        if (_isStart)
        {
            _InstSpace();
            _InstStyle();
            _isStart = false;
        }
    }

    private void _OnClose(GameObject g)
    {
        OnClose();
    }

    public void OnClose()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tweenPos.Play(false);
        // The overlay is hidden at once while the panel tweens back.
        _close.SetActive(false);
    }

    private void _InstSpace()
    {
        ModelInfo.GetRoomType((keyValue) =>
        {
            var _tip = Manager.GetCurrentText("获取空间分类数据失败，请同步数据或退出重新登录", "Failed to get data,Synchronize data!", "Por favor, la sincronización de los datos");
            if (keyValue.Key)
            {
                var _list = keyValue.Value.list;
                // An empty or missing list shows the failure toast and sets the switch background
                // to zero height.
                if (_list == null || _list.Count < 1)
                {
                    PopupsManager.ShowToast(_tip, 2);
                    _spaceSwitch.SetBgHeight(0);
                    return;
                }

                // Space buttons use group 1 and style buttons use group 2, so each list forms its
                // own group inside FullShotType.
                for (int i = 0, _itemCont = _list.Count; i < _itemCont; i++)
                {
                    _Inst(_spaceParent, _list[i].name, _list[i].id, 1, FullShotBtnType.Space);
                }
                _spaceSwitch.SetBgHeight(_list.Count);
                // OnSwitch is called for the space group only; the style group gets its height and
                // layout but no switch call.
                _spaceSwitch.OnSwitch();
                // The grid is repositioned after all buttons are parented, so it lays out every
                // one.
                _spaceParent.GetComponent<UIGrid>().Reposition();
            }
            else
            {
                PopupsManager.ShowToast(_tip, 2);
            }
        });
    }

    private void _InstStyle()
    {
        ModelInfo.GetStyleType((keyValue) =>
        {
            var _tip = Manager.GetCurrentText("获取空间分类数据失败，请同步数据或退出重新登录", "Failed to get data,Synchronize data!", "Por favor, la sincronización de los datos");
            if (keyValue.Key)
            {
                var _list = keyValue.Value.list;
                if (_list == null || _list.Count < 1)
                {
                    PopupsManager.ShowToast(_tip, 2);
                    _styleSwitch.SetBgHeight(0);
                    return;
                }

                for (int i = 0, _itemCont = _list.Count; i < _itemCont; i++)
                {
                    _Inst(_styleParent, _list[i].name, _list[i].id, 2, FullShotBtnType.Style);
                }
                _styleSwitch.SetBgHeight(_list.Count);
                _styleParent.GetComponent<UIGrid>().Reposition();
            }
            else
            {
                PopupsManager.ShowToast(_tip, 2);
            }
        });
    }

    private void _Inst(Transform parent, string name, string id, int group, FullShotBtnType type)
    {
        var _item = Instantiate(_prefab);
        var _itemTrans = _item.transform;
        _itemTrans.parent = parent;
        // The local position and scale are reset after parenting, so the grid places each button
        // at its own scale.
        _itemTrans.localPosition = Vector3.zero;
        _itemTrans.localScale = Vector3.one;

        _item.InfoSet(name, id, group, type);
    }
}
