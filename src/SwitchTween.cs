/*
 * Slides panels in and out with a TweenPosition, keeping one centered panel per group in a static
 * list shared by all instances. PlayTween on a centered panel sends it back from _CenterPos to
 * _Startpos and drops it from the list. On any other panel, PlayTween first sends that group's
 * listed panel out to _EndPos, then slides this panel from _Startpos to center and lists it.
 * Whenever a tween ends, the panel deactivates itself if it reached or passed _EndPos on its axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchTween : MonoBehaviour
{
    [SerializeField]
    private TweenPosition _Tween;
    [SerializeField]
    private Vector3 _Startpos;
    [SerializeField]
    private Vector3 _CenterPos;
    [SerializeField]
    private Vector3 _EndPos;
    [SerializeField]
    private int _Group;
    public int Group { get { return _Group; } }

    [SerializeField]
    private TweenPosEnum _TweenEnum;
    public TweenPosEnum TweenEnum { get { return _TweenEnum; } set { _TweenEnum = value; } }

    [SerializeField]
    private bool _IsHorizontal = true;
    Transform _Trans;

    /// <summary>
    /// Static, so destroying any single SwitchTween clears the entries of every group.
    /// </summary>
    static List<SwitchTween> _SwitchTween = new List<SwitchTween>();

    void Awake()
    {
        _Trans = transform;
        // The false argument keeps the callback registered after it fires, so it runs after every
        // play rather than just the first.
        EventDelegate.Add(_Tween.onFinished, ColoseTween, false);
    }

    void OnDestroy()
    {
        _SwitchTween.Clear();
    }

    public void PlayTween()
    {
        if (_TweenEnum == TweenPosEnum.Center)
        {
            _Tween.from = _CenterPos;
            _Tween.to = _Startpos;
            _Tween.ResetToBeginning();
            _Tween.Play(true);
            _SwitchTween.Remove(this);
            // Marked Left so the next PlayTween takes the slide-in path again.
            _TweenEnum = TweenPosEnum.Left;
            return;
        }

        gameObject.SetActive(true);
        int count = _SwitchTween.Count;
        if(count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_SwitchTween[i].Group == _Group)
                {
                    _SwitchTween[i].RestTween();
                    _SwitchTween[i].TweenEnum = TweenPosEnum.Right;
                    _SwitchTween.RemoveAt(i);
                    // Removing by index inside the loop is only sound because the loop stops right
                    // after; only the first panel of the group is sent out.
                    break;
                }
            }
        }

        _Trans.localPosition = _Startpos;
        _Tween.from = _Startpos;
        _Tween.to = _CenterPos;
        _Tween.ResetToBeginning();
        _Tween.Play(true);
        _TweenEnum = TweenPosEnum.Center;
        _SwitchTween.Add(this);
    }

    public void RestTween()
    {
        _Tween.transform.localPosition = _CenterPos;
        _Tween.from = _CenterPos;
        _Tween.to = _EndPos;
        _Tween.ResetToBeginning();
        _Tween.Play(true);
    }

    void ColoseTween()
    {
        if (_IsHorizontal)
        {
            // Only the end position is tested. A panel tweened back to _Startpos stays active
            // unless its coordinate also lies at or beyond _EndPos.
            if (_Trans.localPosition.x >= _EndPos.x)
            {
                _Trans.gameObject.SetActive(false);
            }
        }
        else
        {
            if (_Trans.localPosition.y >= _EndPos.y)
            {
                _Trans.gameObject.SetActive(false);
            }
        }
    }
}
