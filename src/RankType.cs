public enum RankType : int
{
	NONE=0,
	BRONZE_END
}
