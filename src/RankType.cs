public enum RankType : int
{
	BRONZE_END
}
