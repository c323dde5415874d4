/*
 * Draws the bottom bar of the team match screen. It holds a home button, a status button that only
 * the host can use to start searching, and an invite-more button created only for the host. Setup
 * stores the three callbacks, lays the bar out across the canvas width and starts it hidden.
 * Refresh reads the matching handler's mode to set the status button's text and enabled state.
 * walkInOut slides the bar up from below and fades it.
 */
using UnityEngine;
using System;

public class TeamMatch_NavigationPanel : UIComponent {
	public Transform mainJoint_T;
	public tk2dSlicedSprite backgroundSprite;
	public Button homeButton;
	GrowButton statusButton;

	System.Action onStartSearch;
	System.Action onBackToLobby;
	System.Action onInviteMore;

	bool isHost;
	NavigationButton inviteMoreButton;

	Color textColor = new Color(0.2f, 0.15f, 0.11f, 0.9f);
	Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, 0.1f);
	Color statusColor = Common.HexToColor("#a19688");

	float height = 140;

	public void Setup(bool isHost, System.Action onBackToLobby, System.Action onStartSearch, System.Action onInviteMore) {
		this.onBackToLobby = onBackToLobby;
		this.isHost = isHost;
		this.onStartSearch = onStartSearch;
		this.onInviteMore = onInviteMore;

		// inviteMoreButton stays null for guests. OnButtonTap and walkInOut check for that null.
		if(isHost) {
			inviteMoreButton = NavigationButton.Create(mainJoint_T);
			inviteMoreButton.Setup("@ui.teamMatch.host.inviteMore", "UI_Icon_InviteMore", 0);
			inviteMoreButton.localX = canvasWidth - 150;
		}

		backgroundSprite.dimensions = new Vector2(canvasWidth, height);
		backgroundSprite.color = backgroundColor;
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

		homeButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		// Centers the home button in the square at the left end of the bar: 70, 70 for a height of
		// 140.
		homeButton.localX = height / 2;
		homeButton.localY = height / 2;

		statusButton = GrowButton.Create(mainJoint_T).SetSize(550, 100).SetAnchor(AnchorIds.MIDDLE_CENTER).SetDrawOrder(20);
		statusButton.SetText("@ui.matchMaking.waiting", statusColor, 8f).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
		statusButton.localX = canvasWidth / 2;
		statusButton.localY = height / 2;

		walkInOut = 0f;
	}

	public override void OnButtonTap(Button button) {
		if(button == homeButton) {
			onBackToLobby();
		} else if(button == statusButton) {
			// A guest's tap on the status button does nothing.
			if(isHost) {
				onStartSearch();
			}
		} else if(inviteMoreButton != null && button == inviteMoreButton) {
			onInviteMore();
		}

		base.OnButtonTap(button);
	}

	public override void OnWalkInOut(float offset) {
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	public float walkInOut {
		set {
			// A value of 0 puts the bar a full height (-140) below its resting place, and 1 puts
			// it at 0.
			mainJoint_T.transform.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);
			spritesAlpha = value;
			statusButton.alpha = value;

			if(inviteMoreButton != null)
				inviteMoreButton.walkInOut = value;
		}
	}

	/// <summary>
	/// In WAIT_START, a guest sees a disabled waiting label. The host's button is disabled until at
	/// least one roommate is present. While searching, it shows whole elapsed seconds, for example
	/// 12.7 shows as 12. Other modes leave the button unchanged.
	/// </summary>
	public void Refresh(TeamMatchingHandler matchingHandler) {
		if(matchingHandler == null)
			return;

		if(matchingHandler.mode == TeamMatchingHandler.Mode.WAIT_START) {
			if(!isHost) {
				statusButton.SetText("@ui.teamMatch.waiting", statusColor, 8f).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
				statusButton.isEnable = false;
			} else {
				if(MultiplayController.roommates.Length == 0) {
					statusButton.SetText("@ui.teamMatch.action.insufficientMember", statusColor, 8f).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
					statusButton.isEnable = false;
				} else {
					statusButton.SetText("@ui.teamMatch.action.startMatch", new Color(0.3f, 0.2f, 0.0f), 8f).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").Commit();
					statusButton.isEnable = true;
				}
			}
		} else if(matchingHandler.mode == TeamMatchingHandler.Mode.WAIT_MATCH_RESPONSE) {
			statusButton.SetText("@ui.matchMaking.searching#@seconds#" + Mathf.FloorToInt(matchingHandler.startSearchTime.GetSecondFromNow())+ "#", statusColor, 8f).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
			statusButton.isEnable = false;
		}
	}
}
