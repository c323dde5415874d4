/*
 * Shows the filtered friend requests as a list where a row can be selected. Setup stores the
 * selection callback and the ListArea settings. Refresh rebuilds the row data, creates the
 * ListArea on the first call, and builds the list without a saved scroll position. A single tap
 * stores the friend's searchKey as the selection, resets every visible row so the highlight
 * follows, and then fires onSelectedFriend. A double tap opens a dialog for that friend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Data;

public class Social_FriendRequests_ListPanel : UIComponent
{
    #region Joint

    public Transform mainJoint_T;

    #endregion

    #region Variables

    Color mainColor = UIConfig.titleTextColor;

    System.Action<Friend> onSelectedFriend;

    List<Social_FriendRequests_ListData> friendListDatas = new List<Social_FriendRequests_ListData>();



    ListArea.Setting listSetting;
	ListArea listArea;
	float listHeight;

    #endregion

    #region Setup

    public void Setup(float listHeight, Action<Friend> onSelectedFriend)
	{
	    this.onSelectedFriend = onSelectedFriend;
	    listSetting = new ListArea.Setting()
		{
			direction = Direction.VERTICAL,
			canvasSize = new Vector2(720, listHeight),
			scrollBar = null,
			padding = new RectOffset(20, 20, 5, 5),
			itemPrefabId = PrefabID.Social_FriendRequests_ListItem_Prefab,
			onListItemTapped = OnItemSelected,
            onListItemDoubleTapped = (int index, ListAreaItemData d, ListAreaItemObject o) => {
                // The tapped index is looked up in friendListDatas, so it must match the row order
                // built by RefreshListData.
                DialogController.Show(friendListDatas[index].friend);
            }
		};
	}
    #endregion


    void RefreshListData()
    {
        // A new list is built each time, with 0-based indices from the captured counter, so
        // removed requests disappear.
        friendListDatas = new List<Social_FriendRequests_ListData>();

        int index = 0;
        Game.runtimeData.filteredFriendRequests.ForEach( (Friend friend) => {
                friendListDatas.Add(new Social_FriendRequests_ListData()
                {
                    index = index,
                    friend = friend,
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
        
        listArea.Build(friendListDatas.ToArray());

		// @ hack: apply blanket sorting order
		listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
		listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
	}
	

	/// <summary>
	/// The id is stored before the rows are reset, so each row's isSelected reads the new selection
	/// when it redraws. onSelectedFriend must not be null.
	/// </summary>
	void OnItemSelected(int index, ListAreaItemData itemData, ListAreaItemObject itemObject)
    {
		Friend selectedFriend = friendListDatas[index].friend; 
        Game.runtimeData.viewPref_socialFriendRequestListSelectedUserId = selectedFriend.searchKey;
        
        // refresh all objects
        listArea.GetCurrentListObjects().ForEach( (ListAreaItemObject listObject) => {
                listObject.Reset();
        });

        // fire calback
        onSelectedFriend(friendListDatas[index].friend);
	}

    #region system

	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
        if(listArea != null)
        {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
	}
    #endregion
}
