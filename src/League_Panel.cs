/*
 * Builds and runs the league screen: a background panel with the player's rank summary, a rank
 * icon, a left-hand ladder list, and a right-hand list area that shows one of four list panels at
 * a time. Setup sizes the sprites from the canvas and creates the labels, headers, reward button
 * and ladder list. It then fills the text through Refresh and picks a starting mode. SwitchMode
 * destroys the current list panel and hides its header before it instantiates the next one, all
 * synchronously. Button events go to whichever child panels exist, and OnWalkInOut slides the
 * panel joints vertically.
 */
using UnityEngine;

public class League_Panel : UIComponent
{
	/// <summary>
	/// Selects which list panel fills the right-hand area; NONE means no panel has been created
	/// yet, so the first walk-out does nothing.
	/// </summary>
	public enum Mode
	{
		NONE,
		GROUP_LEAGUE,
		TOP_PLAYERS,
		FRIENDS,
		OVERVIEW
	}

	/// <summary>
	/// The margins inset the panel from the canvas; with a 1280 by 720 canvas, panelSize works out
	/// to 1180 by 560.
	/// </summary>
	private float marginTop = 0f;
	private float marginBottom = 160f;
	
	private float marginLeft = 50f;
	private float marginRight = 50f;

	/// <summary>
	/// innerLeftSize is the left column kept for the ladder list; the list panels start at this x
	/// and listMarginTop below the top.
	/// </summary>
	private float innerLeftSize = 200f;
	private float listMarginTop = 170f;

	public UnityEngine.Canvas[] canvases;

	public Vector2 panelPosition { get { return new Vector2(marginLeft, -marginTop); } }
	public Vector2 panelSize { get { return new Vector2(canvasWidth - marginLeft - marginRight, canvasHeight - marginTop - marginBottom); } }
	/// <summary>
	/// For the 1180 by 560 panel, innerRightSize is 980 and listAreaVect is 970 by 370 (560 - 170 -
	/// 20), which is the size passed to every list panel.
	/// </summary>
	private float innerRightSize { get { return panelSize.x - innerLeftSize; } }
	private Vector2 listAreaVect { get { return new Vector2(innerRightSize - 10f, panelSize.y - listMarginTop - 20f); } }

