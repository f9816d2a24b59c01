using UnityEngine;

/// <summary>
/// An on/off switch: a tap flips Value before the object's click listeners run.
/// </summary>
public class SwitchButton : MonoBehaviour
{
    [SerializeField]
    private GameObject _on;
    [SerializeField]
    private GameObject _off;
    [SerializeField]
    private bool _value;

    public bool Value
    {
        get { return _value; }
        set
        {
            _value = value;
            _on.SetActive(value);
            _off.SetActive(!value);
        }
    }

    void Awake()
    {
        Value = _value;
    }

    void OnClick()
    {
        Value = !_value;
    }
}
