/*
 * Row data for one friend request, with a 720×100 size. The row counts as selected when its
 * friend's searchKey matches the selection id stored in runtimeData; it holds no flag of its own.
 */
using UnityEngine;

using Data;

public class Social_FriendRequests_ListData : ListAreaItemData
{
    public Friend friend;

	public override float GetHeight()
	{
		return 100;
	}

	public override float GetWidth()
	{
		return 720;
	}

	public bool isSelected
	{
		get
		{
			if (this.friend == null)
			{
				return false;
			}
			else
			{
			    return Game.runtimeData.viewPref_socialFriendRequestListSelectedUserId == friend.searchKey;
			}
		}
	}
}
