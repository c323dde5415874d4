/*
 * Row data for the league group list: one LeagueUser, a width supplied by the panel, and a fixed
 * height of 100.
 */
using Data;

public class League_LeagueGroupListData : ListAreaItemData {
    public LeagueUser leagueUser;
    
    private float width;
    
    public League_LeagueGroupListData(LeagueUser leagueUser, float width) {
        this.leagueUser = leagueUser;
        this.width = width;
    }

    public override float GetWidth() {
        return width;
    }

    public override float GetHeight() {
        return 100.0f;
    }
}
