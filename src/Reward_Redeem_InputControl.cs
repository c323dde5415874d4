/*
 * Handles typing and submitting a redeem code. Tapping the input area opens the input manager,
 * which replaces the current code and label on each change and submits on its confirm callback.
 * The OK button also submits. A submit rejects an empty code with a blocked sound and shows a
 * dialog for a code that fails its validity check. Otherwise it asks for confirmation before
 * sending the claim request. On success it calls the action given to Setup, clears the code and
 * shows the reward; on failure it shows an error dialog.
 */
using System;
using UnityEngine;

public class Reward_Redeem_InputControl : UIComponent {
	public Button inputArea_Button;

	public Transform confirmButtonContainer_T;
	private GrowButton confirmButton;

	public Transform inputLabelContainer_T;
	private Label inputLabel;

	/// <summary>
	/// The code starts empty, so the label begins blank and an immediate submit is blocked.
	/// </summary>
	public GameRedeemCode currentRedeemCode = new GameRedeemCode(string.Empty);

	public Action onRedeemCompleted;

	/// <summary>
	/// This must run before any tap, since OnButtonTap compares against confirmButton and
	/// TriggerInput reads inputLabel.
	/// </summary>
	public void Setup(Action onRedeemCompleted) {
		this.onRedeemCompleted = onRedeemCompleted;

		confirmButton = GrowButton.Create(confirmButtonContainer_T)
			.SetText("@button.ok", new Color(0.3f, 0.2f, 0), 7.5f)
			.SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
			.SetSize(190, 60).SetAnchor(AnchorIds.MIDDLE_RIGHT)
			.SetDrawOrder(50, DrawLayerIds.DEFAULT);

		confirmButton.Commit();

		inputLabel = Label.Create(inputLabelContainer_T).SetTextAnchor(TextAnchor.MiddleLeft).SetSize(6.0f).SetColor(new Color(0.3f, 0.3f, 0.3f));
		inputLabel.drawOrder = 50;
		inputLabel.SetText(currentRedeemCode.name).Commit();
	}

	public override void OnButtonTap(Button button) {
		if(button == inputArea_Button) {
			TriggerInput();
		} else if(button == confirmButton) {
			OnComplete();
		}
	}

	private void TriggerInput() {
		InputManager.Setup(inputLabel.text, (string name) => {
			currentRedeemCode = new GameRedeemCode(name);
			inputLabel.SetText(currentRedeemCode.name);
			inputLabel.Commit();
		}, (string name) => {
			OnComplete();
		}, () => {
		}
		);
	}

	private void OnComplete() {
		// The empty check reads code rather than name and runs before the validity check, so an
		// empty entry never reaches a dialog.
		if(string.IsNullOrEmpty(currentRedeemCode.code)) {
			AudioManager.sfx.Play(SfxIds.UI_TAP_BLOCK);
			return;
		}

		if(!currentRedeemCode.isValid) {
			var ds = new DialogSetting();
			ds.SetTitle("@ui.reward.redeem.confirmation.title");
			ds.SetSubTitle($"@ui.reward.redeem.invalid.description");
			ds.SetDialogIcon("UI_Icon_RewardRedeem", 1.0f);
			ds.AddButton("@button.ok", null, true);
			DialogController.Show(ds);
			return;
		}

		var ds2 = new DialogSetting();
		ds2.SetTitle("@ui.reward.redeem.confirmation.title");
		ds2.SetSubTitle($"@ui.reward.redeem.confirmation.description");
		ds2.SetDialogIcon("UI_Icon_RewardRedeem", 1.0f);
		ds2.SetCancelButton(null);
		ds2.AddButton("@button.ok", () => {
			// The claim is sent only from the confirmation dialog's OK button, with the code
			// current at that moment.
			new API.Reward.RedeemClaim(currentRedeemCode, this.OnRedeemComplete, this.OnRedeemFail).Request(true);
		}, true);
		DialogController.Show(ds2);
	 }

	private void OnRedeemComplete(Data.Reward reward) {
		// The owner's refresh runs first, so the record list updates before the result dialog
		// appears.
		this.onRedeemCompleted();
		currentRedeemCode = new GameRedeemCode(string.Empty);
		inputLabel.SetText(string.Empty);
	
		var ds = new DialogSetting();
		ds.SetTitle("@ui.reward.redeem.confirmation.title");
		ds.SetSubTitle($"@ui.reward.redeem.complete.description", "@reward", reward.generalRewardName);
		ds.SetDialogIcon("UI_Icon_RewardRedeem", 1.0f);
		ds.SetObject(reward.GetDialogObject(), 1.0f);
		ds.AddButton("@button.ok", null, true);
		DialogController.Show(ds);

	}

	private void OnRedeemFail() {
		var ds = new DialogSetting();
		ds.SetTitle("@ui.reward.redeem.confirmation.title");
		ds.SetSubTitle($"@ui.reward.redeem.fail.description");
		ds.SetDialogIcon("UI_Icon_RewardRedeem", 1.0f);
		ds.AddButton("@button.ok", null, true);
		DialogController.Show(ds);

	}
}
