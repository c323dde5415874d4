/*
 * Builds a vertical ladder of the rank tiers the user has reached. It adds one row per score
 * threshold at or below the user's peak points, each made as a Rank in the user's current season,
 * and sorts them highest first. Tapping a row toggles its selection, clears all others, and resets
 * each row object that exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class League_LadderListPanel : UIComponent {
    ListArea listArea;
    List<League_LadderListData> listDatas;
    
    public Transform mainJoint_T;
    public Transform containerJoint_T;
    
    public void Setup(Vector2 panelSize) {
        ListArea.Setting _settings = new ListArea.Setting {
            direction = Direction.VERTICAL,
            canvasSize = panelSize,
            scrollBar = null,
            padding = new RectOffset(0, 0, 60, 0),
            itemPrefabId = PrefabID.League_LadderListObject_Prefab,
            sortingOrder = 100,
            onListItemTapped = OnItemTapped
        };

        listArea = ListArea.Create(_settings, containerJoint_T);

        listDatas = new List<League_LadderListData>();

        foreach(int rankScores in Data.Rank.rankScoresList) {
            // With thresholds 0, 100 and 200 and a peak of 150, rows are made for 0 and 100 only.
            if(rankScores <= Game.runtimeData.user.rank.peakPoint) {
                // The threshold is passed as both score arguments.
                listDatas.Add(new League_LadderListData(new Rank(Game.runtimeData.user.rank.season, rankScores, rankScores)));
            }
        }

        listDatas.Sort(
            delegate (League_LadderListData x, League_LadderListData y) {
                return y.rank.currentPoint.CompareTo(x.rank.currentPoint);
            }
        );

        for(int i = 0; i < listDatas.Count; i++) {
            listDatas[i].index = i;
        }

        listArea.Build(listDatas.ToArray());
    }

    /// <summary>
    /// The index is the tapped row's position. Tapping an already selected row deselects it, so at
    /// most one row is selected.
    /// </summary>
    void OnItemTapped(int index, ListAreaItemData itemData, ListAreaItemObject itemObject) {
        for(int i = 0; i < listDatas.Count; i++) {
            if(i != index) {
                listDatas[i].isSelected = false;
            }
            else {
                listDatas[i].isSelected = !listDatas[i].isSelected;
            }

            // Rows without a created list object are skipped; only those with one are reset to
            // redraw.
            if(listDatas[i].listObject != null) {
                League_LadderListObject obj = listDatas[i].listObject.GetComponent<League_LadderListObject>();
                obj.Reset();
            }
        }
    }
    
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
        if(listArea != null) {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }

        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }
}
