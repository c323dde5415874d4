/// <summary>
/// Fairy view modes valued 0 to 3 without gaps; NONE is 0 and the default value.
/// </summary>
public enum FairyViewMode : int
{
	NONE=0,
	DRAW=1,
	BUY=2,
	VIEW=3
}
