/// <summary>
/// Kind of bubble tip; each value is its BubbleConfig id.
/// </summary>
public enum BubbleTipType
{
    Rift = 1
}
