using UnityEngine;

/// <summary>
/// On the root of each company child view: the view shown beside the child menu slides in and hides the one
/// shown before.
/// </summary>
public class Control_ChildView : MonoBehaviour
{
    public static Control_ChildView LastView;

    [SerializeField]
    private TweenPosition _tween;

    public void PlayTween()
    {
        if (LastView != null && LastView != this)
        {
            LastView.gameObject.SetActive(false);
        }
        LastView = this;

        _tween.ResetToBeginning();
        _tween.Play(true);
    }
}
