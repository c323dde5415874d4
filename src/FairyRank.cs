/// <summary>
/// Ranks C to S are valued 1 to 4, so a higher rank has a larger int; NONE, declared last, is 0 and
/// the default.
/// </summary>
public enum FairyRank : int
{
	C=1,
	B=2,
	A=3,
	S=4,
	NONE=0
}
