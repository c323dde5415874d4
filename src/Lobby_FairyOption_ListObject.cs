/*
 * Draws one fairy cell. Reset creates a FairyIcon under mainJoint on first use and sets it from
 * the row's fairy; walkInOut changes only that icon's alpha.
 */
using UnityEngine;

public class Lobby_FairyOption_ListObject : ListAreaItemObject
{
	public Transform mainJoint;
	private FairyIcon _fairyIcon;
	private FairyIcon fairyIcon
	{
		get
		{
			if(_fairyIcon == null)
			{
				_fairyIcon = FairyIcon.Create(mainJoint);
			}
			return _fairyIcon;
		}
	}
	
	public override void Reset ()
	{
		Lobby_FairyOption_ListData data = (Lobby_FairyOption_ListData)listData;
		fairyIcon.Setup(data.fairy, 500, true);
		fairyIcon.isPenetrable = true;
	}

	public float walkInOut
	{
		set
		{
			fairyIcon.alpha = value;
		}
	}
}
