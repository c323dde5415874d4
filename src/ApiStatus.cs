/// <summary>
/// Result codes with implicit values 0 to 6 in declaration order, so ERROR is the default and
/// inserting a member renumbers those after it.
/// </summary>
public enum ApiStatus : int
{
	ERROR,
	SUCCESS,
	NOT_SYNC,
    PARAMS_ERROR,
    SESSION_ERROR,
    API_NOT_FINISH,
    JSON_FAIL
}
