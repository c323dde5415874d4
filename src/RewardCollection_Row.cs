/*
 * Shows one reward as a bold name label and a reward icon, both created lazily on first use so
 * drawOrder and Setup can be called in either order.
 */
using UnityEngine;

public class RewardCollection_Row : UIComponent {

	public Transform labelJoint_T;
	private Label _label;
	private Label label
	{
		get
		{
			if ( _label == null ) {
				_label = AddLabel(labelJoint_T)
					.SetSize(5f)
					.SetTextAnchor(TextAnchor.MiddleCenter)
					.SetColor(mainColor)
					.SetBold(true);
			}
			return _label;
		}
	}

	public Transform rewardIconJoint_T;
	private RewardIcon _rewardIcon;
	private RewardIcon rewardIcon
	{
		get
		{
			if ( _rewardIcon == null ) {
				_rewardIcon = RewardIcon.Create(rewardIconJoint_T);
			}
			return _rewardIcon;
		}
	}

	private Color mainColor = UIConfig.titleTextColor;

	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			// Label and icon draw 5 above the row's sprites, so a value of 20 puts them at 25.
			label.drawOrder = value + 5;
			rewardIcon.drawOrder = value + 5;
		}
	}

	public void Setup( Data.Reward reward )
	{
		label.SetText(reward.generalRewardName).Commit();
		rewardIcon.Setup(reward);
	}

}
