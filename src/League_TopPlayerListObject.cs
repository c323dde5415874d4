/*
 * Draws one top-player row: placing, name, rank name and points, plus an avatar, game-level icon,
 * rank icon and a detail button that opens a dialog for that user. Reset runs for each bound item
 * and creates labels and icons on first use. Right-side elements are placed from the row width,
 * and the background changes for the current user's row.
 */
using UnityEngine;

public class League_TopPlayerListObject : ListAreaItemObject
{
	public UnityEngine.Transform mainJoint_T;

	private UserAvatar _userAvatar;
	private RankIcon _rankIcon;
	private GameLevelIcon _gameLevelIcon;
	public Button moreDetailButton;

	public tk2dSlicedSprite panelBackgroundSprite;

	private League_TopPlayerListData thisListData;

	private Color mainColor = UIConfig.contentTextColor_Brown;
	private Color subColor = Common.HexToColor("#837058");
	private Color lightColor = new Color(0.95f, 0.95f, 0.95f, 1f);

	private Label[] labels = new Label[10];

	/// <summary>
	/// Each icon is created on first access under mainJoint_T, centred at y = -50 with its own
	/// scale.
	/// </summary>
	private UserAvatar userAvatar
	{
		get
		{
			if (_userAvatar == null) 
			{
				_userAvatar = UserAvatar.Create(mainJoint_T, 1f);
				_userAvatar.localY = -50f;
				_userAvatar.localScale = 0.7f;
			}
			return _userAvatar;
		}
	}

	private RankIcon rankIcon
	{
		get
		{
			if (_rankIcon == null)
			{
				_rankIcon = RankIcon.Create(mainJoint_T);
				_rankIcon.localY = -50f;
				_rankIcon.localScale = 0.6f;
			}
			return _rankIcon;
		}
	}

	private GameLevelIcon gameLevelIcon
	{
		get
		{
			if (_gameLevelIcon == null)
			{
				_gameLevelIcon = GameLevelIcon.Create(mainJoint_T);
				_gameLevelIcon.localY = -50f;
				_gameLevelIcon.localScale = 0.8f;
			}
			return _gameLevelIcon;
		}
	}

	/// <summary>
	/// Icons draw 10 and labels 20 above the row sprites; touching the icon properties here creates
	/// any icon not yet made.
	/// </summary>
	private int drawOrder
	{
		set
		{
			this.spritesDrawOrder = value;
			rankIcon.drawOrder = value + 10;
			userAvatar.drawOrder = value + 10;
			gameLevelIcon.drawOrder = value + 10;
			for (int i = 0; i < labels.Length; i++)
			{
				if (labels[i] != null)
				{
					labels[i].drawOrder = value + 20;
				}
			}
		}
	}

	public override void Reset()
	{
		this.thisListData = (League_TopPlayerListData)this.listData;

		if (labels[0] == null) labels[0] = AddLabel(mainJoint_T).SetPosition(50f, -50f).SetSize(6.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetBold(true);
		if (labels[1] == null) labels[1] = AddLabel(mainJoint_T).SetPosition(240f, -50f).SetSize(6f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor).SetBold(true);
		// These two positions come from the width seen on the first Reset, and later Resets keep
		// them; with width 950 they sit at x = 730.
		if (labels[2] == null) labels[2] = AddLabel(mainJoint_T).SetPosition(listData.GetWidth() - 220f, -35f).SetSize(6f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor).SetBold(true);
		if (labels[3] == null) labels[3] = AddLabel(mainJoint_T).SetPosition(listData.GetWidth() - 220f, -65f).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor);

		// index is zero-based, so the first entry shows "1.".
		labels[0].SetText(thisListData.index + 1 + ".").Commit();
		labels[1].SetText(thisListData.leagueUser.name).Commit();
		labels[2].SetText(thisListData.leagueUser.rank.fullName).Commit();
		labels[3].SetText("@ui.league.points", "@point", thisListData.leagueUser.rank.rankScoreText).Commit();

		userAvatar.SetAvatar(thisListData.leagueUser);
		rankIcon.Setup(thisListData.leagueUser.rank, true);
		gameLevelIcon.Setup(thisListData.leagueUser.gameLevel);
		userAvatar.localX = 120f;
		gameLevelIcon.localX = 200f;

		// With width 950, the detail button is at x = 900 and the rank icon at x = 680.
		moreDetailButton.localX = listData.GetWidth() - 50f;
		rankIcon.localX = listData.GetWidth() - 270f;

		panelBackgroundSprite.dimensions = new Vector2(listData.GetWidth(), panelBackgroundSprite.dimensions.y);
		// The collider is resized to match the stretched background.
		Common.SetColliderCenter(boxCollider, panelBackgroundSprite.dimensions);

		if (thisListData.leagueUser.isMe)
		{
			panelBackgroundSprite.SetSprite("ListObjectPanel_2");
		}
		else
		{
			panelBackgroundSprite.SetSprite("ListObjectPanel_1");
		}

		this.drawOrder = 1510;
	}

	public override void OnButtonTap(Button button)
	{
		if (button == moreDetailButton)
		{
			DialogController.Show(thisListData.leagueUser);
		}

		base.OnButtonTap(button);
	}
}
