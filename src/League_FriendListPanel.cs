/*
 * Builds the vertical friend leaderboard. It creates a ListArea under mainJoint_T and gathers the
 * current user plus each owned friend into row data. It then sorts the rows by current rank
 * points, highest first, numbers them by sorted position and builds the list. Button events are
 * forwarded to the list area once Setup has created it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class League_FriendListPanel : UIComponent {
    ListArea listArea;
    List<League_FriendListData> listDatas;
    
    public Transform mainJoint_T;
    
    public void Setup(Vector2 listAreaVect) {
        ListArea.Setting _settings = new ListArea.Setting {
            direction = Direction.VERTICAL,
            canvasSize = new Vector2(listAreaVect.x, listAreaVect.y),
            scrollBar = null,
            padding = new RectOffset(10, 10, 5, 5),
            itemPrefabId = PrefabID.League_FriendListObject_Prefab,
            sortingOrder = 1500,
            onListItemDoubleTapped = (int index, ListAreaItemData d, ListAreaItemObject o) => {
                // The index is a position in listDatas, which is valid because Build receives the
                // same list in the same order.
                DialogController.Show(listDatas[index].baseUser);
            }
        };

        listArea = ListArea.Create(_settings, mainJoint_T);

        listDatas = new List<League_FriendListData>();

        // The row width is the canvas width minus 20, matching the left and right padding of 10
        // each.
        listDatas.Add(new League_FriendListData(Game.runtimeData.user, listAreaVect.x - 20.0f));

        foreach(Data.Friend friend in Game.runtimeData.ownedFriends.Values) {
            listDatas.Add(new League_FriendListData(friend, listAreaVect.x - 20.0f));
        }

        listDatas.Sort(
            delegate (League_FriendListData x, League_FriendListData y) {
                // Comparing y to x gives descending order. List.Sort is unstable, so users with
                // equal points may appear in any order.
                return y.baseUser.rank.currentPoint.CompareTo(x.baseUser.rank.currentPoint);
            }
        );

        for(int i = 0; i < listDatas.Count; i++) {
            // Indices must be assigned after sorting, since each row shows index + 1 as its place.
            listDatas[i].index = i;
        }

        listArea.Build(listDatas.ToArray());
    }
    
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
        if(listArea != null) {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
        
        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }
}
