/*
 * Describes one fairy cell of 120 by 120 by list index and fairy id; fairy builds a new Data.Fairy
 * on every read.
 */
using UnityEngine;

public class Lobby_FairyOption_ListData: ListAreaItemData
{
	public int fairyId;
	public Data.Fairy fairy
	{
		get
		{
			return new Data.Fairy(fairyId);
		}
	}

	public Lobby_FairyOption_ListData(int index, int fairyId)
	{
		this.index = index;
		this.fairyId = fairyId;
	}
	
	public override float GetWidth ()
	{
		return 120;
	}
	
	public override float GetHeight ()
	{
		return 120;
	}
}
