namespace Data
{
	/// <summary>
	/// League tiers from the lowest; the order matches Rank.rankScoresList.
	/// </summary>
	public enum RankTier
	{
		WOOD = 0,
		BRONZE = 1,
		SLIVER = 2,
		GOLD = 3,
		PLATINUM = 4,
		DIAMOND = 5,
	}
}
