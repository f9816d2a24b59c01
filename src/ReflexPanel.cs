/*
 * Binds a slider to ShaderUtility's global reflection strength: the slider is read from the global
 * value each time the panel is enabled, and each slider change writes the value back.
 */
using UnityEngine;

public class ReflexPanel : MonoBehaviour
{
    [SerializeField]
    private UISlider _slider;

    private void Start()
    {
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }

    private void OnEnable()
    {
        float value = com.sytelor.ShaderUtility.GlobalReflection;
        Debug.Log("亮度： " + value);
        _slider.value = value;
    }

    //滑动滑条的时候用来改变全局反射强度
    private void _ChangeSliderValue()
    {
        com.sytelor.ShaderUtility.GlobalReflection = _slider.value;
    }
}
