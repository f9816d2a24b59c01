// The host's wiring of a placeholder button, as a view's art would have it: a tap plays a tween backwards.
using UnityEngine;

public class TapReversesTween : MonoBehaviour
{
    public UITweener tween;

    void OnClick()
    {
        tween.Play(false);
    }
}
