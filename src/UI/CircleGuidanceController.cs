using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 新手引导：圆圈与手指指向一张图片，点击该图片的物体时执行一次 hasClick(点击仍会传到其按钮)
/// </summary>
public class CircleGuidanceController : BaseView
{
    /// <summary>
    /// 目标被点击后执行一次
    /// </summary>
    public Callback hasClick;

    private RectTransform _circle;
    private RectTransform _hand;
    private Animation _handAnim;

    private EventTrigger _targetTrigger;
    private List<EventTrigger.Entry> _targetEntries = new List<EventTrigger.Entry>();
    //每次指向新目标加一，旧目标的监听不再生效
    private int _targetVersion;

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
        RemoveTargetListener();
        hasClick = null;
        if (target == null)
        {
            return;
        }
        _circle.position = target.transform.position;
        _handAnim.Play();

        _targetVersion++;
        int version = _targetVersion;
        _targetTrigger = target.GetComponent<EventTrigger>();
        if (_targetTrigger.triggers == null)
        {
            _targetTrigger.triggers = new List<EventTrigger.Entry>();
        }
        List<EventTrigger.Entry> before = new List<EventTrigger.Entry>(_targetTrigger.triggers);
        GameController._instance.AddEventTrigger(target.transform, EventTriggerType.PointerClick, (data) =>
        {
            OnTargetClick(version);
        });
        _targetEntries.Clear();
        foreach (EventTrigger.Entry entry in _targetTrigger.triggers)
        {
            if (!before.Contains(entry))
            {
                _targetEntries.Add(entry);
            }
        }
    }

    void OnTargetClick(int version)
    {
        if (version != _targetVersion)
        {
            return;
        }
        //只执行一次，随后移除监听(点击仍会传到目标上的其它监听与按钮)
        RemoveTargetListener();

        Callback cb = hasClick;
        hasClick = null;
        if (cb != null)
        {
            cb();
        }
    }

    void RemoveTargetListener()
    {
        _targetVersion++;
        RemoveEntries(_targetTrigger, _targetEntries);
        _targetEntries.Clear();
        _targetTrigger = null;
    }

    static void RemoveEntries(EventTrigger trigger, List<EventTrigger.Entry> entries)
    {
        if (trigger == null)
        {
            return;
        }
        for (int i = 0; i < entries.Count; i++)
        {
            trigger.triggers.Remove(entries[i]);
        }
    }
}
