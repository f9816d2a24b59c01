/*
 * Toggle button for one paving area type. A click flips that type's visibility in
 * PavingAreaUtility, and InfoSet labels the button; both show or hide the check sprite to match
 * the current state.
 */
using UnityEngine;
using com.sytelor;

public class SwitchArea : MonoBehaviour
{
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UISprite _select;

    private PavingAreaType _areaType;

    void OnClick()
    {
        bool value = !PavingAreaUtility.IsShow(_areaType);
        PavingAreaUtility.Show(_areaType, value);
        
        _SwitchState(value);
    }

    public void InfoSet(string name, PavingAreaType areaType)
    {
        _name.text = name;
        _areaType = areaType;
        _SwitchState(PavingAreaUtility.IsShow(areaType));
    }

    private void _SwitchState(bool isShow)
    {
        if(isShow)
        {
            _select.alpha = 1.0f;
        }
        else
        {
            _select.alpha = 0.0f;
        }
    }
}
