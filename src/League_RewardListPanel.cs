/*
 * Builds the reward overview list: a vertical ListArea sized to the area passed in, filled with
 * seven fixed tier rows from elite down to wood. Each row carries the matching reward from the
 * league data. Button events are forwarded only once Setup has created listArea.
 */
using System.Collections.Generic;

public class League_RewardListPanel : UIComponent
{
	private ListArea listArea;
	
	private List<League_RewardListData> listDatas;


	public UnityEngine.Transform mainJoint_T;
	
	public void Setup(UnityEngine.Vector2 listAreaVect)
	{
		// The 10-unit left and right padding matches the row width of listAreaVect.x - 20 used
		// below; rows come from League_RewardListObject_Prefab at sortingOrder 1500.
		var setting = new ListArea.Setting
		{
			direction = Direction.VERTICAL,
			canvasSize = new UnityEngine.Vector2(listAreaVect.x, listAreaVect.y),
			scrollBar = null,
			padding = new UnityEngine.RectOffset(10, 10, 5, 5),
			itemPrefabId = PrefabID.League_RewardListObject_Prefab,
			sortingOrder = 1500
		};
		listArea = ListArea.Create(setting, mainJoint_T);

		// Rows are added highest tier first; a tier whose reward is null shows no reward panel.
		listDatas = new List<League_RewardListData>();

		// With a 970-wide list area, every row is 950 wide.
		listDatas.Add(new League_RewardListData("@league.elit", "@ui.league.overview.elit#@num#200#", "RankEliteSmall", "RankLevel0Small", "@ui.league.overview.description.3", Game.runtimeData.leagueData.rewardElite, listAreaVect.x - 20f));
		listDatas.Add(new League_RewardListData("@league.tier.diamond", "@ui.league.points#@point#4500+#", "RankDiamondSmall", "RankDiamondMarkSmall", "@ui.league.overview.description.2", Game.runtimeData.leagueData.rewardDiamond, listAreaVect.x - 20f));
		listDatas.Add(new League_RewardListData("@league.tier.platinum", "@ui.league.points#@point#4000-4499#", "RankPlatinumSmall", "RankPlatinumMarkSmall", "@ui.league.overview.description.1#@point#4,499#", Game.runtimeData.leagueData.rewardPlatinum, listAreaVect.x - 20f));
		listDatas.Add(new League_RewardListData("@league.tier.gold", "@ui.league.points#@point#3000-3999#", "RankGoldSmall", "RankGoldMarkSmall", "@ui.league.overview.description.1#@point#3,999#", Game.runtimeData.leagueData.rewardGold, listAreaVect.x - 20f));
		listDatas.Add(new League_RewardListData("@league.tier.sliver", "@ui.league.points#@point#2000-2999#", "RankSliverSmall", "RankSliverMarkSmall", "@ui.league.overview.description.1#@point#2,999#", Game.runtimeData.leagueData.rewardSliver, listAreaVect.x - 20f));
		listDatas.Add(new League_RewardListData("@league.tier.bronze", "@ui.league.points#@point#1000-1999#", "RankBronzeSmall", "RankBronzeMarkSmall", "@ui.league.overview.description.1#@point#1,999#", Game.runtimeData.leagueData.rewardBronze, listAreaVect.x - 20f));
		listDatas.Add(new League_RewardListData("@league.tier.wood", "@ui.league.points#@point#1-999#", "RankWoodSmall", "RankWoodMarkSmall", "@ui.league.overview.description.1#@point#999#", Game.runtimeData.leagueData.rewardWood, listAreaVect.x - 20f));
		
		listArea.Build(listDatas.ToArray());
	}

	/// <summary>
	/// Passes button events to the list area once it exists, and then to the base handler.
	/// </summary>
	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (listArea != null)
		{
			listArea.OnButtonEvent(button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent(button, buttonEventId, touchEvent);
	}
}
