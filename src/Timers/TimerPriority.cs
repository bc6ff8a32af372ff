namespace Core.Tools.Timers;

/// <summary>
/// Normal has value zero and is the default; High and Low follow it, so the values do not sort by
/// urgency.
/// </summary>
public enum TimerPriority
{
    Normal,
    High,
    Low
}
