/*
 * Shows one friend-request notice. It is either an incoming request with accept and ignore
 * buttons, or word that a request was accepted with an OK button. SetupAndShow stores the mode and
 * user and starts a coroutine that builds the avatar, label and buttons, then walks the letter in.
 * Each button is kept with its action in a dictionary, and OnButtonTap runs the action whose
 * button guid matches. Every action marks the letter busy and calls WalkOutAndDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class Lobby_InvitationLetter : Button {
	public Transform centerJoint_T;
	public Transform mainJoint_T;

	public tk2dSprite iconSprite;
	public Transform userAvatar_T;
	private UserAvatar userAvatar;

	private Color mainTextColor = new Color(0.95f, 0.95f, 0.95f, 1f);

	private List<Label> labels = new List<Label>();
	private Dictionary<GrowButton, System.Action> buttons = new Dictionary<GrowButton, System.Action>();

	public enum Mode {
		INVITATION,
		ACCEPTED,
	}
	private Mode mode;

	private BaseUser baseUser;

	/// <summary>
	/// Set by any button action, so further taps are ignored during the walk-out.
	/// </summary>
	private bool isBusy = false;

	/// <summary>
	/// Both setters reach userAvatar, which the coroutine creates, so they can only run after that
	/// step.
	/// </summary>
	new public float alpha {
		set {
			spritesAlpha = value;
			userAvatar.alpha = value;
			foreach (var lb in labels) {
				if (lb != null) lb.alpha = value;
			}
			foreach (var btn in buttons.Keys) {
				if (btn != null) btn.alpha = value;
			}
		}
	}
	new public int drawOrder {
		set {
			spritesDrawOrder = value;
			userAvatar.drawOrder = value + 10;
			foreach (var lb in labels) {
				if (lb != null) lb.drawOrder = value + 10;
			}
			foreach (var btn in buttons.Keys) {
				if (btn != null) btn.SetDrawOrder(value + 10).Commit();
			}
		}
	}

	public void SetupAndShow (Mode mode, BaseUser baseUser) {
		this.mode = mode;
		this.baseUser = baseUser;
		StartCoroutine(_SetupAndShow());
	}

	IEnumerator _SetupAndShow () {
		// Parked 1000 units down for the first frame, before anything is built. OnWalkInOut later
		// sets the real position.
		centerJoint_T.localPosition = new Vector3(0f, -1000f, 0f);
		yield return null;

		userAvatar = UserAvatar.Create(userAvatar_T, 1f);
		userAvatar.SetAvatar(baseUser);

		labels.Add(AddLabel(mainJoint_T).SetSize(6f).SetPosition(230f, -45f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainTextColor).SetBold(true).SetBorder(true));
		labels[0].localX = 230f;
		labels[0].localY = -45f;

		if (mode == Mode.INVITATION) {
			iconSprite.SetSprite("UI_Icon_FriendRequest_Send");
			labels[0].SetText("@ui.lobby.friendRequest.invitation.title", new object[] { "@name", baseUser.name }).Commit();
			

			// Accept and ignore run the same action here, a busy flag and a walk-out. Only their
			// sound and look differ.
			var acceptButton = GrowButton.Create(mainJoint_T).SetText("@ui.lobby.friendRequest.invitation.accept", new Color(1f, 1f, 1f), 6.5f).SetBackgroundSprite("GrowButton_Accept", "GrowButton_AcceptHover").SetSize(250f, 60f).SetAnchor(AnchorIds.MIDDLE_RIGHT);
			acceptButton.localX = 675f;
			acceptButton.localY = -110f;
			acceptButton.tapSound = SfxIds.UI_TAP;
			buttons.Add(acceptButton, () => {
				isBusy = true;
				WalkOutAndDestroy(null);
			});

			var ignoreButton = GrowButton.Create(mainJoint_T).SetText("@ui.lobby.friendRequest.invitation.ignore", UIConfig.titleTextColor, 6.5f).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").SetSize(250f, 60f).SetAnchor(AnchorIds.MIDDLE_LEFT);
			ignoreButton.localX = 155f;
			ignoreButton.localY = -110f;
			ignoreButton.tapSound = SfxIds.DIALOG_POPDOWN;
			buttons.Add(ignoreButton, () => {
				isBusy = true;
				WalkOutAndDestroy(null);
			});
		} else {
			iconSprite.SetSprite("UI_Icon_FriendRequest_Accept");
			labels[0].SetText("@ui.lobby.friendRequest.accepted.title", new object[] { "@name", baseUser.name }).Commit();


			var okButton = GrowButton.Create(mainJoint_T).SetText("@button.ok", new Color(0.3f, 0.2f, 0), 7f).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").SetSize(520f, 60f).SetAnchor(AnchorIds.MIDDLE_RIGHT);
			okButton.localX = 675f;
			okButton.localY = -110f;
			okButton.tapSound = SfxIds.UI_TAP;
			buttons.Add(okButton, () => {
				isBusy = true;
				WalkOutAndDestroy(null);
			});
		}


		// The sprites draw at 510, and the avatar, label and buttons at 520. OnWalkInOut(0) then
		// makes everything transparent and 200 units low until the walk-in on the next frame.
		drawOrder = 510;
		OnWalkInOut(0f);

		yield return null;

		AudioManager.sfx.Play(SfxIds.UI_PLAYER_JOIN);
		WalkIn(() => {});
	}

	public override void OnWalkInOut (float offset) {
		base.OnWalkInOut(offset);

		alpha = Easing.EaseOutCubic(0f, 1f, offset);
		centerJoint_T.localPosition = new Vector3(0f, Easing.EaseOutCubic(-200f, 0f, offset), 0f);
	}


	public override void OnButtonTap(Button button) {
		if (isBusy) return;

		foreach (var bt in buttons) {
			// Buttons are matched by guid rather than by reference. The base handler still runs
			// afterwards.
			if (bt.Key.guid == button.guid) {
				bt.Value.Invoke();
			}
		}

		base.OnButtonTap(button);
	}
}
