/// <summary>
/// Minimap event kinds valued 0 to 3; HIT_BY_ITEM, at 0, is the default value.
/// </summary>
public enum MiniMapEvent : int
{
	HIT_BY_ITEM=0,
    TRAP=1,
    DEAD=2,
    END_GAME=3
}
