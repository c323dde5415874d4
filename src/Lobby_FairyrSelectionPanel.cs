/*
 * Lobby panel for choosing a fairy. Setup creates three labels and a horizontal ListArea of fairy
 * options, then sorts and builds it and reports a tapped option's fairy id through onSwitchFairy.
 * The list holds one entry with id 0 plus one for each fairy the user has a count above zero of.
 * Refresh shows the current fairy's name and effect text. walkInOut fades the labels and every
 * built list object, and button events are forwarded to the list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class Lobby_FairyrSelectionPanel : UIComponent
{
	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = UIConfig.titleTextColor;
	private Color contentTextColor = UIConfig.contentTextColor_Brown;
	
	private Action<Data.Character> onSwitchCharacter;
	public Transform mainJoint_T;
	public Transform mainTitleLabelContainer_T;
	private Label mainTitleLabel;
	
	public Transform fairyEffectLabelContainer_T;
	private Label fairyEffectLabel;
	public Transform fairyDescriptionLabelContainer_T;
	private Label fairyDescriptionLabel;
	
	public Transform fairyListJoint_T;
	private ListArea listArea;
	private List<Lobby_FairyOption_ListData> listDatas;

	public void Setup(Action<int> onSwitchFairy)
	{
		mainTitleLabel = Label.Create(mainTitleLabelContainer_T).SetSize(7).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10, DrawLayerIds.DEFAULT).SetColor(mainColor);
		mainTitleLabel.Commit();

		fairyEffectLabel = Label.Create(fairyEffectLabelContainer_T).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetDrawOrder(10, DrawLayerIds.DEFAULT).SetColor(contentTextColor);
		fairyEffectLabel.Commit();

		fairyDescriptionLabel = Label.Create(fairyDescriptionLabelContainer_T).SetSize(5.5f).SetTextAnchor(TextAnchor.UpperLeft).SetWordWarp(390).SetDrawOrder(10, DrawLayerIds.DEFAULT).SetColor(subColor);
		fairyDescriptionLabel.SetText("@ui.lobby.fairyDescription");
		fairyDescriptionLabel.Commit();

		ListArea.Setting setting = new ListArea.Setting();
		setting.direction = Direction.HORIZONTAL;
		setting.canvasSize = new Vector2(410, 130);
		setting.scrollBar = null;
		setting.padding = new RectOffset(0, 0, 10, 0);
		setting.itemPrefabId = PrefabID.Lobby_FairyOption_ListObject_Prefab;
		setting.onListItemTapped = delegate(int index, ListAreaItemData itemData, ListAreaItemObject itemObject) {
			// Only the fairy id of the tapped entry is passed on.
			onSwitchFairy(listDatas[index].fairyId);
		};
		setting.sortingOrder = 450;
		listArea = ListArea.Create(setting, fairyListJoint_T);

		int index = 0;
		listDatas = new List<Lobby_FairyOption_ListData>();
		// The id 0 entry is always added first. Owned fairies follow, and index counts only those
		// with a count above 0; counts of 2 for id 3, 0 for id 5 and 1 for id 7 add ids 3 and 7
		// with indexes 1 and 2, in dictionary iteration order.
		listDatas.Add(new Lobby_FairyOption_ListData(index, 0));
		foreach (KeyValuePair<int, int> pair in Game.runtimeData.user.fairyDict)
		{
			if (pair.Value > 0)
			{
				index++;
				listDatas.Add(new Lobby_FairyOption_ListData(index, pair.Key));
			}
		}

		listDatas.Sort(delegate(Lobby_FairyOption_ListData x, Lobby_FairyOption_ListData y) {
			// Sorts by descending rank, with fairyId as the lesser term of the sum; for equal
			// ranks the higher id comes first.
			return 2 * y.fairy.fairyRank.CompareTo(x.fairy.fairyRank) + y.fairy.fairyId.CompareTo(x.fairy.fairyId);
		});

		listArea.Build(listDatas.ToArray());

		walkInOut = 0;
	}

	public void Refresh()
	{
		Data.Fairy fairy = new Data.Fairy(Game.runtimeData.user.currentFairyId);
		mainTitleLabel.SetText("@ui.lobby.switchFairy#@FairyName#" + fairy.name + "#").Commit();
		fairyEffectLabel.SetText(fairy.detailText).Commit();
	}

	public override void OnWalkInOut(float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	public float walkInOut
	{
		set
		{
			spritesAlpha = value;
			Color alphaColor = new Color(1, 1, 1, value);
			mainTitleLabel.SetColor(alphaColor * mainColor).Commit();
			fairyEffectLabel.SetColor(alphaColor * contentTextColor).Commit();
			fairyDescriptionLabel.SetColor(alphaColor * subColor).Commit();

			// listDatas is null before Setup, and list objects exist only for cells the ListArea
			// has built, hence the checks.
			if (listDatas != null)
			{
				foreach (Lobby_FairyOption_ListData listData in listDatas)
				{
					if (listData != null && listData.listObject != null)
					{
						Lobby_FairyOption_ListObject listObject = (Lobby_FairyOption_ListObject)listData.listObject;
						if (listObject != null)
						{
							listObject.walkInOut = value;
						}
					}
				}
			}
		}
	}

	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (listArea != null)
		{
			listArea.OnButtonEvent(button, buttonEventId, touchEvent);
		}

		base.OnButtonEvent(button, buttonEventId, touchEvent);
	}
}