	/// <summary>
	/// Points each canvas at the activity camera's Camera component; a null array or a null entry
	/// makes the loop throw.
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < canvases.Length; i++)
		{
			canvases[i].worldCamera = Game.GetActivityCamera().GetComponent<UnityEngine.Camera>();
		}
	}
	
	/// <summary>
	/// Both joints come from mainJoints_T, so it needs at least two entries; index 0 carries the
	/// panel-level UI and index 1 the lists.
	/// </summary>
	private Transform panelJoint_T { get { return mainJoints_T[0]; } }
	private Transform listJoint_T { get { return mainJoints_T[1]; } }

	public Transform[] mainJoints_T;

	public tk2dSlicedSprite panelBackground_Sprite;
	public tk2dSlicedSprite subTitleBackground_Sprite;

	public GameObject ladderList_Prefab;
	private League_LadderListPanel ladderList;

	public Transform rankIconJoint_T;
	private RankIcon rankIcon;

	public GameObject friendListPanel_Prefab;
	private League_FriendListPanel friendListPanel;

	public GameObject leagueGroupListPanel_Prefab;
	private League_LeagueGroupListPanel leagueGroupListPanel;

	public GameObject topPlayerListPanel_Prefab;
	private League_TopPlayerListPanel topPlayerListPanel;

	public GameObject rewardListPanel_Prefab;
	private League_RewardListPanel rewardListPanel;

	private GrowButton rewardListButton;

	public Transform listHeader_GroupLeague_T;
	public Transform listHeader_TopPlayers_T;
	public Transform listHeader_Friends_T;
	public Transform listHeader_Rewards_T;

	/// <summary>
	/// One header per list mode: 0 group league, 1 top players, 2 friends, 3 rewards, the same
	/// indices WalkInMode and WalkOutMode toggle.
	/// </summary>
	private ListHeaderBuilder[] listHeaderBuilders;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	private Color lightColor = new Color(0.95f, 0.95f, 0.95f, 1f);
	private Color headerTextColor = Common.HexToColor("#5f4635");

	/// <summary>
	/// Setup fills only entries 0 to 3; the drawOrder setter skips the null rest.
	/// </summary>
	private Label[] labels = new Label[20];
	private Color textColor = Common.HexToColor("#f4ede4");
	
	/// <summary>
	/// Season last drawn by Refresh; because it starts at 0, the first Refresh fills the labels
	/// unless the current season is itself 0.
	/// </summary>
	private int lastSeason = 0;

	/// <summary>
	/// Must run before drawOrder, Refresh or SwitchMode, which all use the labels, headers, button
	/// and rank icon created here; the order inside matters too, as Refresh needs the labels and
	/// rankIcon and drawOrder needs every header and the button.
	/// </summary>
	public void Setup()
	{
		panelBackground_Sprite.dimensions = panelSize;
		subTitleBackground_Sprite.dimensions = new Vector2(innerRightSize - 10f, subTitleBackground_Sprite.dimensions.y);

		// The subtitle bar's geometry anchors the description label on the left and the season
		// label on the right, each inset by 20 units.
		float subTitleX = subTitleBackground_Sprite.dimensions.x;
		float subTitleLeftX = subTitleBackground_Sprite.transform.localPosition.x;
		float subTitleY = subTitleBackground_Sprite.transform.localPosition.y;

		rewardListButton = GrowButton.Create(panelJoint_T)
			.SetAnchor(AnchorIds.TOP_RIGHT)
			.SetSize(260f, 45f)
			.SetText("@ui.league.nav.reward", 5.2f);
		// The TOP_RIGHT anchor plus localX = panelSize.x - 25 keeps the button 25 units in from
		// the panel's right edge.
		rewardListButton.localX = panelSize.x - 25f;
		rewardListButton.localY = -20f;
		rewardListButton.Commit();
		rewardListButton.tapSound = SfxIds.UI_TAP;

		labels[0] = AddLabel(panelJoint_T).SetPosition(subTitleLeftX, -68f).SetColor(mainColor).SetSize(9f).SetTextAnchor(TextAnchor.LowerLeft).SetBold(true);
		labels[1] = AddLabel(panelJoint_T).SetPosition(0f, -65f).SetColor(subColor).SetSize(6.5f).SetTextAnchor(TextAnchor.LowerLeft);
		labels[2] = AddLabel(panelJoint_T).SetPosition(subTitleLeftX + 20f, subTitleY).SetColor(lightColor).SetSize(5f).SetTextAnchor(TextAnchor.MiddleLeft);
		labels[3] = AddLabel(panelJoint_T).SetPosition(subTitleLeftX + (subTitleX - 20f), subTitleY).SetColor(lightColor).SetSize(5f).SetTextAnchor(TextAnchor.MiddleRight);

		// Each header is 20 units narrower than the list; with listAreaVect.x = 970 the width is
		// 950, which gives middle columns of 510 (group league), 560 (top players and friends) and
		// 450 (rewards).
		float listHeaderWidth = listAreaVect.x - 20f;

		this.listHeaderBuilders = new ListHeaderBuilder[4];
		this.listHeaderBuilders[0] = ListHeaderBuilder
			.Create(listHeader_GroupLeague_T)
			.Setup(new ListHeaderBuilder.Section[]
			{
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.rank", 			width = 170f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.groupLeague", 	width = listHeaderWidth - 170f - 160f - 110f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.point", 		width = 160f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.detail", 		width = 110f }
			});
		this.listHeaderBuilders[1] = ListHeaderBuilder
			.Create(listHeader_TopPlayers_T)
			.Setup(new ListHeaderBuilder.Section[]
			{
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.rank", 			width = 80f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.topLeague", 	width = listHeaderWidth - 80f - 200f - 110f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.leagueInfo", 	width = 200f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.detail", 		width = 110f }
			});
		this.listHeaderBuilders[2] = ListHeaderBuilder
			.Create(listHeader_Friends_T)
			.Setup(new ListHeaderBuilder.Section[]
			{
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.rank", 			width = 80f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.friendInfo", 		width = listHeaderWidth - 80f - 200f - 110f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.leagueInfo", 	width = 200f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.detail", 		width = 110f }
			});
		this.listHeaderBuilders[3] = ListHeaderBuilder
			.Create(listHeader_Rewards_T)
			.Setup(new ListHeaderBuilder.Section[]
			{
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.icon", 			width = 130f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.tier", 		width = listHeaderWidth - 130f - 370f },
				new ListHeaderBuilder.Section { title = "@ui.league.list.header.reward",		width = 370f }
			});
		// All headers start hidden; SwitchMode then shows only the one for the chosen mode.
		this.listHeaderBuilders[0].SetActive(false);
		this.listHeaderBuilders[1].SetActive(false);
		this.listHeaderBuilders[2].SetActive(false);
		this.listHeaderBuilders[3].SetActive(false);

		rankIcon = RankIcon.Create(rankIconJoint_T);
		rankIcon.isShowPointPanel = true;

		// The ladder list fills the left column: it is 190 wide, starts 120 below the joint, and
		// is as tall as the background minus 140 (120 above, 20 below).
		ladderList = Common.InstantiateAt<League_LadderListPanel>(ladderList_Prefab, listJoint_T);
		ladderList.Setup(new Vector2(190f, panelBackground_Sprite.dimensions.y - 120f - 20f));
		ladderList.localX = 10f;
		ladderList.localY = -120f;

		Refresh();

		// Unranked players open on the reward overview, and everyone else opens on their league
		// group.
		if (Game.runtimeData.user.rank.currentRankMode == Data.RankMode.UNRANK)
		{
			SwitchMode(Mode.OVERVIEW);
		}
		else
		{
			SwitchMode(Mode.GROUP_LEAGUE);
		}
		// Offset 0 parks the joints at y = panelSize.y, where the walk-in slide starts.
		OnWalkInOut(0f);

		// Panel sprites draw at 10 and the labels, headers and button at 40; the rank icon is set
		// on its own to 500.
		this.drawOrder = 10;
		rankIcon.drawOrder = 500;
	}

	/// <summary>
	/// Redraws the rank summary only when the season number differs from lastSeason, so repeated
	/// calls do nothing until the season changes.
	/// </summary>
	void Refresh()
	{
		if (lastSeason == Game.runtimeData.leagueData.currentSeason)
			return;
		lastSeason = Game.runtimeData.leagueData.currentSeason;

		labels[0].SetText(Game.runtimeData.user.rank.fullName).Commit();
		labels[1].SetText("@ui.league.group.title", "@groupname", Game.runtimeData.user.rank.groupName).Commit();
		// Placed after labels[0] is committed and uses its width, so the group name sits 10 units
		// past the rank name.
		labels[1].localX = labels[0].localX + labels[0].width + 10f;

		// Once the season has ended, labels[2] changes only for players not in rank and otherwise
		// keeps its earlier text; labels[3] then shows the fixed season number.
		if (Game.runtimeData.leagueData.seasonEndTime.isExpired)
		{
			if (!Game.runtimeData.user.rank.isInRank)
			{
				labels[2].SetText("@ui.league.description.seasonEnd").Commit();
			}
			labels[3].SetText("@ui.league.seasonEndAlready", "@season", Game.runtimeData.leagueData.fixedCurrentSeason).Commit();
		}
		else
		{
			// Each rank mode has its own description; a mode not listed leaves labels[2] as it
			// was.
			switch (Game.runtimeData.user.rank.currentRankMode)
			{
				case Data.RankMode.UNRANK:
					labels[2].SetText("@ui.league.description.unrank").Commit();
					break;
				case Data.RankMode.NORMAL_RANK:
					labels[2].SetText("@ui.league.description.rank1", "@point", Game.runtimeData.user.rank.nextRankRequiredPoint, "@nextRankName", Data.Rank.GetRankFullName(Data.Rank.GetRankFullTypeByIndex(Game.runtimeData.user.rank.nextRankIndex))).Commit();
					break;
				case Data.RankMode.BO3_RANK:
					labels[2].SetText("@ui.league.description.rank2", "@point", Game.runtimeData.user.rank.nextRankRequiredPoint).Commit();
					break;
				case Data.RankMode.CURRENT_BO3:
					labels[2].SetText("@ui.league.description.bo3Rank", "@win", Game.runtimeData.user.rank.bo3Wins, "@lose", Game.runtimeData.user.rank.bo3Loses).Commit();
					break;
				case Data.RankMode.PEAK_RANK:
					labels[2].SetText("@ui.league.description.peakRank").Commit();
					break;
			}
			labels[3].SetText("@ui.league.seasonEnd", "@season", Game.runtimeData.leagueData.currentSeason, "@time", Game.runtimeData.leagueData.seasonEndTime.GetTimeLeftStringFull()).Commit();
		}
		rankIcon.Setup(Game.runtimeData.user, false);
	}

	/// <summary>
	/// Counts fixed steps; from the third step on, every step calls Refresh, which returns early
	/// unless the season changed.
	/// </summary>
	private float updateInterval = 0f;
	public void FixedUpdate()
	{
		updateInterval++;
		if (updateInterval > 2f)
		{
			Refresh();
		}
	}

	private Mode currentMode = Mode.NONE;

	/// <summary>
	/// Walks out of the current mode and then into the new one; both steps run their callbacks
	/// immediately, so currentMode is set before SwitchMode returns. Choosing the mode already
	/// shown destroys its panel and builds a fresh one.
	/// </summary>
	public void SwitchMode(Mode mode)
	{
		WalkOutMode(currentMode, delegate() {

			currentMode = mode;
			WalkInMode(mode, delegate() {
				
			});
		});
	}

	/// <summary>
	/// The reward button always leads to the overview; if the overview is already showing, it is
	/// rebuilt.
	/// </summary>
	public override void OnButtonTap(Button button)
	{
		if (button == rewardListButton)
		{
			SwitchMode(Mode.OVERVIEW);
		}

		base.OnButtonTap(button);
	}
	
	/// <summary>
	/// Destroys the panel for fromMode and hides its header; NONE matches no case and only runs
	/// onComplete.
	/// </summary>
	private void WalkOutMode(League_Panel.Mode fromMode, System.Action onComplete)
	{
		switch (fromMode)
		{
			case Mode.OVERVIEW:
				Object.DestroyObject(rewardListPanel.gameObject);
				this.listHeaderBuilders[3].SetActive(false);
				break;
			case Mode.FRIENDS:
				Object.DestroyObject(friendListPanel.gameObject);
				this.listHeaderBuilders[2].SetActive(false);
				break;
			case Mode.GROUP_LEAGUE:
				Object.DestroyObject(leagueGroupListPanel.gameObject);
				this.listHeaderBuilders[0].SetActive(false);
				break;
			case Mode.TOP_PLAYERS:
				Object.DestroyObject(topPlayerListPanel.gameObject);
				this.listHeaderBuilders[1].SetActive(false);
				break;
		}

		onComplete();
	}

	/// <summary>
	/// Instantiates the panel for toMode under the list joint, sizes it to listAreaVect, places it
	/// at (innerLeftSize, -listMarginTop) to the right of the ladder list, and then shows the
	/// matching header.
	/// </summary>
	private void WalkInMode(League_Panel.Mode toMode, System.Action onComplete)
	{
		switch (toMode)
		{
			case Mode.OVERVIEW:
				rewardListPanel = Common.InstantiateAt<League_RewardListPanel>(rewardListPanel_Prefab, listJoint_T);
				rewardListPanel.Setup(listAreaVect);
				rewardListPanel.localX = innerLeftSize;
				rewardListPanel.localY = -listMarginTop;
				this.listHeaderBuilders[3].SetActive(true);
				break;
			case Mode.FRIENDS:
				friendListPanel = Common.InstantiateAt<League_FriendListPanel>(friendListPanel_Prefab, listJoint_T);
				friendListPanel.Setup(listAreaVect);
				friendListPanel.localX = innerLeftSize;
				friendListPanel.localY = -listMarginTop;
				this.listHeaderBuilders[2].SetActive(true);
				break;
			case Mode.GROUP_LEAGUE:
				leagueGroupListPanel = Common.InstantiateAt<League_LeagueGroupListPanel>(leagueGroupListPanel_Prefab, listJoint_T);
				leagueGroupListPanel.Setup(listAreaVect);
				leagueGroupListPanel.localX = innerLeftSize;
				leagueGroupListPanel.localY = -listMarginTop;
				this.listHeaderBuilders[0].SetActive(true);
				break;
			case Mode.TOP_PLAYERS:
				topPlayerListPanel = Common.InstantiateAt<League_TopPlayerListPanel>(topPlayerListPanel_Prefab, listJoint_T);
				topPlayerListPanel.Setup(listAreaVect);
				topPlayerListPanel.localX = innerLeftSize;
				topPlayerListPanel.localY = -listMarginTop;
				this.listHeaderBuilders[1].SetActive(true);
				break;
		}

		onComplete();
	}

	/// <summary>
	/// Write-only; it assumes Setup has run, because it touches every header and the reward button,
	/// which exist only after Setup.
	/// </summary>
	public int drawOrder
	{
		set
		{
			this.spritesDrawOrder = value;
			for (int i = 0; i < labels.Length; i++)
			{
				if (labels[i] != null)
				{
					labels[i].drawOrder = value + 30;
				}
			}
			for (int i = 0; i < listHeaderBuilders.Length; i++)
			{
				listHeaderBuilders[i].drawOrder = value + 30;
			}
			rewardListButton.SetDrawOrder(value + 30, DrawLayerIds.DEFAULT).Commit();
		}
	}

	/// <summary>
	/// Forwards the event to the ladder list and to each list panel field that is not null, then to
	/// the base handler.
	/// </summary>
	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (ladderList != null)
		{
			ladderList.OnButtonEvent(button, buttonEventId, touchEvent);
		}
		if (friendListPanel != null)
		{
			friendListPanel.OnButtonEvent(button, buttonEventId, touchEvent);
		}
		if (leagueGroupListPanel != null)
		{
			leagueGroupListPanel.OnButtonEvent(button, buttonEventId, touchEvent);
		}
		if (topPlayerListPanel != null)
		{
			topPlayerListPanel.OnButtonEvent(button, buttonEventId, touchEvent);
		}
		if (rewardListPanel != null)
		{
			rewardListPanel.OnButtonEvent(button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent(button, buttonEventId, touchEvent);
	}

	/// <summary>
	/// Moves every main joint to x = panelPosition.x and a y that runs from panelSize.y at offset 0
	/// to panelPosition.y at offset 1; for a 560-high panel, offset 0.5 gives y = 280, and
	/// Mathf.Lerp clamps offsets outside 0 to 1.
	/// </summary>
	public override void OnWalkInOut(float offset)
	{
		base.OnWalkInOut(offset);

		for (int i = 0; i < mainJoints_T.Length; i++)
		{
			mainJoints_T[i].localPosition = new Vector3(panelPosition.x, Mathf.Lerp(panelSize.y, panelPosition.y, offset), 0f);
		}
	}
}
