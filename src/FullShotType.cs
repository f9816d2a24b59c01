using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A room type (group 1) or style (group 2) filter of the panorama list: a tap marks it in its group and
/// hands its id to _clickDel as (room type id, style id), the other one null.
/// </summary>
public class FullShotType : MonoBehaviour
{
    public static Action<string, string> _clickDel;

    private static Dictionary<int, FullShotType> _selected = new Dictionary<int, FullShotType>();

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UISprite _bg;

    private string _id;
    private int _group;
    private FullShotBtnType _type;

    void OnDestroy()
    {
        FullShotType last;
        if (_selected.TryGetValue(_group, out last) && last == this)
        {
            _selected.Remove(_group);
        }
    }

    public void InfoSet(string name, string id, int group, FullShotBtnType type)
    {
        _name.text = name;
        _id = id;
        _group = group;
        _type = type;
        _Show(false);
    }

    void OnClick()
    {
        FullShotType last;
        if (_selected.TryGetValue(_group, out last) && last != null && last != this)
        {
            last._Show(false);
        }
        _selected[_group] = this;
        _Show(true);

        if (_clickDel != null)
        {
            if (_type == FullShotBtnType.Space)
            {
                _clickDel(_id, null);
            }
            else
            {
                _clickDel(null, _id);
            }
        }
    }

    private void _Show(bool isSelect)
    {
        _bg.color = isSelect ? Manager.SelectColor : Color.white;
        _name.color = isSelect ? Color.white : Manager.Color51;
    }
}
