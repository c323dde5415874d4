/*
 * Shows a scrollable list of the filtered Facebook friends. Setup only stores a ListArea.Setting,
 * whose position callback saves the scroll offset in Game.runtimeData. Refresh rebuilds the row
 * data from filteredFacebookFriends and creates the ListArea on the first call. It then builds the
 * list at the saved offset, so the scroll position survives refreshes. Setup must be called before
 * the first Refresh.
 */
using System.Collections.Generic;
using UnityEngine;

using Data;

public class Social_Facebook_ListPanel : UIComponent
{
    #region Joint

    public Transform mainJoint_T;

    #endregion


    #region global variable

    List<Social_Facebook_ListData> facebookListDatas = new List<Social_Facebook_ListData>();

    ListArea.Setting listSetting;
	ListArea listArea;

    #endregion
    #region Setup

    public void Setup(float listHeight)
	{
		listSetting = new ListArea.Setting()
		{
			direction = Direction.VERTICAL,
			canvasSize = new Vector2(720, listHeight),
			scrollBar = null,
			padding = new RectOffset(20, 20, 5, 5),
			itemPrefabId = PrefabID.Social_Facebook_ListItem_Prefab,
			onListPositionUpdated = (vect2) => {
				Game.runtimeData.viewPref_socialFacebookFriendListScroll = vect2;
			}
		};
	}
    #endregion


    void RefreshListData()
    {
        // A new list is built every time, so rows for friends no longer in the filtered list are
        // dropped.
        facebookListDatas = new List<Social_Facebook_ListData>();

        // The lambda captures this counter, so rows get 0-based indices in list order: 0, 1, 2…
        int index = 0;
        Game.runtimeData.filteredFacebookFriends.ForEach( (FacebookUser facebookUser) => {
                facebookListDatas.Add(new Social_Facebook_ListData()
                {
                    index = index,
                    facebookUser = facebookUser,
                });
            
            index++;
        });
    }

	public void Refresh()
	{
        RefreshListData();
        
        if(listArea == null)
        {
            listArea = ListArea.Create(listSetting, mainJoint_T);
        }
        
        listArea.Build(facebookListDatas.ToArray(), Game.runtimeData.viewPref_socialFacebookFriendListScroll);

		// @ hack: apply blanket sorting order
		listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
		// Both mask sorting orders are set again after every Build.
		listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
	}
	
    #region system

	/// <summary>
	/// Button events are forwarded only after Refresh has created the list area.
	/// </summary>
	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
        if(listArea != null)
        {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
	}
    #endregion
}
