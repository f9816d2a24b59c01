using UnityEngine;

/// <summary>
/// The calculator's keypad, a child of the calculator view. Each child of the keypad is a key named by what
/// it types ("0" to "9", "."), or "Delete" (removes the last character) or "Next" (goes to the next input).
/// </summary>
public class MyKeyboard : MonoBehaviour
{
    public static MyKeyboard Instance;

    private CalculatorViewModel _calculator;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        _calculator = GetComponentInParent<CalculatorViewModel>();
        foreach (Transform key in transform)
        {
            UIEventListener.Get(key.gameObject).onClick += _OnKey;
        }
    }

    /// <summary>
    /// Selects the input after the current one, the first after the last.
    /// </summary>
    public void NextInput()
    {
        var inputs = _calculator.MyInput;
        int index = inputs.IndexOf(_calculator.CurrentInput);
        _calculator.SetCurrentInput(inputs[(index + 1) % inputs.Count]);
    }

    private void _OnKey(GameObject key)
    {
        if (key.name == "Next")
        {
            NextInput();
            return;
        }

        if (_calculator.CurrentInput == null)
        {
            _calculator.SetCurrentInput(_calculator.MyInput[0]);
        }

        UIInput input = _calculator.CurrentInput;
        string value = input.value;
        if (key.name == "Delete")
        {
            input.value = value.Length > 0 ? value.Substring(0, value.Length - 1) : value;
        }
        else if (key.name != "." || !value.Contains("."))
        {
            input.value = value + key.name;
        }
    }
}
