/*
 * Renders one achievement row. Reset casts the inherited listData, builds the icons, button and
 * labels on the first call, and looks the achievement up again by id in the user's dictionary. It
 * then fills the title, description and reward, and shows either progress or completion time. The
 * claim button takes one of three looks: claimed, claimable, or not yet claimable. Taps on the
 * claim button go to the row's onClaim callback, and taps on the detail button open a dialog
 * placed at the icon.
 */
using UnityEngine;

public class Achievement_BasicAchv_ListObject : ListAreaItemObject
{
	public Transform titleLabel_T;
	public Transform descriptionLabel_T;
	public Transform progressTitleLabel_T;
	public Transform progressDetailLabel_T;
	public Transform rewardDetailLabel_T;
	public Transform completeTimeTitleLabel_T;
	public Transform completeTimeDetailLabel_T;
	
	Achievement_BasicAchv_ListData achievementListData;
	public tk2dSlicedSprite progressSprite;
	
	Color mainColor = UIConfig.contentTextColor_Brown;
	Color subColor = UIConfig.contentTextColor_Brown;
	Color breakLineColor = UIConfig.titleBreakLineColor;
	
	public Transform achievementIconJoint_T;
	AchievementIcon achievementIcon;
	
	public Transform claimButtonJoint_T;
	
	/// <summary>
	/// Ten slots, but SetupUIs fills only 0 to 6; drawOrder skips the null ones.
	/// </summary>
	Label[] labels = new Label[10];
	public Transform rewardJoint_T;
	public Transform progressJoint_T;
	public Transform claimedJoint_T;
	RewardIcon rewardIcon;
	GrowButton claimButton;
	
	public Button achievementDetailButton;
	
	/// <summary>
	/// Stacks the parts above the base value: sprites at value, reward icon +20, labels +40, claim
	/// button +50, icon +60 plus 10 per row index. With 200 and index 3, the icon gets 290. The
	/// icons, button and achievementListData must already be set, because they are read without
	/// null checks.
	/// </summary>
	public int drawOrder
	{
		set {
			spritesDrawOrder = value;
			
			for (int a=0; a<labels.Length; a++)
			{
				if (labels[a] != null)
				{
					labels[a].drawOrder = value + 40;
				}
			}
			
			rewardIcon.drawOrder = value + 20;
			achievementIcon.drawOrder = value + 60 + achievementListData.index * 10;
			claimButton.SetDrawOrder(value + 50, DrawLayerIds.DEFAULT).Commit();
		}
	}
	
	/// <summary>
	/// Each widget is created only while its field is null, so repeated Reset calls build it once.
	/// </summary>
	void SetupUIs()
	{
		if (rewardIcon == null)
		{
			rewardIcon = RewardIcon.Create(rewardJoint_T);
			rewardIcon.localScale = 0.65f;
		}
		
		if (achievementIcon == null)
		{
			achievementIcon = AchievementIcon.Create(achievementIconJoint_T);
		}
		
		if (claimButton == null)
		{
			claimButton = GrowButton.Create(claimButtonJoint_T)
				.SetSize(240, 70)
				.SetAnchor(AnchorIds.MIDDLE_CENTER);
		}
		
		if (labels[0] == null)
		{
			labels[0] = AddLabel(titleLabel_T)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetColor(mainColor)
				.SetSize(7);
		}
		
		if (labels[1] == null)
		{
			labels[1] = AddLabel(descriptionLabel_T)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetColor(subColor)
				.SetSize(6);
		}
		
		if (labels[2] == null)
		{
			labels[2] = AddLabel(progressTitleLabel_T)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor(new Color(1,1,1,1))
				.SetSize(5.5f);
		}
		
		if (labels[3] == null)
		{
			labels[3] = AddLabel(progressDetailLabel_T)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetColor(mainColor)
				.SetSize(5.5f);
		}
		
		if (labels[4] == null)
		{
			labels[4] = AddLabel(rewardDetailLabel_T)
				.SetTextAnchor(TextAnchor.MiddleRight)
				.SetColor(new Color(1,1,1))
				.SetSize(5.5f);
		}
		
		if (labels[5] == null)
		{
			labels[5] = AddLabel(completeTimeTitleLabel_T)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor(new Color(1,1,1,1))
				.SetSize(5.5f);
		}
		
		if (labels[6] == null)
		{
			labels[6] = AddLabel(completeTimeDetailLabel_T)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetColor(mainColor)
				.SetSize(5.5f);
		}
	}
	
