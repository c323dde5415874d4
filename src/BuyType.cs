/// <summary>
/// Two purchase currencies valued 1 and 2, with the implicit int underlying type; no member is 0,
/// the default value.
/// </summary>
public enum BuyType
{
	COIN=1,
	DIAMOND=2
}
