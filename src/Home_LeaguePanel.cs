/*
 * Home-screen card for a user's league standing: the season number, the rank name, a one-line hint
 * picked by rank mode, and a rank icon. Setup creates its three labels only when their slots are
 * empty and reuses them on later calls. It then fills them, applies the draw order and hides the
 * card with walkInOut 0. walkInOut turns the card around its y axis while fading it through alpha.
 */
using UnityEngine;
using Data;

public class Home_LeaguePanel : UIComponent {

	private Color mainColor = UIConfig.contentTextColor_Brown;
	private Color subColor = Common.HexToColor ("#837058");
	private Color lightColor = new Color (0.95f,0.95f,0.95f);

	public Transform mainJoint_T;
	public tk2dSlicedSprite mainBackgroundSprite;
	public Transform rankIconJoint_T;
	private RankIcon rankIcon;
	public Transform containerJoint_T;
	public Button detailButton;

	private System.Action onDetailClicked;

	/// <summary>
	/// Ten slots, of which only indices 0 to 2 are ever filled. drawOrder and alpha skip the null
	/// slots.
	/// </summary>
	Label[] labels = new Label[10];


	public void Setup(BaseUser user, System.Action onDetailClicked) {
		this.onDetailClicked = onDetailClicked;

		if (labels [0] == null) {
			labels [0] = this.AddLabel (containerJoint_T).SetPosition (160f, -40f).SetColor (lightColor).SetSize (5.5f).SetTextAnchor (TextAnchor.MiddleLeft).SetBold (true).SetBorder(true);
		}
		if (labels [1] == null) {
			labels [1] = this.AddLabel (containerJoint_T).SetPosition (160f, -80f).SetColor (mainColor).SetSize (7f).SetTextAnchor (TextAnchor.MiddleLeft).SetBold (true);
		}
		if (labels [2] == null) {
			labels [2] = this.AddLabel (containerJoint_T).SetPosition (150f, -115f).SetColor (subColor).SetSize (5f).SetTextAnchor (TextAnchor.MiddleLeft).SetBold (true);
		}

		labels [0].SetText ("@ui.league.season", "@num", Game.runtimeData.leagueData.currentSeason).Commit ();
		// The rank name comes from the user argument, while the hint below reads
		// Game.runtimeData.user.
		labels [1].SetText (user.rank.fullName).Commit ();
		// NORMAL_RANK names the next rank, found through its index, and the points it needs.
		// BO3_RANK shows only the points, and CURRENT_BO3 shows wins and losses. A mode not listed
		// leaves the earlier text in place.
		switch (Game.runtimeData.user.rank.currentRankMode) {
		case RankMode.UNRANK:
			labels [2].SetText ("@ui.league.description.unrank.short").Commit ();
			break;
		case RankMode.NORMAL_RANK:
			labels [2].SetText ("@ui.league.description.rank1.short",
				"@point",Game.runtimeData.user.rank.nextRankRequiredPoint,
				"@nextRankName", Rank.GetRankFullName(Rank.GetRankFullTypeByIndex(Game.runtimeData.user.rank.nextRankIndex))).Commit ();
			break;
		case RankMode.BO3_RANK:
			labels [2].SetText ("@ui.league.description.rank2.short",
				"@point",Game.runtimeData.user.rank.nextRankRequiredPoint).Commit ();
			break;
		case RankMode.CURRENT_BO3:
			labels [2].SetText ("@ui.league.description.bo3Rank.short",
				"@win",Game.runtimeData.user.rank.bo3Wins,"@lose",Game.runtimeData.user.rank.bo3Loses).Commit ();
			break;
		case RankMode.PEAK_RANK:
			labels [2].SetText ("@ui.league.description.peakRank.short").Commit ();
			break;
		}

		// The rank icon is created before drawOrder is set, because the setter writes to it.
		rankIcon = RankIcon.Create (rankIconJoint_T);
		rankIcon.isShowPointPanel = true;
		rankIcon.Setup (user, false);

		drawOrder = 5;
		walkInOut = 0f;
	}

	public override void OnButtonTap (Button button)
	{
		if (button == detailButton) {
			onDetailClicked ();
		}

	}

	public int drawOrder {
		set {
			this.spritesDrawOrder = value;
			// The icon draws at base+5 and the labels at base+20, above the card sprites.
			this.rankIcon.drawOrder = value + 5;
			for (int i = 0; i < labels.Length; i++) {
				if (labels [i] != null) {					
					labels [i].drawOrder = value + 20;
				}				
			}

		}
	}

	public float alpha {
		set {
			this.spritesAlpha = value;
			for (int i = 0; i < labels.Length; i++) {
				if (labels [i] != null) {					
					labels [i].alpha = value;
				}				
			}
			rankIcon.alpha = value;
		}
	}

	public float walkInOut {
		set {			
			// Value 0 turns the card 95 degrees about y and value 1 leaves it at 15. For example,
			// 0.5 gives 55.
			mainJoint_T.localEulerAngles = new Vector3 (0f,  Mathf.Lerp (95, 15, value), 0f);
			this.alpha = value;
		}
	}

}
