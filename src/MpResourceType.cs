/// <summary>
/// Three resource kinds valued 1 to 3; none is 0, the default value.
/// </summary>
public enum MpResourceType : int
{
	GEM=1,
	DIAMOND=2,
	TALENT_24=3
}
