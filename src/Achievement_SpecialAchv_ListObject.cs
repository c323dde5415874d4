/*
 * Draws one row of the special achievement list and handles its two buttons. Reset runs with the
 * row's listData and first creates any missing child UI. It then looks the achievement up by id,
 * fills in title, description, icon and reward, picks one of three claim-button states, and shows
 * either the progress bar or the completion time. The drawOrder setter stacks labels, icons and
 * button above the row sprites. It dereferences the icons and button, so it only works after
 * SetupUIs. The claim button calls the row's onClaim callback, and the detail button opens the
 * achievement dialog at the icon.
 */
using UnityEngine;

public class Achievement_SpecialAchv_ListObject : ListAreaItemObject
{
	public Transform titleLabel_T;
	public Transform descriptionLabel_T;
	public Transform progressTitleLabel_T;
	public Transform progressDetailLabel_T;
	public Transform rewardDetailLabel_T;
	public Transform completeTimeTitleLabel_T;
	public Transform completeTimeDetailLabel_T;
	/// <summary>
	/// Cast of listData, stored by Reset and read by drawOrder and OnButtonTap.
	/// </summary>
	Achievement_SpecialAchv_ListData achievementListData;
	public tk2dSlicedSprite progressSprite;
	public Transform achievementIconJoint_T;
	AchievementIcon achievementIcon;
	public Transform claimButtonJoint_T;
	public Transform rewardJoint_T;
	public Transform progressJoint_T;
	public Transform claimedJoint_T;
	RewardIcon rewardIcon;
	GrowButton claimButton;
	public Button achievementDetailButton;
	
	Color mainColor = UIConfig.contentTextColor_Brown;
	Color subColor = Common.HexToColor("#837058");
	Color breakLineColor = UIConfig.titleBreakLineColor;
	Label[] labels = new Label[10];
    
    /// <summary>
    /// With Reset's value of 200, labels draw at 240, the reward icon at 220 and the claim button
    /// at 250. The achievement icon draws at 260 + index*10, e.g. 280 for the row with index 2.
    /// </summary>
    public int drawOrder {
		set {
			spritesDrawOrder = value;
			for(int i=0; i<labels.Length; i++) {
				if(labels[i] != null) labels[i].drawOrder = value + 40;
			}
			rewardIcon.drawOrder = value + 20;
			achievementIcon.drawOrder = value + 60 + achievementListData.index*10;
			claimButton.SetDrawOrder(value + 50, DrawLayerIds.DEFAULT).Commit();
		}
	}

