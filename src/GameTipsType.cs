/// <summary>
/// A single tips kind, GAME_LOADING, valued 0 and so also the default value.
/// </summary>
public enum GameTipsType
{
	GAME_LOADING=0
}
