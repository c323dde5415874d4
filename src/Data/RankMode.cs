namespace Data
{
	/// <summary>
	/// What the player's next step in the league is.
	/// </summary>
	public enum RankMode
	{
		UNRANK = 0,
		NORMAL_RANK = 1,
		BO3_RANK = 2,
		CURRENT_BO3 = 3,
		PEAK_RANK = 4,
	}
}
