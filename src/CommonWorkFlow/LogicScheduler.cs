using System;
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// 逻辑定时器
    /// Runs callbacks after a delay in game time. GameController.Update ticks it with Time.deltaTime.
    /// A task scheduled under a non-empty key replaces that key's pending task; UnSchedule(key) drops it.
    /// A callback may schedule again (even under its own key): the new task waits for its own delay.
    /// </summary>
    public class LogicScheduler
    {
        /// <summary>
        /// 一个定时任务
        /// </summary>
        private class ScheduleTask
        {
            public Action _callback;
            public float _remainTime;
            public string _key;
            public bool _cancelled;
        }

        private readonly List<ScheduleTask> _mTasks = new List<ScheduleTask>();
        private readonly Dictionary<string, ScheduleTask> _mKeyTasks = new Dictionary<string, ScheduleTask>();

        /// <summary>
        /// 添加定时任务：delay 秒后执行一次 callback；key 非空时替换同 key 的未执行任务
        /// </summary>
        public void Schedule(Action callback, float delay, string key = "")
        {
            if (callback == null) return;
            if (!string.IsNullOrEmpty(key)) UnSchedule(key);
            ScheduleTask task = new ScheduleTask
            {
                _callback = callback,
                _remainTime = delay,
                _key = key,
            };
            _mTasks.Add(task);
            if (!string.IsNullOrEmpty(key)) _mKeyTasks[key] = task;
        }

        /// <summary>
        /// 取消 key 的未执行任务
        /// </summary>
        public void UnSchedule(string key)
        {
            if (string.IsNullOrEmpty(key)) return;
            ScheduleTask task;
            if (!_mKeyTasks.TryGetValue(key, out task)) return;
            _mKeyTasks.Remove(key);
            task._cancelled = true;
            _mTasks.Remove(task);
        }

        /// <summary>
        /// 每帧调用：推进时间，执行到期的任务（按添加顺序）。本帧新加的任务从下一帧开始计时。
        /// </summary>
        public void Update(float deltaTime)
        {
            if (_mTasks.Count == 0) return;
            ScheduleTask[] snapshot = _mTasks.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                ScheduleTask task = snapshot[i];
                if (task._cancelled) continue;
                task._remainTime -= deltaTime;
                if (task._remainTime > 0f) continue;

                // done before it runs, so that the callback can schedule again under the same key
                task._cancelled = true;
                _mTasks.Remove(task);
                ScheduleTask keyTask;
                if (!string.IsNullOrEmpty(task._key) && _mKeyTasks.TryGetValue(task._key, out keyTask) && keyTask == task)
                {
                    _mKeyTasks.Remove(task._key);
                }
                task._callback();
            }
        }
    }
}
