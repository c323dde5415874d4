namespace Data
{
	/// <summary>
	/// One game of a best-of-three promotion series, as the server numbers it.
	/// </summary>
	public enum BO3Status
	{
		STANDYBY = 0,
		WIN = 1,
		LOSE = 2,
	}
}
