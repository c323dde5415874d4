/// <summary>
/// Stored as an int and compared with >=, so the values rise in the order the tutorial passes them.
/// </summary>
public enum TutorialCheckPoint : int
{
	EMPTY=0,
	START,
	INTRODUCTION,
	EXPLAIN_CHARACTER,
	SET_NAME,
	HOME_EXPLAIN,
	GAMEPLAY_LOBBY,
	GAMEPLAY_END,
	CHARACTER_VIEW,
	OUTLOOK_VIEW,
	ITEM_VIEW,
	FAITY_VIEW,
	FAITY_EGG_GET,
	FAITY_EGG_DRAW,
	FINAL,
	FINISH_ALL
}
