/*
 * Wraps a ListArea that shows the player's friends, online friends first and then by latest
 * update. Setup only stores the list settings; the list area is created on the first Refresh, so
 * Setup must come first. Each Refresh rebuilds the rows from Game.runtimeData.ownedFriends and
 * restores the saved scroll position, which the list keeps updating as it scrolls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Social_Friends_ListPanel : UIComponent {
    Action<Data.Friend> onSelectedFriend;
    public Transform mainJoint_T;

    ListArea listArea;
    float listHeight;
    ListArea.Setting listSetting;

    Color mainColor = UIConfig.titleTextColor;

    List<Social_Friends_ListData> friendListDatas = new List<Social_Friends_ListData>();

    public void Setup(float listHeight, Action<Data.Friend> onSelectedFriend) {
        this.onSelectedFriend = onSelectedFriend;


        listSetting = new ListArea.Setting() {
            direction = Direction.VERTICAL,
            canvasSize = new Vector2(720, listHeight),
            scrollBar = null,
            padding = new RectOffset(20, 20, 5, 5),
            itemPrefabId = PrefabID.Social_Friends_ListItem_Prefab,
            onListItemTapped = OnItemSelected,
            onListItemDoubleTapped = ((index, d, o) => {
                DialogController.Show(friendListDatas[index].friend);
            }),
            onListPositionUpdated = (vect2) => {
                Game.runtimeData.viewPref_socialFriendListScroll = vect2;
            }
        };
    }

    /// <summary>
    /// The index field is assigned in ownedFriends order, before sorting.
    /// </summary>
    void RefreshListData() {
        friendListDatas = new List<Social_Friends_ListData>();
        int index = 0;
        Game.runtimeData.ownedFriends.Values.ToList().ForEach((friend) => {
            friendListDatas.Add(new Social_Friends_ListData() {
                index = index,
                friend = friend,
            });
            index++;
        });

        // The online comparison is doubled so it outweighs a timestamp comparison of -1, 0 or 1.
        // An online friend against an offline one gives -2 plus at most 1, still negative, so the
        // online friend comes first. Between two friends of the same status, the newer timestamp
        // comes first.
        friendListDatas.Sort(delegate (Social_Friends_ListData x, Social_Friends_ListData y) {
            return ((2 * y.friend.isOnline.CompareTo(x.friend.isOnline)) + y.friend.lastUpdatedTime.unixTimeStamp.CompareTo(x.friend.lastUpdatedTime.unixTimeStamp));
        });
    }

    public void Refresh() {
        RefreshListData();

        if (listArea == null) {
            listArea = ListArea.Create(listSetting, mainJoint_T);
        }

        listArea.Build(friendListDatas.ToArray(), Game.runtimeData.viewPref_socialFriendListScroll);
        listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
        listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
        

    }

    /// <summary>
    /// Saves the tapped friend as selected and resets every visible row so each redraws its
    /// highlight before the callback runs.
    /// </summary>
    void OnItemSelected(int index, ListAreaItemData itemData, ListAreaItemObject itemObject) {

        Data.BaseUser user = friendListDatas[index].friend;
        Game.runtimeData.viewPref_socialFriendListSelectedUserId = user.searchKey;

        listArea.GetCurrentListObjects().ForEach((listObject) => {
            listObject.Reset();
        });

        onSelectedFriend(friendListDatas[index].friend);
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
        if (listArea != null) listArea.OnButtonEvent(button, buttonEventId, touchEvent);
    }


}
