/*
 * Row data for the ladder list: one rank tier, a selection flag, and a fixed 190 by 100 cell.
 */
using Data;

public class League_LadderListData : ListAreaItemData {
    public Rank rank;

    public bool isSelected;

    public League_LadderListData(Rank rank) {
        this.rank = rank;
    }

    public override float GetWidth() {
        return 190.0f;
    }

    public override float GetHeight() {
        return 100.0f;
    }
}
