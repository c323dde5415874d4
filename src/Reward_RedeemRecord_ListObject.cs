/*
 * Renders one redeem-record row. Reset casts the assigned list data and creates the reward icon
 * and three labels on first use. It fills the labels with the reward name, the code name and the
 * time since the claim, and sets up the icon from the reward. It then applies the draw order and
 * lets the base class finish.
 */
using UnityEngine;

public class Reward_RedeemRecord_ListObject : ListAreaItemObject {
	public Transform[] labelContainers_Ts;

	private Reward_RedeemRecord_ListData thisListData;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	private Label[] labels =  new Label[10];

	public Transform rewardIconJoint_T;
	private RewardIcon rewardIcon;

	/// <summary>
	/// This hides the base drawOrder. rewardIcon must exist before the value is set, which Reset
	/// ensures. The icon goes 20 above the row sprites and the labels 30 above.
	/// </summary>
	public new int drawOrder {
		set { 
			spritesDrawOrder = value;
			rewardIcon.drawOrder = value + 20;
			for(var i=0; i<labels.Length; i++) {
				if(labels[i] != null) {
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}

	public override void Reset() {
		thisListData = (Reward_RedeemRecord_ListData)listData;

		if(rewardIcon == null) {
			rewardIcon = RewardIcon.Create(rewardIconJoint_T);
		}

		if(labels[0] == null) {
			labels[0] = AddLabel(labelContainers_Ts[0]).SetSize(5.8f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(mainColor).SetBold(true);
		}

		if(labels[1] == null) {
			labels[1] = AddLabel(labelContainers_Ts[1]).SetSize(5.2f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor);
		}

		if(labels[2] == null) {
			labels[2] = AddLabel(labelContainers_Ts[2]).SetSize(5.0f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetBold(true);
		}

		labels[0].SetText(thisListData.redeemRecord.reward.generalRewardName).Commit();
		labels[1].SetText(thisListData.redeemRecord.gameRedeemCode.name).Commit();
		labels[2].SetText(thisListData.redeemRecord.claimTime.GetTimeSpanString()).Commit();
		rewardIcon.Setup(thisListData.redeemRecord.reward);

		// The fixed value 510 puts the icon at 530 and the labels at 540.
		drawOrder = 510;

		base.Reset();
	}

}
