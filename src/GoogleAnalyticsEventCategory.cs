/// <summary>
/// Event categories whose values are not in declaration order: 0 to 4 come first, then 50 to 53,
/// then 7 to 9 declared last, so sorting by value differs from the listing.
/// </summary>
public enum GoogleAnalyticsEventCategory : int
{
    GameAccess=0,
    UserEvent=1,
    CharacterEvent=2,
    ItemEvent=3,
    MatchEvent=4,
    BuyCoins=50,
    BuyGems=51,
    BuyFairyEggs=52,
    DrawFairy=53,
    BattleLoadingDiscounnected=7,
	BattleRacingDiscounnected=8,
	BattleCheatingDetected=9
}
