/*
 * Holds one friend row for the invitation list. Selection state lives in the shared
 * Game.runtimeData.selectedFriends dictionary keyed by searchKey, so every row and screen reading
 * isSelected sees the same set.
 */
using UnityEngine;

public class FriendSelection_ListData : ListAreaItemData
{
	public Data.Friend friend;
	
	public override float GetHeight ()
	{
		return 110;
	}
	
	public override float GetWidth ()
	{
		return 600;
	}

	public bool isSelected
	{
		get
		{
			return Game.runtimeData.selectedFriends.ContainsKey(friend.searchKey);
		}
		set
		{
			if (value)
			{
				if(!Game.runtimeData.selectedFriends.ContainsKey(friend.searchKey))
				{
					Game.runtimeData.selectedFriends.Add(friend.searchKey, friend);
				}
			}
			else
			{
				if(Game.runtimeData.selectedFriends.ContainsKey(friend.searchKey))
				{
					Game.runtimeData.selectedFriends.Remove(friend.searchKey);
				}
			}
		}
	}

	public bool canSelect
	{
		get
		{
			// True while fewer friends are selected than maxInvitation; for example, a limit of 3
			// with 3 selected gives false.
			return (int)Game.Config.maxInvitation > Game.runtimeData.selectedFriends.Count;
		}
	}
}
