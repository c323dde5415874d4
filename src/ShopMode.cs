/// <summary>
/// Shop modes valued 0 to 3 without gaps; NONE is 0 and the default.
/// </summary>
public enum ShopMode : int
{
	NONE=0,
	COIN=1,
	DIAMOND=2,
    FREE_GEM=3
}
