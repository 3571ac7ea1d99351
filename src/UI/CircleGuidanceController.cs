using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 新手引导：圆圈与手指指向一张图片，点击该图片的物体时执行一次 onTargetClicked(点击仍会传到其按钮)
/// </summary>
public class CircleGuidanceController : BaseView
{
    /// <summary>
    /// 目标被点击后执行一次
    /// </summary>
    public Callback onTargetClicked;

    private RectTransform _circle;
    private RectTransform _hand;
    private Animation _handAnim;

    private EventTrigger _targetTrigger;
    private EventTrigger.Entry _targetEntry;

    private void Awake()
    {
        _circle = transform.Find("Circle").GetComponent<RectTransform>();
        _hand = transform.Find("Circle/Hand").GetComponent<RectTransform>();
        _handAnim = _hand.GetComponent<Animation>();
    }

    /// <summary>
    /// 指向目标图片，并监听其点击
    /// </summary>
    public void SetTarget(Image target)
    {
        // The old listener and callback are always dropped, so callers must assign onTargetClicked
        // after calling SetTarget.
        RemoveTargetListener();
        onTargetClicked = null;
        if (target == null)
        {
            // A null target only clears the listener. The circle stays where it was.
            return;
        }
        _circle.position = target.transform.position;
        _handAnim.Play();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // The lambda captures this entry so OnTargetClick can ignore clicks that reach a replaced
        // target.
        entry.callback.AddListener((data) =>
        {
            OnTargetClick(entry);
        });
        _targetTrigger = target.GetComponent<EventTrigger>();
        // If an EventTrigger is added here, it stays on the target. Later removal only takes out
        // the entry.
        if (_targetTrigger == null) _targetTrigger = target.gameObject.AddComponent<EventTrigger>();
        _targetTrigger.triggers.Add(entry);
        _targetEntry = entry;
    }

    void OnTargetClick(EventTrigger.Entry entry)
    {
        //旧目标的监听不再生效
        if (entry != _targetEntry)
        {
            return;
        }
        //只执行一次，随后移除监听(点击仍会传到目标上的其它监听与按钮)
        RemoveTargetListener();

        // The callback is copied and cleared before it runs, so a new callback set inside it is
        // kept.
        Callback cb = onTargetClicked;
        onTargetClicked = null;
        if (cb != null)
        {
            cb();
        }
    }

    void RemoveTargetListener()
    {
        if (_targetTrigger != null)
        {
            _targetTrigger.triggers.Remove(_targetEntry);
        }
        _targetTrigger = null;
        _targetEntry = null;
    }
}
