/*
 * One row of the friends list, fixed at 720 by 100. It counts as selected when its friend's
 * searchKey equals the saved selected user id, and never when it has no friend.
 */
using UnityEngine;

public class Social_Friends_ListData : ListAreaItemData {

    public Data.Friend friend;

    public override float GetHeight() {
        return 100;
    }

    public override float GetWidth() {
        return 720;
    }

    public bool isSelected {
        get {

            if (friend == null) return false;

            return Game.runtimeData.viewPref_socialFriendListSelectedUserId == friend.searchKey;
        }
    }
}
