using System;
using UnityEngine;

/// <summary>
/// The search field of the panorama list: each change of the text is handed to _searchDel.
/// </summary>
public class SearchPanel_2 : MonoBehaviour
{
    [SerializeField]
    private UIInput _input;

    public Action<string> _searchDel;

    public string _value
    {
        get { return _input.value; }
    }

    void Start()
    {
        EventDelegate.Add(_input.onChange, _OnChange);
    }

    private void _OnChange()
    {
        if (_searchDel != null)
        {
            _searchDel(_input.value);
        }
    }
}
