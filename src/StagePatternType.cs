/// <summary>
/// Pattern kinds valued 1 to 5 plus DEAD at 10; no member is 0, the default value.
/// </summary>
public enum StagePatternType : int
{
	GROUND = 1,
	PLATFORM = 2,
    SLOPE_UP=3,
    SLOPE_DOWN=4,
    SPECIAL=5,
    DEAD=10
}
