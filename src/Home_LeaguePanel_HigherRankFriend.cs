/*
 * Small card for another user, showing the avatar, name, rank name, rank score text and rank icon.
 * Setup creates every widget, fills it from the given user, applies the draw order and fades the
 * card out with walkInOut 0. Each call creates a new set of widgets.
 */
using UnityEngine;
using Data;

public class Home_LeaguePanel_HigherRankFriend : UIComponent {

	private Color rankColor = Common.HexToColor ("#32180e");
	private Color pointColor = Common.HexToColor ("#ffffff");

	public Transform mainJoint_T;
	public Transform avaterJoint_T;
	private UserAvatar avaterIcon;
	public Transform rankIconJoint_T;
	private RankIcon rankIcon;
	public Transform nameLabelJoint_T;
	private Label nameLabel;
	public Transform leagueNameLabelJoint_T;
	private Label leagueNameLabel;
	public Transform leaguePointLabelJoint_T;
	private Label leaguePointLabel;

	public void Setup(BaseUser user) {

		nameLabel = this.AddLabel (nameLabelJoint_T).SetColor (rankColor).SetSize (5.5f).SetTextAnchor (TextAnchor.LowerLeft);
		nameLabel.SetText (user.name).Commit ();

		leaguePointLabel = this.AddLabel (leaguePointLabelJoint_T).SetColor (pointColor).SetSize (5.7f).SetTextAnchor (TextAnchor.MiddleLeft).SetBold(true).SetBorder(true,Common.HexToColor("#000000"));
		leaguePointLabel.SetText (user.rank.rankScoreText).Commit ();
		leagueNameLabel = this.AddLabel (leagueNameLabelJoint_T).SetColor (pointColor).SetSize (5f).SetTextAnchor (TextAnchor.MiddleRight).SetBold(true).SetBorder(true, Common.HexToColor("#000000"));
		leagueNameLabel.SetText (user.rank.fullName).Commit ();

		rankIcon = RankIcon.Create (rankIconJoint_T);
		rankIcon.Setup (user, true);



		avaterIcon = UserAvatar.Create (avaterJoint_T, 1f);
		avaterIcon.SetAvatar (user);


		drawOrder = 5;
		walkInOut = 0f;

	}

	/// <summary>
	/// The icons draw 5 above the card sprites and the labels 20 above.
	/// </summary>
	public int drawOrder {
		set {
			this.spritesDrawOrder = value;
			this.rankIcon.drawOrder = value + 5;
			this.avaterIcon.drawOrder = value + 5;
			this.nameLabel.drawOrder = value + 20;
			this.leagueNameLabel.drawOrder = value + 20;
			this.leaguePointLabel.drawOrder = value + 20;
		}
	}

	/// <summary>
	/// Fades the labels by multiplying each base color by an alpha of value and committing, so the
	/// stored base colors never change. For example, 0.5 halves the alpha of the white point text.
	/// </summary>
	public float walkInOut {
		set {
			this.spritesAlpha = value;
			nameLabel.SetColor (rankColor * new Color (1f, 1f, 1f, value)).Commit ();
			leaguePointLabel.SetColor (pointColor * new Color (1f, 1f, 1f, value)).Commit ();
			leagueNameLabel.SetColor (pointColor* new Color (1f, 1f, 1f, value)).Commit ();
			rankIcon.alpha = value;
			avaterIcon.alpha = value;
		}
	}
}
