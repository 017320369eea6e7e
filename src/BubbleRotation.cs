/// <summary>
/// Side of its spot on which a bubble tip is placed.
/// </summary>
public enum BubbleRotation
{
    Left,
    BottomLeft,
    BottomRight,
    Right,
    TopLeft,
    TopRight
}
