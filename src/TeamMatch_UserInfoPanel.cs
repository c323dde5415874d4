/*
 * Draws one member slot of the team match room. Setup creates the avatar and name label and hides
 * the joined contents. Refresh either fills the slot from a user or empties it, and it always sets
 * the master marker. Tapping the info button opens the user dialog for anyone other than the local
 * user. walkInOut slides the card up and fades it.
 */
using UnityEngine;

public class TeamMatch_UserInfoPanel : UIComponent {
	public Transform mainJoint_T;
	public Transform joinedJoint_T;

	public tk2dSprite masterSprite;
	public tk2dSprite characterSprite;

	public Transform avatarContainer_T;
	public Transform bubbleJoint_T;
	UserAvatar userAvatar;

	public Transform nameLabelContainer_T;
	Label nameLabel;

	public Transform gameLevelIconJoint_T;
	GameLevelIcon _gameLevelIcon; GameLevelIcon gameLevelIcon {
		get {
			if(_gameLevelIcon == null) {
				_gameLevelIcon = GameLevelIcon.Create(gameLevelIconJoint_T);
				_gameLevelIcon.drawOrder = 20;
			}
			return _gameLevelIcon;
		}
	}

	Color textColor = new Color(1f, 1f, 1f, 1f);

	public Button infoButton;

	public void Setup() {
		userAvatar = UserAvatar.Create(avatarContainer_T, 1.2f);
		// SetDrawOrder is called twice in the chain; the later value, 20, is the one left.
		nameLabel = Label.Create(nameLabelContainer_T).SetSize(7f).SetTextAnchor(TextAnchor.MiddleCenter).SetDrawOrder(1).SetColor(textColor).SetBorder().SetBold(true).SetDrawOrder(20);

		spritesDrawOrder = 1;
		walkInOut = 0f;
		joinedJoint_T.gameObject.SetActive(false);
	}

	public float walkInOut {
		set {
			// A value of 0 puts the card 300 units below its resting place, and 1 puts it at 0.
			mainJoint_T.localPosition = new Vector3(0, Mathf.Lerp(-300f, 0, value), 0);
			spritesAlpha = value;
			userAvatar.alpha = value;

			var gray = new Color(1, 1, 1, value);
			nameLabel.SetColor(textColor * gray).Commit();
			gameLevelIcon.alpha = value;
		}
	}

	public void PopUpEmotion(int emotionId) {
		// Looks up the emotion preset by id and spawns its gameplay prefab at the bubble joint for
		// private-room use.
		GameObject.Instantiate(RSProductionData.Get().emotionPresetDict[emotionId].gameplayPrefab).GetComponent<EmotionControl_Base>().Setup(bubbleJoint_T, EmotionControl_Base.Usage.PRIVATE_ROOM);
	}

	Data.BaseUser currentUser;
	/// <summary>
	/// The master marker is updated before the null check, so it also applies to an empty slot.
	/// </summary>
	public void Refresh(Data.BaseUser baseUser, bool isMaster) {
		currentUser = baseUser;

		masterSprite.gameObject.SetActive(isMaster);
		if(baseUser == null) {
			joinedJoint_T.gameObject.SetActive(false);
		} else {
			joinedJoint_T.gameObject.SetActive(true);

			nameLabel.SetText(baseUser.name).Commit();
			
			gameLevelIcon.Setup(baseUser);
			userAvatar.SetAvatar(baseUser);

			characterSprite.SetSprite(baseUser.currentCharacter.characterSettingPreset.homeInterfaceIconSpriteName);
		}
	}

	public override void OnButtonTap(Button button) {
		// Ignores taps when the slot is empty or shows the local user.
		if(button == infoButton) {
			if(currentUser != null && !currentUser.isMe) {
				DialogController.Show(currentUser);
			}
		}

		base.OnButtonTap(button);
	}
}
