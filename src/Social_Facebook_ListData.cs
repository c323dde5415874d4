/*
 * Row data for one Facebook friend in the list, with a fixed item size of 680×105.
 */
using UnityEngine;
using Data;

public class Social_Facebook_ListData : ListAreaItemData
{
    public bool isSelected;

    public FacebookUser facebookUser;

	public override float GetHeight()
	{
		// object height
		return 105;
	}

	public override float GetWidth()
	{
		return 680;
	}
}
