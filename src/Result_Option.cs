/*
 * One row of the result ranking; the row itself is a button. It shows a player's name, finish
 * time, place badge and avatar, plus either the local player's coin/exp gain or another player's
 * UID. Labels and the avatar are created lazily by their getters under their container transforms.
 * Setup fills the row and places it at its starting index. Refresh re-reads the match's
 * goal-ordered players, animates the row to its new place, and shows the time and badge once a
 * goal result exists. walkInOut, drawOrder and alpha apply sliding, layering and fading to all
 * parts.
 */
using UnityEngine;
using Data;

public class Result_Option : Button {
	public Transform mainJoint_T;

	Label _nameLabel;
	public Transform nameLabelContainer_T;
	public Label nameLabel{
		// The first access creates and styles the label; later accesses return the same instance.
		get{
			if(_nameLabel == null){
				_nameLabel = Label.Create(nameLabelContainer_T);
				_nameLabel.SetSize(7.0f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor);
			}
			return _nameLabel;
		}
	}

	Label _timeLabel;
	public Transform timeLabelContainer_T;
	public Label timeLabel{
		get{
			if(_timeLabel == null){
				_timeLabel = Label.Create(timeLabelContainer_T);
				_timeLabel.SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleRight).SetColor(mainColor);
			}
			return _timeLabel;
		}
	}

	Label _uidLabel;
	public Transform uidLabelContainer_T;
	public Label uidLabel{
		get{
			if(_uidLabel == null){
				_uidLabel = Label.Create(uidLabelContainer_T);
				_uidLabel.SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor);
			}
			return _uidLabel;
		}
	}

	Label _coinLabel;
	public Transform coinLabelContainer_T;
	public Label coinLabel{
		get{
			if(_coinLabel == null){
				_coinLabel = Label.Create(coinLabelContainer_T);
				_coinLabel.SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor);
			}
			return _coinLabel;
		}
	}

	Label _expLabel;
	public Transform expLabelContainer_T;
	public Label expLabel{
		get{
			if(_expLabel == null){
				_expLabel = Label.Create(expLabelContainer_T);
				_expLabel.SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor);
			}
			return _expLabel;
		}
	}

	UserAvatar _avatar;
	public Transform avatarContainer_T;
	UserAvatar avatar{
		get{
			if(_avatar == null){
				_avatar = UserAvatar.Create(avatarContainer_T, 0.85f);
			}
			return _avatar;
		}
	}

	public tk2dSprite positionSprite;
	public tk2dSlicedSprite titleSprite;
	public tk2dSlicedSprite subTitleSprite;
	public Transform userJoint;
	public Transform playerJoint;
	Color mainColor = Common.HexToColor("#23100b");
	Color subColor = Common.HexToColor("#ffffff");

	/// <summary>
	/// -1 lets the first SetPosition call with any real index pass the equality check.
	/// </summary>
	int thisIndex = -1;
	/// <summary>
	/// Stays -1 until Refresh finds this row's player in the goal-ordered list. Result_RightPanel
	/// reads it.
	/// </summary>
	public int goalPosition = -1;

	public Data.Player player;

	CharacterObject characterObject;

	public void PopUpEmotion(int emotionId){
		// Looks up the emotion preset by ID, instantiates its gameplay prefab, and attaches it 25
		// units above the avatar.
		EmotionControl_Base emotion = (Instantiate(RSProductionData.Get().emotionPresetDict[emotionId].gameplayPrefab) as GameObject).GetComponent<EmotionControl_Base>();
		emotion.Setup(avatarContainer_T, EmotionControl_Base.Usage.RESULT);
		emotion.localY = 25f;
	}

	public void Setup(Data.Player player, int index){
		// A forced placement jumps straight to the slot without tweening.
		SetPosition(index, isForce: true);

		this.player = player;
		nameLabel.SetText(player.name).Commit();
		timeLabel.SetText("@ui.result.wait").Commit();
		avatar.SetAvatar(player);

		if(player.isMe){
			titleSprite.SetSprite("ResultTitlePanel_A");
			subTitleSprite.color = new Color(0.078431375f, 0.11764706f, 0.15686275f);
			coinLabel.SetText("+" + Match.GetCurrentMatch().logHandler.coinAdd).Commit();
			expLabel.SetText("+" + Match.GetCurrentMatch().logHandler.expAdd).Commit();
			userJoint.gameObject.SetActive(true);
			playerJoint.gameObject.SetActive(false);
		}else{
			titleSprite.SetSprite("ResultTitlePanel_B");
			subTitleSprite.color = new Color(0.47058824f, 0.43137255f, 0.39215687f);
			uidLabel.SetText("UID: " + player.searchKeyObject.name).Commit();
			userJoint.gameObject.SetActive(false);
			playerJoint.gameObject.SetActive(true);
		}

		positionSprite.gameObject.SetActive(false);
		// The drawOrder setter touches every lazy label, so it also creates the ones this branch
		// left unused: UID on the own row, coin and exp on other rows.
		drawOrder = 10;
	}

	void SetPosition(int index, bool isForce = false){
		// An unchanged index returns early, so repeated Refresh calls do not restart a running
		// tween.
		if(thisIndex == index) return;
		thisIndex = index;
		if(isForce){
			// Each slot is 120 units lower; index 2 gives y=-240. The tween path stops existing
			// tweens and eases from the current y over 0.25 s.
			localY = index * -120f;
		}else{
			float fromY = localY;
			float toY = index * -120f;
			iTween.Stop(base.gameObject);
			Common.iTweenChange(base.gameObject, 0.25f, (float offset)=>{
				localY = Easing.EaseOutCubic(fromY, toY, offset);
			});
		}

	}

	public void Refresh(){
		if(player == null) return;
		System.Collections.Generic.List<Data.Player> players = Data.Match.GetCurrentMatch().orderdPlayersByGoalResult;
		// No break, so if a search key appeared twice the later index would win.
		for(int i = 0; i < players.Count; i++){
			if(players[i].searchKey == player.searchKey){
				goalPosition = i;
				SetPosition(goalPosition);
			}
		}
		if(player.goalResult != null){
			// Hundredths come from milliseconds: a 1:23.456 finish shows 01, 23 and 45 (456/10
			// floored).
			timeLabel.SetText(Translate.T("ui.result.timeFormat", "@mins", string.Format("{0:00}", player.goalResult.timeSpan.Minutes), "@seconds", string.Format("{0:00}", player.goalResult.timeSpan.Seconds), "@milliseconds", string.Format("{0:00}", Mathf.FloorToInt(player.goalResult.timeSpan.Milliseconds / 10f)))).Commit();
			positionSprite.gameObject.SetActive(true);
			// Only places 0–3 have a badge sprite; any other place keeps whatever sprite was set
			// before.
			if(goalPosition == 0){
				positionSprite.SetSprite("hud_Position_01");
			}else if(goalPosition == 1){
				positionSprite.SetSprite("hud_Position_02");
			}else if(goalPosition == 2){
				positionSprite.SetSprite("hud_Position_03");
			}else if(goalPosition == 3){
				positionSprite.SetSprite("hud_Position_04");
			}
		}else{
			positionSprite.gameObject.SetActive(false);
		}
	}

	public float walkInOut{
		set{
			OnWalkInOut(value);
			// Slides in from x=500 to 0 with an ease-out-circ curve as the value goes 0→1.
			mainJoint_T.localPosition = new Vector3(Easing.EaseOutCirc(500, 0, value), 0, 0);
			alpha = value;
		}
	}

	public int drawOrder{
		set{
			spritesDrawOrder = value;
			// Labels sit 10, the avatar 20 and the badge 30 above the row's sprites.
			nameLabel.drawOrder = value + 10;
			timeLabel.drawOrder = value + 10;
			uidLabel.drawOrder = value + 10;
			coinLabel.drawOrder = value + 10;
			expLabel.drawOrder = value + 10;
			avatar.drawOrder = value + 20;
			positionSprite.SortingOrder = value + 30;
		}
	}

	public float alpha{
		set{
			spritesAlpha = value;
			nameLabel.SetColor(mainColor * new Color(1, 1, 1, value)).Commit();
			timeLabel.SetColor(mainColor * new Color(1, 1, 1, value)).Commit();
			uidLabel.SetColor(subColor * new Color(1, 1, 1, value)).Commit();
			avatar.alpha = value;
			positionSprite.color = new Color(1, 1, 1, value);
		}
	}
}
