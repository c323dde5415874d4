/*
 * Builds the league group standings. It creates a ListArea with one row per group player, sorts
 * the rows by current points highest first, numbers them and builds the list. It then sizes and
 * labels an empty-list panel, which is shown when the group holds at most one player. Button
 * events are forwarded to the list area once it exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class League_LeagueGroupListPanel : UIComponent {
    ListArea listArea;
    List<League_LeagueGroupListData> listDatas;
    
    public Transform mainJoint_T;
    public Transform emptyListJoint_T;
    public Transform emptyListLabelJoint_T;
    public tk2dSlicedSprite emptyListPanelSprite;
    
    public void Setup(Vector2 listAreaVect) {
        ListArea.Setting _settings = new ListArea.Setting {
            direction = Direction.VERTICAL,
            canvasSize = new Vector2(listAreaVect.x, listAreaVect.y),
            scrollBar = null,
            padding = new RectOffset(10, 10, 5, 5),
            itemPrefabId = PrefabID.League_LeagueGroupListObject_Prefab,
            sortingOrder = 1500,
            onListItemDoubleTapped = (int index, ListAreaItemData d, ListAreaItemObject o) => {
                // The index is a position in the sorted listDatas, which is the order Build
                // received.
                DialogController.Show(listDatas[index].leagueUser);
            }
        };

        listArea = ListArea.Create(_settings, mainJoint_T);

        listDatas = new List<League_LeagueGroupListData>();

        foreach(LeagueUser leagueUser in Game.runtimeData.leagueData.groupPlayers) {
            // The row width is the canvas width minus the 10 + 10 horizontal padding.
            listDatas.Add(new League_LeagueGroupListData(leagueUser, listAreaVect.x - 20.0f));
        }

        listDatas.Sort(
            delegate (League_LeagueGroupListData x, League_LeagueGroupListData y) {
                // Comparing y to x sorts descending; ties may land in any order because List.Sort
                // is unstable.
                return y.leagueUser.rank.currentPoint.CompareTo(x.leagueUser.rank.currentPoint);
            }
        );

        // Assigned after sorting because rows display index + 1 as their place.
        for(int i = 0; i < listDatas.Count; i++) {
            listDatas[i].index = i;
        }

        listArea.Build(listDatas.ToArray());
        
        // The panel's own sprites sit at 50, below the empty-list label at 55 and well below the
        // list at 1500.
        spritesDrawOrder = 50;
        
        // Gives the empty panel the same width as a list row.
        emptyListPanelSprite.dimensions = new Vector2(listAreaVect.x - 20.0f, emptyListPanelSprite.dimensions.y);
        
        (AddLabel(emptyListLabelJoint_T))
        .SetDrawOrder(55, DrawLayerIds.DEFAULT)
        .SetSize(5.5f)
        .SetColor(new Color(0.95f, 0.95f, 0.95f, 1))
        .SetTextAnchor(TextAnchor.MiddleLeft)
        .SetBold(true)
        .SetBorder(true)
        .SetText("@ui.league.groupLeague.listEmpty")
        .Commit();
        
        // Shown with zero or one player, so a group containing only a single player still shows
        // the empty message.
        emptyListJoint_T.gameObject.SetActive(listDatas.Count <= 1);
    }
    
    /// <summary>
    /// Events reach the list area only after Setup has created it, and the base handler runs either
    /// way.
    /// </summary>
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
        if(listArea != null) {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }

        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }
}