    /// <summary>
    /// Each element is created only while its field is empty, so calling Reset again on the same
    /// object reuses it and adds no duplicates.
    /// </summary>
    private void SetupUIs()
    {
		if(rewardIcon == null){
			rewardIcon = RewardIcon.Create(rewardJoint_T);
			rewardIcon.localScale = 0.65f;
		}
		if(achievementIcon == null){
			achievementIcon = AchievementIcon.Create (achievementIconJoint_T);
		}
		if(claimButton == null){
			claimButton = GrowButton.Create(claimButtonJoint_T).SetSize(240,70).SetAnchor(AnchorIds.MIDDLE_CENTER);
		}
		if(labels[0] == null) {
			labels[0] = AddLabel(titleLabel_T).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor).SetSize(7f);
		}
		if(labels[1] == null) {
			labels[1] = AddLabel(descriptionLabel_T).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor).SetSize(6f);
		}
		if(labels[2] == null) {
			labels[2] = AddLabel(progressTitleLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(new Color(1,1,1,1)).SetSize(5.5f);
		}
		if(labels[3] == null) {
			labels[3] = AddLabel(progressDetailLabel_T).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor).SetSize(5.5f);
		}
		if(labels[4] == null) {
			labels[4] = AddLabel(rewardDetailLabel_T).SetTextAnchor(TextAnchor.MiddleRight).SetColor(new Color(1,1,1)).SetSize(5.5f);
		}
		if(labels[5] == null) {
			labels[5] = AddLabel(completeTimeTitleLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(new Color(1,1,1,1)).SetSize(5.5f);
		}
		if(labels[6] == null) {
			labels[6] = AddLabel(completeTimeDetailLabel_T).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor).SetSize(5.5f);
		}
    }
	
	public override void Reset()
	{
		SetupUIs();
		achievementListData = (Achievement_SpecialAchv_ListData) listData;
		// The achievement is read from the user's dictionary by id, not from the stored reference,
		// so the row shows its current state.
		var userAchievement = Game.runtimeData.user.achievementDict[achievementListData.achievementId];
		labels[0].SetText(userAchievement.fullName).Commit();
		labels[1].SetText(userAchievement.detail).Commit();
		rewardIcon.Setup(userAchievement.reward);
		achievementIcon.SetupSmall(userAchievement);
		labels[4].SetText(userAchievement.reward.generalRewardName).Commit();
        
		// Claimed: disabled brown button, with progress and reward hidden. Claimable: enabled
		// yellow button. Otherwise: disabled brown button. In the last two cases the reward stays
		// hidden when its type is NONE.
		if(userAchievement.isClaimed) {
			claimButton.SetBackgroundSprite("GrowButton_Brown","GrowButton_Brown").SetText("@ui.achievement.claim.completed", Common.HexToColor("#eee7df"), 7f).Commit();
			claimButton.isEnable = false;
			progressJoint_T.gameObject.SetActive(false);
			rewardJoint_T.gameObject.SetActive(false);
		} else {
			if(userAchievement.canClaim){
                claimButton.SetBackgroundSprite("GrowButton_Yellow","GrowButton_YellowHover").SetText("@ui.achievement.claim.available", new Color(0.3f,0.2f,0f), 7f).Commit();
                claimButton.isEnable = true;
                progressJoint_T.gameObject.SetActive(true);
				rewardJoint_T.gameObject.SetActive(userAchievement.reward.rewardType != RewardType.NONE);
			} else {
				claimButton.SetBackgroundSprite("GrowButton_Brown","GrowButton_Brown").SetText("@ui.achievement.claim.unavailable", Common.HexToColor("#eee7df"), 7f).Commit();
				claimButton.isEnable = false;
				progressJoint_T.gameObject.SetActive(true);
				rewardJoint_T.gameObject.SetActive(userAchievement.reward.rewardType != RewardType.NONE);
			}
		}

		// This second branch sets progress visibility again and switches between the progress area
		// and the completion-time area.
		if(userAchievement.isClaimed) {
			progressJoint_T.gameObject.SetActive(false);
			claimedJoint_T.gameObject.SetActive(true);
			labels[5].SetText("@ui.achievement.completeTime.title").Commit();	
			// Completion time is shown as day-month-year followed by 24-hour hours and minutes.
			labels[6].SetText(string.Format("{0:dd-MM-yyyy HH:mm}", userAchievement.completeTime.dateTime)).Commit();
		} else {
            progressJoint_T.gameObject.SetActive(true);
            claimedJoint_T.gameObject.SetActive(false);
            
            labels[2].SetText("@ui.achievement.progress").Commit();
            labels[3].SetText(Common.NumberText(userAchievement.currentProgress) + " / " + Common.NumberText(userAchievement.requirement)).Commit();
            
            // The bar is hidden at zero progress. Mathf.Lerp clamps the ratio to 0..1, so the
            // width runs from 25 to 300, e.g. a ratio of 0.5 gives 162.5.
            progressSprite.GetComponent<Renderer>().enabled = userAchievement.progressRatio > 0;
            progressSprite.dimensions = new Vector2(Mathf.Lerp(25, 300, userAchievement.progressRatio), progressSprite.dimensions.y);
        }
		drawOrder = 200;
	}
	
	
	/// <summary>
	/// Only the achievement id goes to onClaim; the row is not redrawn here.
	/// </summary>
	public override void OnButtonTap (Button button)
	{
		if(button == claimButton) {
			achievementListData.onClaim(achievementListData.achievementId);
		} else if(button == achievementDetailButton) {
			// The icon's world position is converted to a screen point so the dialog opens at the
			// icon.
			Vector3 p = Game.GetActivityCamera().GetComponent<Camera>().WorldToScreenPoint(achievementIcon.transform.position);
			DialogController.Show(achievementListData.userAchievement, new Vector2(p.x,p.y), 0.5f);
		}
	
	}
}
