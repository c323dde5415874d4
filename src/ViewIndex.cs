/// <summary>
/// NONE is 0 and means no view is open. The production data maps each value to its view.
/// </summary>
public enum ViewIndex : int
{
	NONE=0,
	EMPTY,
	LANDING,
	REGISTER_SELECTCHARACTER,
	REGISTER_SETNAME,
	REGISTER_INVITATIONCODE,
	HOME,
	CHARACTER,
	OUTLOOK_PREVIEW,
	ITEM,
	FAIRY,
	TALENT,
	JEWEL_HOME,
	ACHIEVEMENT,
	SOCIAL,
	LEAGUE,
	SETTING,
	LOBBY,
	TEAMMATCH,
	GAMEPLAY,
	GAMEPLAY_TUTORIAL,
	RESULT,
	SceneCraft_InitialItem
}
