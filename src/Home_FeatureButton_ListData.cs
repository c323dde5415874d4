/*
 * Holds the list data for one home feature button: its index, feature type and badge count, with a
 * fixed item size of 150 by 200.
 */
using System;
public class Home_FeatureButton_ListData : ListAreaItemData {

    public Type type;
    public int badgeCount;

    public Home_FeatureButton_ListData(int index, Type type, int badgeCount = 0) {
        this.index = index;
        this.type = type;
        this.badgeCount = badgeCount;
    }

    public override float GetWidth() {
        return 150f;
    }

    public override float GetHeight() {
        return 200f;
    }

    /// <summary>
    /// ACHIEVEMENT is 0 and the rest count up, so FAIRY is 6, LEAGUE 7 and JEWEL 8.
    /// </summary>
    public enum Type {
        ACHIEVEMENT = 0,
        CHARACTER,
        OUTLOOK,
        SOCIAL,
        ITEM,

        TALENT,
        FAIRY,
        LEAGUE,
        JEWEL,
    }
}
