/// <summary>
/// Two axes, HORIZONTAL at 0, which is also the default, and VERTICAL at 1.
/// </summary>
public enum Direction : int
{
    HORIZONTAL=0,
    VERTICAL=1
}
