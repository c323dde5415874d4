/*
 * Draws one reward-tier row of the league overview from its League_RewardListData. Reset runs for
 * each bound item: it creates the five labels on first use and reuses them after, fills the text
 * and sprites, stretches the background to the row width, and shows or hides the reward panel.
 */
using UnityEngine;

public class League_RewardListObject : ListAreaItemObject
{
	public UnityEngine.Transform mainJoint_T;
	public tk2dSlicedSprite panelBackgroundSprite;
	public Transform rewardPanel_T;

	private League_RewardListData thisListData;

	public tk2dSprite rankIconSprite;
	public tk2dSprite rankIconMarkSprite;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	private Color lightColor = new Color(0.95f, 0.95f, 0.95f, 1f);

	private Label[] labels = new Label[10];

	public Transform rewardIconJoint_T;
	private RewardIcon _rewardIcon;

	/// <summary>
	/// Labels and the reward icon draw 20 above the sprites; reading rewardIcon here creates the
	/// icon even for rows with no reward.
	/// </summary>
	private int drawOrder
	{
		set
		{
			this.spritesDrawOrder = value;
			for (int i = 0; i < labels.Length; i++)
			{
				if (labels[i] != null)
				{
					labels[i].drawOrder = value + 20;
				}
			}
			rewardIcon.drawOrder = value + 20;
		}
	}

	private RewardIcon rewardIcon
	{
		get
		{
			if (_rewardIcon == null)
			{
				_rewardIcon = RewardIcon.Create(rewardIconJoint_T);
			}
			return _rewardIcon;
		}
	}

	public override void Reset()
	{
		// listData must be a League_RewardListData, or the cast throws.
		this.thisListData = (League_RewardListData)this.listData;
		if (labels[0] == null) labels[0] = AddLabel(mainJoint_T).SetPosition(140f, -45f).SetSize(8f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(lightColor).SetBorder(true).SetBold(true);
		if (labels[1] == null) labels[1] = AddLabel(mainJoint_T).SetPosition(140f, -80f).SetSize(6f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(lightColor).SetBorder(true).SetBold(true);
		if (labels[2] == null) labels[2] = AddLabel(mainJoint_T).SetPosition(140f, -105f).SetSize(5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(Common.HexToColor("#8e8e8e"));

		if (labels[3] == null) labels[3] = AddLabel(rewardPanel_T).SetPosition(-170f, 30f).SetSize(4.8f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(lightColor).SetBold(true);
		if (labels[4] == null) labels[4] = AddLabel(rewardPanel_T).SetPosition(-145f, -18f).SetSize(5.3f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetBold(true);

		labels[0].SetText(thisListData.rankName).Commit();
		labels[1].SetText(thisListData.pointRange).Commit();
		labels[2].SetText(thisListData.description).Commit();
		// The title embeds the rank name after passing it through Translate.T.
		labels[3].SetText("@ui.league.overview.reward.title", "@rank", Translate.T(thisListData.rankName)).Commit();

		rankIconSprite.SetSprite(thisListData.rankSpriteName);
		rankIconMarkSprite.SetSprite(thisListData.rankMarkSpriteName);

		panelBackgroundSprite.dimensions = new Vector2(listData.GetWidth(), panelBackgroundSprite.dimensions.y);
		// The reward panel sits 20 units in from the row's right edge, so for a 950-wide row it is
		// at x = 930.
		rewardPanel_T.localPosition = new Vector3(listData.GetWidth() - 20f, -70f, 0f);

		// A null reward hides the whole reward panel and blanks its name label, so a reused row
		// keeps no earlier reward.
		if (thisListData.reward != null)
		{
			rewardPanel_T.gameObject.SetActive(true);
			rewardIcon.Setup(thisListData.reward);
			labels[4].SetText(thisListData.reward.generalRewardName).Commit();
		}
		else
		{
			rewardPanel_T.gameObject.SetActive(false);
			labels[4].SetText(string.Empty).Commit();
		}

		// 1510 is ten above the 1500 sortingOrder that the reward list panel gives its ListArea.
		this.drawOrder = 1510;
	}
}
