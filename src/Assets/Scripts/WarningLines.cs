/*
 * Controls two warning lines, up and down. Awake caches each line's CheckPoint world position and
 * the alpha tweens on SpriteUp and SpriteDown. ShowWarningEffect fades one sprite in and schedules
 * its fade back out.
 */
using UnityEngine;

[SerializeField]
public class WarningLines : MonoBehaviour
{
    private Transform _mWarningLine0;
    private Transform _mWarningLine1;

    private Vector3 _mWarningPoint0;
    private Vector3 _mWarningPoint1;
    public Vector3 MWarningPoint0
    {
        get
        {
            return _mWarningPoint0;
        }
        set
        {
            _mWarningPoint0 = value;
        }
    }
    public Vector3 MWarningPoint1
    {
        get
        {
            return _mWarningPoint1;
        }
        set
        {
            _mWarningPoint1 = value;
        }
    }

    private HCTweenSpriteAlpha _lineAlphaTween0;

    private HCTweenSpriteAlpha _lineAlphaTween1;

    private void Awake()
    {
        _mWarningLine0 = transform.Find("LineUp");
        _mWarningLine1 = transform.Find("LineDown");

        // Positions are read once here, so moving the lines later does not change the stored
        // points.
        MWarningPoint0 = _mWarningLine0.Find("CheckPoint").position;
        _mWarningPoint1 = _mWarningLine1.Find("CheckPoint").position;

        _lineAlphaTween0 = transform.Find("SpriteUp").GetComponent<HCTweenSpriteAlpha>();
        _lineAlphaTween1 = transform.Find("SpriteDown").GetComponent<HCTweenSpriteAlpha>();
    }

    /// <summary>
    /// Index 0 fades in the upper sprite and any other index fades in the lower one; the fade back
    /// is scheduled 2 s later.
    /// </summary>
    public void ShowWarningEffect(int index)
    {
        if (index == 0) _lineAlphaTween0.PlayForward();
        else _lineAlphaTween1.PlayForward();

        HideWarningEffect(index, 2.0f);
    }

    /// <summary>
    /// Reverses the fade after duration seconds through the logic scheduler, with each line under
    /// its own schedule name.
    /// </summary>
    public void HideWarningEffect(int index, float duration)
    {
        if (index == 0)
        {
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                _lineAlphaTween0.PlayReverse();
            }, duration, "HideWarningEffect0");
        }
        else
        {
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                _lineAlphaTween1.PlayReverse();
            }, duration, "HideWarningEffect1");
        }
    }
}
