/// <summary>
/// Jewel view modes valued 0 to 3 without gaps; NONE is 0 and the default.
/// </summary>
public enum JewelViewMode : int
{
    NONE=0,
	REFINE=1,
	INVENTORY=2,
	GALLERY=3
}
