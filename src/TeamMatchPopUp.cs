/*
 * Shows a timed team-match invitation popup. Create loads it from the pool fully transparent with
 * draw order 100. Popup records the start time, fills in the owner's name, avatar and button, and
 * walks the popup in. FixedUpdate counts down ten seconds. It dismisses early when the invitation
 * leaves the unignored list, is rejected or ignored, or the current view is no longer home;
 * otherwise it updates the countdown label and progress bar. Dismiss runs once, by default marks
 * the invitation as ignored, walks out and destroys the object.
 */
using UnityEngine;
using System;

public class TeamMatchPopUp : UIComponent {
	const float popupSecond = 10f;

	public Transform mainJoint_T;
	public Transform nameLabelContainer_T;
	/// <summary>
	/// Built on first access. That means the alpha and drawOrder setters called from Create already
	/// construct the label, avatar and button.
	/// </summary>
	Label _nameLabel; public Label nameLabel {
		get {
			if(_nameLabel == null) {
				_nameLabel = Label.Create(nameLabelContainer_T);
				_nameLabel.SetSize(5.2f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(mainColor);
			}
			return _nameLabel;
		}
	}

	public Transform autoIgnoreLabelContainer_T;
	Label _autoIgnoreLabel; public Label autoIgnoreLabel {
		get {
			if(_autoIgnoreLabel == null) {
				_autoIgnoreLabel = Label.Create(autoIgnoreLabelContainer_T);
				_autoIgnoreLabel.SetSize(4.2f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(subColor);
			}
			return _autoIgnoreLabel;
		}
	}

	public Transform avatarContainer_T;
	UserAvatar _avatar; UserAvatar avatar {
		get {
			if(_avatar == null) {
				_avatar = UserAvatar.Create(avatarContainer_T, 0.85f);
			}
			return _avatar;
		}
	}

	GrowButton _lobbyButton; GrowButton lobbyButton {
		get {
			if(_lobbyButton == null) {
				_lobbyButton = GrowButton.Create(mainJoint_T).SetTextSize(5.8f).SetSize(160,55).SetAnchor(AnchorIds.MIDDLE_RIGHT);
				_lobbyButton.localX = 470;
				_lobbyButton.localY = -40;
				_lobbyButton.isPenetrable = false;
				_lobbyButton.order = 1;
			}
			return _lobbyButton;
		}
	}

	public Button thisButton;
	public tk2dSlicedSprite progressSprite;

	Color mainColor = UIConfig.titleTextColor;
	Color subColor = Common.HexToColor("#837058");

	bool canGoToLobby = true;


	ITime popupTime;
	Data.GameInvitation invitation;

	public static TeamMatchPopUp Create(Transform parent) {
		var returnValue = UIComponentPool.Load<TeamMatchPopUp>(PrefabID.TeamMatchPopUp_Prefab, parent);
		returnValue.alpha = 0;
		returnValue.drawOrder = 100;
		return returnValue;
	}

	/// <summary>
	/// Once set, this flag makes further Dismiss calls return early and stops FixedUpdate's checks.
	/// </summary>
	bool isDimissed = false;
	public void Popup(Data.GameInvitation invitation) {
		popupTime = new ITime();
		this.invitation = invitation;
		
		nameLabel.SetText("@ui.invitationPopup.title#@name#" + invitation.owner.name + "#").Commit();
		avatar.SetAvatar(invitation.owner);
		lobbyButton.SetText("@ui.invitationPopup.action.busy");
		
		AudioManager.sfx.Play(SfxIds.UI_PLAYER_JOIN);
		WalkIn(() => {
		});	
	}

	void FixedUpdate() {
		// popupTime stays null until Popup runs, so nothing is checked before the popup is shown.
		if(isDimissed || popupTime == null) return;

		if(popupTime.GetSecondFromNow() > popupSecond) {
			Dismiss();
		} else {
			if(!Game.runtimeData.unignoredInvitations.Exists(x=>x.invitationHash == invitation.invitationHash)) {
				Dismiss();
				return;
			}

			if(Game.runtimeData.rejectedInvitationHashs.Contains(invitation.invitationHash) || Game.runtimeData.ignoredInvitationHashs.Contains(invitation.invitationHash)) {
				Dismiss();
				return;
			}

			if(ViewController.currentViewIndex != ViewIndex.HOME) {
				Dismiss();
				return;
			}


			// After 4 seconds, remaining is 6 and ratio is 0.6, so the bar width is 54 + 0.6 × 686
			// = 465.6. It shrinks toward 54 as time runs out.
			float remainingTime = Mathf.Max(0f, popupSecond - popupTime.GetSecondFromNow());
			float ratio = Mathf.Clamp(remainingTime / popupSecond, 0f, 1f);

			autoIgnoreLabel.SetText(Translate.T("ui.invitationPopup.description", "@num", Common.NumberText(Common.Round(remainingTime,1)))).Commit();
			progressSprite.dimensions = new Vector2(Mathf.Lerp(54f, 740f, ratio), progressSprite.dimensions.y);
			
			lobbyButton.SetText("@ui.invitationPopup.action.busy").SetTextColor(Common.HexToColor("#a19688")).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
			lobbyButton.SetText("@ui.invitationPopup.action.lobby").SetTextColor(Common.HexToColor("#ffffff")).SetBackgroundSprite("GrowButton_Accept", "GrowButton_AcceptHover").Commit();
		}	
	}

	public override void OnButtonTap(Button button) {
		base.OnButtonTap(button);

		// Tapping the popup body dismisses it, which ignores the invitation. The lobby button also
		// dismisses it before switching to the lobby.
		if(button == thisButton) {
			Dismiss();
		} else if(button == lobbyButton && canGoToLobby) {
			Dismiss();
			ViewController.SwitchView(ViewIndex.LOBBY);
		}
	}

	/// <summary>
	/// With ignoreThis true, adds the invitation hash to ignoredInvitationHashs, the same list
	/// FixedUpdate checks. The object is destroyed only after the walk-out finishes.
	/// </summary>
	public void Dismiss(bool ignoreThis = true) {
		if(isDimissed) return;
		isDimissed = true;

		if(ignoreThis) Game.runtimeData.ignoredInvitationHashs.Add(invitation.invitationHash);
		WalkOut(() => {
			UnityEngine.Object.DestroyObject(gameObject);
		});
	}

	public override void OnWalkInOut(float offset) {
		base.OnWalkInOut(offset);
		// Eases x between 0 and -480 by offset with y fixed at -50, and uses offset directly as
		// alpha.
		mainJoint_T.localPosition = new Vector3(Easing.EaseOutCirc(0 - 0f, 0f - 480f, offset), -50f, 0f);
		alpha = offset;
	}

	/// <summary>
	/// Labels draw 10 above the sprites, and the button and avatar draw 20 above, so text and
	/// avatar render over the background.
	/// </summary>
	public int drawOrder {
		set {
			spritesDrawOrder = value;
			nameLabel.drawOrder = value + 10;
			autoIgnoreLabel.drawOrder = value + 10;
			lobbyButton.SetDrawOrder(value + 20).Commit();
			avatar.drawOrder = value + 20;
		}
	}

	public float alpha {
		set {
			spritesAlpha = value;
			nameLabel.SetColor(mainColor * new Color(1,1,1,value)).Commit();
			autoIgnoreLabel.SetColor(subColor * new Color(1,1,1,value)).Commit();

			avatar.alpha = value;
			lobbyButton.alpha = value;
		}
	}
}
