/// <summary>
/// Player and gate colours, one for each entry of GameManager.colors, in the same order.
/// </summary>
public enum COLOR
{
    red,
    green,
    blue
}