	public override void Reset()
	{
		SetupUIs();
		
		// The row data's id is used to fetch the entry currently stored in the user's dictionary,
		// and that entry drives every field below.
		achievementListData = (Achievement_BasicAchv_ListData)listData;
		Data.UserAchievement userAchievement = Game.runtimeData.user.achievementDict[achievementListData.achievementId];
		
		labels[0].SetText(userAchievement.fullName).Commit();
		labels[1].SetText(userAchievement.detail).Commit();
		
		rewardIcon.Setup(userAchievement.reward);
		achievementIcon.SetupSmall(userAchievement);
		
		labels[4].SetText(userAchievement.reward.generalRewardName).Commit();
		
		// isClaimed is checked before canClaim, so a claimed achievement shows the completed look
		// whatever canClaim says.
		if (userAchievement.isClaimed)
		{
			claimButton.SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown")
				.SetText("@ui.achievement.claim.completed", Common.HexToColor("#eee7df"), 7).Commit();
			claimButton.isEnable = false;
			progressJoint_T.gameObject.SetActive(false);
			rewardJoint_T.gameObject.SetActive(false);
		}
		else if (userAchievement.canClaim)
		{
			claimButton.SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
				.SetText("@ui.achievement.claim.available", new Color(0.3f, 0.2f, 0), 7).Commit();
			claimButton.isEnable = true;
			progressJoint_T.gameObject.SetActive(true);
			rewardJoint_T.gameObject.SetActive(true);
		}
		else
		{
			claimButton.SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown")
				.SetText("@ui.achievement.claim.unavailable", Common.HexToColor("#eee7df"), 7).Commit();
			claimButton.isEnable = false;
			progressJoint_T.gameObject.SetActive(true);
			rewardJoint_T.gameObject.SetActive(true);
		}
		
		// This block sets the progress joint again: claimed rows swap it for the completion-time
		// block, formatted day-month-year hour:minute.
		if (userAchievement.isClaimed)
		{
			progressJoint_T.gameObject.SetActive(false);
			claimedJoint_T.gameObject.SetActive(true);
			labels[5].SetText("@ui.achievement.completeTime.title").Commit();
			labels[6].SetText(string.Format("{0:dd-MM-yyyy HH:mm}", userAchievement.completeTime.dateTime)).Commit();
		}
		else
		{
			progressJoint_T.gameObject.SetActive(true);
			claimedJoint_T.gameObject.SetActive(false);
			labels[2].SetText("@ui.achievement.progress").Commit();
			labels[3].SetText(Common.NumberText(userAchievement.currentProgress) + " / " + Common.NumberText(userAchievement.requirement)).Commit();
			// The bar is hidden at zero progress and otherwise spans 25 to 300 units. Lerp clamps
			// the ratio to 0..1, and a ratio of 0.5 gives 162.5.
			progressSprite.GetComponent<Renderer>().enabled = userAchievement.progressRatio > 0;
			progressSprite.dimensions = new Vector2(Mathf.Lerp(25.0f, 300.0f, userAchievement.progressRatio), progressSprite.dimensions.y);
		}
		
		// Runs last because the setter reads the icons, button and row index configured above.
		drawOrder = 200;
	}
	
	public override void OnButtonTap(Button button)
	{
		// Compared by reference with the button made in SetupUIs; the claim itself is left to the
		// callback.
		if (button == claimButton)
		{
			achievementListData.onClaim(achievementListData.achievementId);
		}
		else if (button == achievementDetailButton)
		{
			// The icon's world position is converted to screen pixels through the activity camera
			// to place the dialog.
			Vector3 buttonScreenPos = Game.GetActivityCamera().GetComponent<Camera>().WorldToScreenPoint(achievementIcon.transform.position);
			DialogController.Show(achievementListData.userAchievement, (Vector2)buttonScreenPos, 0.5f);
		}
	}
}
