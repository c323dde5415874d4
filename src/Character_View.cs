/*
 * Character screen that builds three panels at corner joints, shows the picked character on the
 * platform control and handles unlocking and powering up. Unlock and power-up both run the same
 * chain: a currency check, then an API request whose success refreshes the panels and shows a
 * completion dialog. SelectedCharacter is rate-limited by isBusy. OnBack waits for the panels to
 * walk out, saves the chosen character only if it is unlocked, and then switches to the home view.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Character_View : DragView {

	public GameObject navigationPanel_Prefab;
	public GameObject infoPanel_Prefab;
	Character_InfoPanel infoPanel;
	Character_NavigationPanel navigationPanel;
	MyAsset myAssetPanel;

	public Transform leftTopJoint_T;
	public Transform rightTopJoint_T;
	public Transform leftBottomJoint_T;
	public Transform rightBottomJoint_T;

	CharacterId currentCharacterId;

	/// <summary>
	/// SelectedCharacter sets this and clears it 0.2 s later, so any selection arriving in that
	/// window is dropped.
	/// </summary>
	bool isBusy;

	protected override ViewIndex _GetViewIndex () {
		return ViewIndex.CHARACTER;
	}

	public override void OnPreLoading(System.Action onComplete) {
		StartCoroutine(_OnPreLoading(onComplete));
	}

	public IEnumerator _OnPreLoading(System.Action onComplete) {

		//setup navigation panel
		navigationPanel = Common.InstantiateAt<Character_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
		navigationPanel.Setup(OnBack, SelectedCharacter);

		//setup infomation panel
		infoPanel = Common.InstantiateAt<Character_InfoPanel>(infoPanel_Prefab, leftTopJoint_T);
		infoPanel.Setup(OnTrialOutlook, OnPowerUp, OnUnlock);

		//setup my asset
		myAssetPanel = MyAsset.Create(rightBottomJoint_T);
		myAssetPanel.Refresh();

		// Waits one frame after creating the panels before reporting completion.
		yield return null;
		onComplete.Invoke();
	}

	/// <summary>
	/// Only previews the outlook on the platform; nothing is stored here.
	/// </summary>
	public void OnTrialOutlook(Data.OutlookSet outlookSet) {
		characterPlatformControl.Setup(outlookSet);
	}

	void OnUnlock(CharacterId unlockCharacterId) {
		if (Game.runtimeData.user.characters[unlockCharacterId].isUnlocked) {
			return;
		}

		//change character game object
		characterPlatformControl.Setup(Game.runtimeData.user.characters[unlockCharacterId].outlookSet);

		// The confirm dialog is built only inside CoinRequire's first callback; the second
		// callback does nothing.
		Game.runtimeData.user.CoinRequire(Game.runtimeData.user.characters[unlockCharacterId].price, () => {
			//Show unlock confirm dialog
			DialogSetting ds = new DialogSetting();
			ds.SetTitle("@dialog.character.unlock.title");
			// The subtitle is a translation key followed by placeholder and value pairs, with each
			// part ended by #.
			ds.SetSubTitle("@dialog.character.unlock.description.coin#@characterName#" + new Data.Character(unlockCharacterId).name + "#@coin#" + Common.NumberText(Game.runtimeData.user.characters[unlockCharacterId].price) + "#");
			ds.SetCancelButton(() => {
			});
			ds.SetDialogIcon("UI_Icon_Unlock", 1f);
			ds.AddButton("@dialog.character.unlock.action", () => {
				// The panels and asset display refresh only after the unlock request succeeds, and
				// then the completion dialog follows.
				API.User.CharacterUnlock unlockAPI = new API.User.CharacterUnlock(unlockCharacterId, () => {
					AudioManager.sfx.Play(SfxIds.UI_COIN_USE);
					navigationPanel.Refresh();
					infoPanel.Refresh(Game.runtimeData.user.characters[unlockCharacterId]);
					myAssetPanel.Refresh();
					ShowUnlockCompleteDialog(unlockCharacterId);
				});
				unlockAPI.Request();
			});
			DialogController.Show(ds);
		}, () => {
		});
	}

	void ShowUnlockCompleteDialog(CharacterId unlockCharacterId) {
		//Show unlock complete dialog
		DialogSetting ds = new DialogSetting();
		ds.SetTitle("@dialog.character.unlock.complete.title");
		ds.SetSubTitle("@dialog.character.unlock.complete.description#@characterName#" + new Data.Character(unlockCharacterId).name + "#");
		ds.SetDialogIcon("UI_Icon_Unlock", 1f);
		ds.AddButton("@button.ok");
		DialogController.Show(ds);
	}

	void OnPowerUp(CharacterId powerUpCharacterId) {
		if (Game.runtimeData.user.characters[powerUpCharacterId].isLevelMax) {
			return;
		}

		// Prices of 1000 or more are charged in coins and smaller ones in diamonds. An
		// upgradePrice of 1500 goes through CoinRequire and one of 50 through DiamondRequire. Both
		// paths then run the same upgrade request and refreshes, and differ only in the sound
		// played.
		if (Game.runtimeData.user.characters[powerUpCharacterId].levelSetting.upgradePrice >= 1000) {
			Game.runtimeData.user.CoinRequire(Game.runtimeData.user.characters[powerUpCharacterId].levelSetting.upgradePrice, () => {
				API.User.CharacterUpgrade upgradeAPI = new API.User.CharacterUpgrade(powerUpCharacterId, () => {
					AudioManager.sfx.Play(SfxIds.UI_COIN_USE);
					navigationPanel.Refresh();
					infoPanel.Refresh(Game.runtimeData.user.characters[powerUpCharacterId]);
					myAssetPanel.Refresh();
					ShowPowerUpCompleteDialog(powerUpCharacterId);
				});
				upgradeAPI.Request();
			}, () => {
			});
		}
		else {
			Game.runtimeData.user.DiamondRequire(Game.runtimeData.user.characters[powerUpCharacterId].levelSetting.upgradePrice, () => {
				API.User.CharacterUpgrade upgradeAPI = new API.User.CharacterUpgrade(powerUpCharacterId, () => {
					AudioManager.sfx.Play(SfxIds.UI_GEM_USE);
					navigationPanel.Refresh();
					infoPanel.Refresh(Game.runtimeData.user.characters[powerUpCharacterId]);
					myAssetPanel.Refresh();
					ShowPowerUpCompleteDialog(powerUpCharacterId);
				});
				upgradeAPI.Request();
			}, () => {
			});
		}
	}

	void ShowPowerUpCompleteDialog(CharacterId unlockCharacterId) {
		Data.Character character = Game.runtimeData.user.characters[unlockCharacterId];

		//Show power up complete dialog
		DialogSetting ds = new DialogSetting();
		ds.SetTitle("@dialog.character.powerUp.complete.title");
		ds.SetSubTitle(Translate.T("dialog.character.powerUp.complete.description", "@characterName", character.name, "@level", character.currentLevel));
		ds.SetDialogIcon("UI_Icon_PowerUpComplete", 1f);
		ds.AddButton("@button.ok");
		DialogController.Show(ds);
	}

	void OnBack() {
		//write back to gameData
		infoPanel.WalkOut(null, .2f);
		myAssetPanel.WalkOut(null, .2f);
		// The selection is committed only after the navigation panel finishes walking out, and
		// only when a character is chosen and unlocked. Previewing a locked character therefore
		// leaves the user's character unchanged.
		navigationPanel.WalkOut(() => {
			if (currentCharacterId != CharacterId.NONE && Game.runtimeData.user.characters[currentCharacterId].isUnlocked) {
				Game.runtimeData.user.SwitchCharacter(currentCharacterId);
				// 0 is stored when the current character already matches the server; otherwise the
				// converted id is stored as pending. Either way it is written to base data.
				PPs.baseData.pendingUpdate_CurrentCharacter = (Game.runtimeData.user.isCurrentCharacterSyncWithServer) ? 0 : Common.CharacterEnum2CharacterId(Game.runtimeData.user.currentCharacter.characterId);
				PPs.SaveBaseData();
			}

			ViewController.SwitchView(ViewIndex.HOME);
		}, .2f);

	}

	public override void OnWalkedIn() {
		base.OnWalkedIn();

		Common.RunDelayAction(() => {
			SelectedCharacter(Game.runtimeData.user.currentCharacter.characterId);

			infoPanel.WalkIn(null, .2f);
			myAssetPanel.WalkIn(null, .2f);
			navigationPanel.WalkIn(null, .2f);

			//display tutorial
			if (!TutorialControl.IsPassed(TutorialCheckPoint.CHARACTER_VIEW)) {
			
				// The tutorial runs until its checkpoint is saved. Finishing it saves the
				// checkpoint and leaves the view through OnBack.
				GroundySetting groundySetting = new GroundySetting();
				groundySetting.AddScript(new GroundyScript("Tutorial.36"));
				// Light boxes take a position and a size. This one is 600 by 200 and starts at x =
				// canvasWidth / 2 - 300, which centres it horizontally, with y = canvasHeight -
				// 200.
				groundySetting.AddScript(new GroundyScript("Tutorial.62").SetGroundyPosition(GroundyScript.GroundyPosition.TOP).SetLightBox(new Vector2(canvasWidth / 2f - 300, canvasHeight - 200), new Vector2(600, 200)));
				groundySetting.AddScript(new GroundyScript("Tutorial.38").SetGroundyPosition(GroundyScript.GroundyPosition.TOP).SetLightBox(new Vector2(canvasWidth - 490, 380), new Vector2(480, 240)));
				groundySetting.SetCompleteAction(() => {
					TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.CHARACTER_VIEW);
					OnBack();
				});
				DialogController.Show(groundySetting);
			}
		}, .0f);
	}

	void SelectedCharacter(CharacterId characterId) {

		if (isBusy) {
			return;
		}

		// Picking the character already shown is ignored, so its platform is not reset again.
		if (currentCharacterId == characterId) {
			return;
		}

		isBusy = true;

		currentCharacterId = characterId;

		// Applying the stored outlook replaces any trial outlook before the platform is reset and
		// the info panel refreshed.
		characterPlatformControl.Setup(Game.runtimeData.user.characters[characterId].outlookSet);

		characterPlatformControl.Reset();

		infoPanel.Refresh(Game.runtimeData.user.characters[characterId]);

		SetDragOffset(0);

		Common.RunDelayAction(() => {
			isBusy = false;
		}, 0.2f);
	}

	public override void OnButtonTap (Button button) {
		base.OnButtonTap(button);
		// Every panel receives every tap.
		navigationPanel.OnButtonTap(button);
		infoPanel.OnButtonTap(button);
		myAssetPanel.OnButtonTap(button);
	}

	public override void OnDragAreaUpdate(float x, float y) {
	}
}
