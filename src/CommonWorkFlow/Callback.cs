namespace CommonWorkFlow
{
    /// <summary>
    /// 无参回调
    /// A callback with no argument (buttons, ads, animations, purchases).
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// 单参回调
    /// A callback with one argument (e.g. Callback&lt;BaseEventData&gt; for event triggers).
    /// </summary>
    public delegate void Callback<T>(T arg);
}
