/*
 * Keeps one highlighted type label across all instances: the static _LastQDPaveType holds the
 * current one, SetSelect recolors the new and the previous label, and OnDestroy clears the
 * reference when it points to the destroyed instance.
 */
using UnityEngine;

public class QDPaveType : MonoBehaviour
{
    [SerializeField]
    private UILabel _typeName;

    public static QDPaveType _LastQDPaveType = null;

    private float _typeListPosY;

    public float TypeListPosY {
        get { return _typeListPosY; }
        set { _typeListPosY = value; }
    }

    private void OnDestroy()
    {
        if (_LastQDPaveType == this)
        {
            _LastQDPaveType = null;
        }
    }

    public void SetSelect()
    {
        if (_LastQDPaveType == this)
        {
            return;
        }
        _typeName.color = Manager.SelectColor;

        if (_LastQDPaveType != null)
        {
            _LastQDPaveType._typeName.color = Manager.Color51;
        }

        _LastQDPaveType = this;
    }
}
