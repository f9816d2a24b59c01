using UnityEngine;

/// <summary>
/// A group of filter buttons of the full shot menu that a tap on its head opens and closes; the background
/// grows with the buttons' lines while open.
/// </summary>
public class TypeBtnControl : MonoBehaviour
{
    [SerializeField]
    private GameObject _head;
    [SerializeField]
    private UISprite _bg;
    [SerializeField]
    private GameObject _content;
    [SerializeField]
    private int _perLine = 3;
    [SerializeField]
    private int _lineHeight = 90;
    [SerializeField]
    private int _headHeight = 100;

    private int _count;
    private bool _isOpen;

    void Start()
    {
        UIEventListener.Get(_head).onClick += g => OnSwitch();
        _Apply();
    }

    public void SetBgHeight(int count)
    {
        _count = count;
        _Apply();
    }

    public void OnSwitch()
    {
        _isOpen = !_isOpen;
        _Apply();
    }

    private void _Apply()
    {
        int lines = (_count + _perLine - 1) / _perLine;
        _content.SetActive(_isOpen && _count > 0);
        _bg.height = _headHeight + (_isOpen ? lines * _lineHeight : 0);
    }
}
