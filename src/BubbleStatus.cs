/// <summary>
/// State of a bubble tip spot.
/// </summary>
public enum BubbleStatus
{
    Lock,
    Active,
    CoolDown,
    Show
}
