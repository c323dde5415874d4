/// <summary>
/// intermediate format for hastable to object
/// </summary>
public class MatchRoomProperties
{
    /// <summary>
    /// Fields hold these defaults until assigned.
    /// </summary>
    public bool isPublicRoom = false;
    public int minLeaguePoint = 0;
    public int maxLeaguePoint = 0;
    public bool isAll = false;
    /// <summary>
    /// Empty string when no next room is named.
    /// </summary>
    public string nextRoomName = string.Empty;
    public bool nextRoomCreated = false;
    public string masterName = string.Empty;
    public int masterId = 0;
    /// <summary>
    /// Null, not empty, when no invitations are set.
    /// </summary>
    public Data.GameInvitation[] invitations = null;
    public MatchRoomProperties()
    {
    }
}
