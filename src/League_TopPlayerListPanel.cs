/*
 * Builds a vertical scrolling list of the league's top players from the runtime league data,
 * ranked by current points, and shows a placeholder message when there are none. Setup must run
 * before events reach the list; until then OnButtonEvent only passes them to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Customized list panel for Top League.
/// </summary>
public class League_TopPlayerListPanel : UIComponent
{
    // Main Content
    ListArea listArea;
    List<League_TopPlayerListData> listDatas;

    // Custom Jointers
    public Transform mainJoint_T;
    public Transform emptyListJoint_T;
    public Transform emptyListLabelJoint_T;
    public tk2dSlicedSprite emptyListPanelSprite;

    public void Setup(Vector2 listAreaVect)
    {
        // ListArea
        ListArea.Setting listAreaSetting = new ListArea.Setting
        {
            direction = Direction.VERTICAL,
            canvasSize = new Vector2(listAreaVect.x, listAreaVect.y),
            scrollBar = null,
            padding = new RectOffset(10, 10, 5, 5),
            itemPrefabId = PrefabID.League_TopPlayerListObject_Prefab,
            sortingOrder = 1500,
            onListItemDoubleTapped = (index, data, obj) =>
            {
                // The tapped index points into listDatas, which matches the list because the list
                // is built from the same sorted array.
                DialogController.Show(listDatas[index].leagueUser);
            }
        };
        listArea = ListArea.Create(listAreaSetting, mainJoint_T);

        // List datas
        listDatas = new List<League_TopPlayerListData>();
        foreach (Data.LeagueUser leagueUser in Game.runtimeData.leagueData.topPlayers)
        {
            // Item width is the canvas width less 20, matching the 10 left and 10 right padding
            // set above.
            listDatas.Add(new League_TopPlayerListData(leagueUser, listAreaVect.x - 20f));
        }

        // Sort
        listDatas.Sort(delegate (League_TopPlayerListData x, League_TopPlayerListData y)
        {
            // y is compared to x, so the order is descending: players with 300 and 500 points end
            // up as 500, then 300.
            return y.leagueUser.rank.currentPoint.CompareTo(x.leagueUser.rank.currentPoint);
        });

        // Index data
        for (int i = 0; i < listDatas.Count; i++)
        {
            // Indices are written after sorting, so each item's index equals its row in the list.
            listDatas[i].index = i;
        }

        // Build list
        listArea.Build(listDatas.ToArray());

        // Empty list message
        spritesDrawOrder = 50;
        emptyListPanelSprite.dimensions = new Vector2(listAreaVect.x - 20f, emptyListPanelSprite.dimensions.y);
        AddLabel(emptyListLabelJoint_T).SetDrawOrder(55, DrawLayerIds.DEFAULT).SetSize(5.5f).SetColor(new Color(0.95f, 0.95f, 0.95f, 1f))
            .SetTextAnchor(TextAnchor.MiddleLeft).SetBold(true).SetBorder(true).SetText("@ui.league.topLeague.listEmpty").Commit();
        // The placeholder is visible only when there are no top players.
        emptyListJoint_T.gameObject.SetActive(listDatas.Count <= 0);
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        // listArea stays null until Setup runs.
        if (listArea != null)
        {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }
}
