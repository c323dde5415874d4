/*
 * Shows a modal detail view for one achievement. The view is loaded from a prefab and sits over a
 * full-screen touch blocker. SetupAndShow places a large icon at the given start position, fills
 * four labels and starts a coroutine that reveals the view one frame later. The animation runs in
 * two phases: walkInOutP1 dims the blocker and moves and scales the icon toward the first target,
 * then walkInOutP2 fades in the labels, slides the dialog in and moves the icon on to the second
 * target. WalkOut plays the phases in reverse. isBusy starts true and clears only when walk-in
 * ends, so taps during the animation are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Data;

public class AchievementDetailPanel : UIComponent {

    public Transform centerJoint_T;
    public Transform dialogJoint_T;
    public Transform iconTargetRef1_T;
    public Transform iconTargetRef2_T;

    public tk2dSlicedSprite touchBlockSprite;
    public Button touchBlockButton;

    private AchievementIcon achievementIcon;

    public Transform titleLabel_T;
    private Label titleLabel;
    public Transform descriptionLabel_T;
    private Label descriptionLabel;
    public Transform pointLabel_T;
    private Label pointLabel;
    public Transform statusLabel_T;
    private Label statusLabel;

    private Vector3 iconPositionFrom;
    private Vector3 iconPositionTo1;
    private Vector3 iconPositionTo2;

    private Vector3 iconScaleFrom;
    private Vector3 iconScaleTo;

    private bool isBusy = true;

    public static AchievementDetailPanel Create(Transform parent) {
        AchievementDetailPanel panel = PrefabLoader.Load<AchievementDetailPanel>(PrefabID.AchievementDetailPanel_Prefab, parent);
        return panel;
    }

    /// <summary>
    /// Layers the blocker at value, the panel sprites at value+1, the labels at value+20 and the
    /// icon at value+50, so the icon draws over the text. The setter touches the labels and the
    /// icon, so assign it only after SetupAndShow has created them.
    /// </summary>
    new public int drawOrder {
        set {
            touchBlockSprite.SortingOrder = value;
            spritesDrawOrder = value + 1;

            titleLabel.drawOrder = value + 20;
            descriptionLabel.drawOrder = value + 20;
            pointLabel.drawOrder = value + 20;
            statusLabel.drawOrder = value + 20;

            achievementIcon.drawOrder = value + 50;
        }
    }

    public void SetupAndShow(UserAchievement achievement, Vector2 startPosition, float scale = 0.5f) {
        // The joint stays inactive until Show runs a frame later, so the half-built dialog is not
        // drawn.
        centerJoint_T.gameObject.SetActive(false);
        centerJoint_T.transform.localPosition = new Vector3(canvasWidth / 2, canvasHeight / 2);

        // The blocker is made 10 units larger than the canvas in each direction so that its edges
        // are covered.
        touchBlockSprite.dimensions = new Vector2(this.canvasWidth + 10, this.canvasHeight + 10);

        touchBlockButton.boxCollider.size = new Vector3(touchBlockSprite.dimensions.x, touchBlockSprite.dimensions.y, 0);
        touchBlockButton.isPenetrable = false;


        ActivityCamera ititData = Game.GetActivityCamera();

        achievementIcon = AchievementIcon.Create(transform);
        achievementIcon.isShowPointPanel = false;
        achievementIcon.isShowTitlePanel = true;
        achievementIcon.SetupBig(achievement);

        // Half the difference between the calculated and the safe resolution along the axis the
        // camera extends. For example, HORIZONTAL with a calculated x of 1200 and a safe x of 1000
        // gives 100.
        float picElasticSpace = (ititData.extendType == ActivityCamera.ExtendType.HORIZONTAL ? ititData.calculatedResoultion.x - ititData.safeResolution.x : ititData.calculatedResoultion.y - ititData.safeResolution.y) / 2;
        bool isPicElastic = picElasticSpace > 0;

        // startPosition is divided by the camera ratio, and the margin is subtracted only on the
        // extending axis. For example, x 600, ratio 2 and margin 100 give localX 200.
        achievementIcon.localX =
			startPosition.x / ititData.ratio - (isPicElastic && ititData.extendType == ActivityCamera.ExtendType.HORIZONTAL ? picElasticSpace : 0);
		achievementIcon.localY = 
			startPosition.y / ititData.ratio - (isPicElastic && ititData.extendType == ActivityCamera.ExtendType.VERTICAL ? picElasticSpace : 0);

		achievementIcon.transform.localScale = new Vector3(scale, scale, scale);
        achievementIcon.SetActive(false);


        // Captured after localX and localY are set, so phase 1 starts from the given spot. All
        // three are world positions, so the icon is lerped in world space.
        iconPositionFrom = achievementIcon.transform.position;
        iconPositionTo1 = iconTargetRef1_T.position;
		iconPositionTo2 = iconTargetRef2_T.position;


        // The icon grows from the passed scale (0.5 by default) to 1.25 during phase 1.
        iconScaleFrom = achievementIcon.transform.localScale;
        iconScaleTo = new Vector3(1.25f, 1.25f, 1.25f);

        // The labels must exist before drawOrder is assigned below and before any walk setter
        // runs.
        titleLabel = AddLabel(titleLabel_T).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(new Color(1f, 1f, 1f)).SetBold(true).SetBorder(true).SetSize(7.0f);
        descriptionLabel = AddLabel(descriptionLabel_T).SetTextAnchor(TextAnchor.UpperLeft).SetColor(Common.HexToColor("#5f4635")).SetBold(true).SetWordWarp(480).SetSize(6.5f);
        pointLabel = AddLabel(pointLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetSize(10.0f).SetBold(true).SetColor(new Color(0.95f, 0.95f, 0.95f)).SetBorder(true);
        statusLabel = AddLabel(statusLabel_T).SetTextAnchor(TextAnchor.MiddleRight).SetSize(4.8f).SetColor(Common.HexToColor("#5d503d"));

        titleLabel.SetText(achievement.name).Commit();
        descriptionLabel.SetText(achievement.fullDetail).Commit();
        pointLabel.SetText(achievement.points.ToString()).Commit();

		// Picks one of four status keys from two flags: own user or other user, and completed or
		// not. Completed variants pass the completion time as day-month-year hour:minute.
		// Other-user variants also pass the user's name.
		if (achievement.user.isMe) {
            if (achievement.isCompleted) {
                statusLabel.SetText(
                    "@ui.achievement.dialog.status.complete.me",
                    "@datetime", String.Format("{0:dd-MM-yyyy HH:mm}", achievement.completeTime.dateTime))
                .Commit();
            } else {
                statusLabel.SetText(
                    "@ui.achievement.dialog.status.incomplete.me")
                .Commit();
            }
        } else {
            if (achievement.isCompleted) {
                statusLabel.SetText(
                    "@ui.achievement.dialog.status.complete",
                    "@name", achievement.user.name,
                    "@datetime", String.Format("{0:dd-MM-yyyy HH:mm}", achievement.completeTime.dateTime))
                .Commit();
            } else {
                statusLabel.SetText(
                    "@ui.achievement.dialog.status.incomplete",
                    "@name", achievement.user.name)
                .Commit();
            }
        }

        drawOrder = 100;

		OnWalkInOut(0);

        StartCoroutine(Show());
    }

    /// <summary>
    /// Waits one frame, activates the dialog and icon, then walks in over 0.5 s and clears isBusy
    /// when done.
    /// </summary>
    IEnumerator Show() {
        yield return null;
        centerJoint_T.gameObject.SetActive(true);
        achievementIcon.SetActive(true);

        WalkIn(() => { isBusy = false; }, 0.5f);
    }


    /// <summary>
    /// Any tap is ignored while busy. A blocker tap sets busy again so repeated taps cannot restart
    /// the walk-out, and the panel is destroyed after the 0.4 s exit. base.OnButtonTap still runs
    /// for every tap that was not ignored.
    /// </summary>
    public override void OnButtonTap(Button button) {
		if (isBusy)
			return;
        if (button == touchBlockButton) {
            isBusy = true;
            AudioManager.sfx.Play(SfxIds.UI_TAP_LIGHT);
            WalkOut(() => {
                isBusy = false;
                DestroyObject(gameObject);
            }, 0.4f);
        }

        base.OnButtonTap(button);
    }

    /// <summary>
    /// Both phases are reset to 0 first. Each phase gets half the time, so 0.5 s gives 0.25 s each.
    /// Phase 2 starts in the completion callback of phase 1, so the two never overlap.
    /// </summary>
    public override void WalkIn(Action onComplete, float time) {
		walkInOutP1 = 0.0f;
		walkInOutP2 = 0.0f;

		Common.iTweenChange(gameObject, time / 2, (offset) => {
			walkInOutP1 = Easing.EaseOutCubic(0.0f, 1.0f, offset);
        }, () => {
			Common.iTweenChange(gameObject, time / 2, (offset) => {
				walkInOutP2 = Easing.EaseOutCubic(0.0f, 1.0f, offset);
            }, onComplete);
        });
    }

    /// <summary>
    /// Does not reset the phases and assumes both are at 1, where WalkIn left them. Phase 2 eases
    /// down first, then phase 1, and onComplete runs last.
    /// </summary>
    public override void WalkOut(Action onComplete, float time) {
		Common.iTweenChange(gameObject, time / 2, (offset) => {
			walkInOutP2 = Easing.EaseOutCubic(1.0f, 0.0f, offset);
        }, () => {
			Common.iTweenChange(gameObject, time / 2, (offset) => {
				walkInOutP1 = Easing.EaseOutCubic(1.0f, 0.0f, offset);
            }, onComplete);
        });
    }

    /// <summary>
    /// Forces spritesAlpha to 0 on every set, so the panel sprites stay hidden throughout phase 1.
    /// The blocker alpha rises from 0 to 0.8.
    /// </summary>
    float walkInOutP1 {
        set {
            spritesAlpha = 0.0f;
            touchBlockSprite.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.8f, value));
            achievementIcon.alpha = value;

            achievementIcon.transform.position = Vector3.Lerp(iconPositionFrom, iconPositionTo1, value);
            achievementIcon.transform.localScale = Vector3.Lerp(iconScaleFrom, iconScaleTo, value);

        }
    }
    /// <summary>
    /// Both setters write the icon position. Because the phases run in sequence, phase 2 continues
    /// from target 1 toward target 2, while the dialog slides in x from -250 to 0.
    /// </summary>
    float walkInOutP2 {
        set {
            spritesAlpha = value;

            titleLabel.alpha = value;
            descriptionLabel.alpha = value;
            pointLabel.alpha = value;
            statusLabel.alpha = value;

            achievementIcon.transform.position = Vector3.Lerp(iconPositionTo1, iconPositionTo2, value);
            dialogJoint_T.transform.localPosition = new Vector3(Mathf.Lerp(-250, 0, value), 0, 0);
        }
    }
}
