using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One gap colour of the tile gap panel: a tap marks it and hands its colour to _selectDel.
/// </summary>
public class BrickColor : MonoBehaviour
{
    public static Action<Color32> _selectDel;

    private static List<BrickColor> _all = new List<BrickColor>();

    [SerializeField]
    private UISprite _color;
    [SerializeField]
    private GameObject _select;

    void Awake()
    {
        _all.Add(this);
    }

    void OnDestroy()
    {
        _all.Remove(this);
    }

    void OnClick()
    {
        Color32 color = ColorExpand.ToColor32(_color.color);
        SetSelect(_color.color);
        if (_selectDel != null)
        {
            _selectDel(color);
        }
    }

    /// <summary>
    /// Marks the colours equal to color (compared as Color32) and unmarks the others.
    /// </summary>
    public static void SetSelect(Color color)
    {
        Color32 c = ColorExpand.ToColor32(color);
        foreach (BrickColor item in _all)
        {
            Color32 own = ColorExpand.ToColor32(item._color.color);
            item._select.SetActive(own.r == c.r && own.g == c.g && own.b == c.b);
        }
    }
}
