using UnityEngine;

/// <summary>
/// AboutView: Back returns to the more view.
/// </summary>
public class AboutViewModel : MonoBehaviour
{
    [SerializeField]
    private GameObject _Back;

    void Start()
    {
        UIEventListener.Get(_Back).onClick += OnBack;
    }

    // 返回更多
    void OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.MoreView);
        ViewManager.DeleView(ViewName.AboutView);
    }
}
