/// <summary>
/// Slots an accessory can take, valued 0 to 6 without gaps; UNDEFINED is 0 and so the default
/// value.
/// </summary>
public enum AccessoriePosition : int
{
    UNDEFINED=0,
    FACE=1,
    HEAD=2,
    OVERHEAD=3,
	BACK=4,
	TAIL=5,
	HIP=6,
}
