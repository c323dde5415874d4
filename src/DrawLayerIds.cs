/// <summary>
/// Three draw layers valued 0 to 2; DEFAULT is 0 and so also the default value.
/// </summary>
public enum DrawLayerIds : int
{
    DEFAULT=0,
    HUD=1,
    UI=2
}
