/// <summary>
/// Mine actions valued 0 to 3 in declaration order; UNLOCK_MINE, at 0, is the default value.
/// </summary>
public enum MineActionType : int
{
    UNLOCK_MINE = 0,
    START_MINE = 1,
    SPEED_UP = 2,
    FINISH = 3
}
