/*
 * Detail panel for one selected player on the result screen: avatar, name, UID, optional Facebook
 * name, a level block for the local player, and an add-friend button. Setup must run once before
 * Refresh, drawOrder or walkInOut, because it creates every label and button they use. It ends
 * hidden with draw order 50. Refresh repopulates the panel for a player and decides which sections
 * show. Tapping add-friend passes the currently shown player to the callback given to Setup.
 * walkInOut swings the panel around its Y axis and fades its parts.
 */
using UnityEngine;
using Data;
using System;

public class Result_PlayerInfo_Panel : UIComponent {
	Action onFriendListChanging;
	Action<Character> onSwitchCharacter;

	public Transform mainJoint_T;
	public Transform headerJoint_T;
	public Transform facebookJoint_T;

	public Transform avatarContainer_T;
	UserAvatar avatar;

	public Transform nameLabelContainer_T;
	Label nameLabel;
	public Transform uidLabelContainer_T;
	Label uidLabel;

	public Transform facebookButtonContainer_T;
	GrowButton facebookButton;
	public Transform facebookNameLabelContainer_T;
	Label facebookNameLabel;

	public Transform levelJoint_T;
	public Transform levelLabelContainer_T;
	Label levelLabel;

	public Transform levelTitleLabelContainer_T;
	Label levelTitleLabel;
	public Transform levelProgressLabelContainer_T;
	Label levelProgressLabel;

	public tk2dSlicedSprite progressSprite;

	Color mainColor = UIConfig.titleTextColor;
	Color subColor = Common.HexToColor("#837058");
	Color levelTextColor = Common.HexToColor("#f4ede4");

	public Transform addFriendSectionJoint_T;

	public Transform addFriendTitleLabelContainer_T;
	Label addFriendTitleLabel;

	Action<Player> onAddFriendClicked;
	public Transform addFriendButtonContainer_T;
	GrowButton addFriendButton;

	/// <summary>
	/// Search keys of players already sent a friend request. Refresh hides the add-friend section
	/// for them; the code shown here only reads the list.
	/// </summary>
	[HideInInspector] public System.Collections.Generic.List<int> sentFriendRequest = new System.Collections.Generic.List<int>();

	Player currentPlayer;

	/// <summary>
	/// Level labels draw 30 above the panel's sprites.
	/// </summary>
	public int drawOrder{
		set{
			spritesDrawOrder = value;
			levelLabel.drawOrder = value + 30;
			levelTitleLabel.drawOrder = value + 30;
			levelProgressLabel.drawOrder = value + 30;
		}
	}
	
	public void Setup(Action<Player> onAddFriendClicked){
		this.onAddFriendClicked = onAddFriendClicked;
		this.onSwitchCharacter = onSwitchCharacter;
		avatar = UserAvatar.Create(avatarContainer_T, 1.2f);
		nameLabel = Label.Create(nameLabelContainer_T).SetSize(11f).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(1).SetColor(mainColor);
		uidLabel = Label.Create(uidLabelContainer_T).SetSize(7f).SetTextAnchor(TextAnchor.UpperLeft).SetDrawOrder(1).SetColor(subColor);
		
		addFriendTitleLabel = Label.Create(addFriendTitleLabelContainer_T).SetSize(7f).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(1).SetColor(mainColor).SetText("@ui.social.friend.info.characterInfo");
		addFriendTitleLabel.Commit();

		facebookNameLabel = Label.Create(facebookNameLabelContainer_T).SetSize(6).SetTextAnchor(TextAnchor.MiddleLeft).SetDrawOrder(1).SetColor(subColor);
		facebookButton = GrowButton.Create(facebookButtonContainer_T).SetText(string.Empty, Color.white).SetBackgroundSprite("GrowButton_FacebookHard").SetIcon("facebookIconSmall", 35, scale: 0.6f).SetSize(35, 35).SetAnchor(AnchorIds.MIDDLE_LEFT);
		facebookButton.Commit();

		// Level labels are created through AddLabel, unlike the other labels, which use
		// Label.Create.
		levelLabel = AddLabel(levelLabelContainer_T).SetColor(levelTextColor).SetSize(12).SetTextAnchor(TextAnchor.MiddleCenter).SetBorder(true, new Color(0, 0, 0)).SetBold(true);

		levelTitleLabel = AddLabel(levelTitleLabelContainer_T).SetColor(levelTextColor).SetSize(5).SetTextAnchor(TextAnchor.MiddleCenter).SetBorder(true, new Color(0, 0, 0)).SetBold(true);
		levelProgressLabel = AddLabel(levelProgressLabelContainer_T).SetColor(levelTextColor).SetSize(6.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetBorder(true, Common.HexToColor("#164575"));

		addFriendButton = GrowButton.Create(addFriendButtonContainer_T).SetText("@ui.social.friendrequest.add.full", new Color(0.3f, 0.2f, 0), 7.5f).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").SetSize(300, 70).SetAnchor(AnchorIds.MIDDLE_CENTER).SetDrawOrder(20, DrawLayerIds.DEFAULT);
		
		addFriendButton.Commit();

		addFriendSectionJoint_T.gameObject.SetActive(false);
		// These setters run last because both dereference labels and buttons created above.
		walkInOut = 0;
		drawOrder = 50;
	}

	public void Refresh(Player player){
		currentPlayer = player;
		avatar.SetAvatar(player);
		nameLabel.SetText(player.name).Commit();
		// The UID goes inside the label's translation string instead of being appended as plain
		// text.
		uidLabel.SetText("@ui.social.friend.info.uid#@uid#" + player.searchKeyObject.name + "#").Commit();

		if(player.isMe){
			levelJoint_T.gameObject.SetActive(true);
			// Level values come from the local user's runtime data, not from the passed player.
			levelLabel.SetText(Game.runtimeData.user.gameLevel.level.ToString()).Commit();
			levelTitleLabel.SetText("@keyword.player.level").Commit();
			levelProgressLabel.SetText(Game.runtimeData.user.gameLevel.expPrecentString).Commit();
		}else{
			levelJoint_T.gameObject.SetActive(false);
		}

		// Width maps the local user's exp fraction onto 50..310; for example, 0.5 gives 180. This
		// line runs whether or not the player is the local user.
		progressSprite.dimensions = new Vector2(Mathf.Lerp(50, 310, Game.runtimeData.user.gameLevel.expPrecent), progressSprite.dimensions.y);

		if(player.facebook.isFacebookConnected){
			facebookNameLabel.SetText(player.facebook.facebookName).Commit();
			facebookJoint_T.gameObject.SetActive(true);
		}else{
			facebookJoint_T.gameObject.SetActive(false);
		}

		// Shown only for another player who is not a friend and has not been sent a request.
		addFriendSectionJoint_T.gameObject.SetActive(!player.isMe && !player.isFriend && !sentFriendRequest.Contains(player.searchKey));
	}

	public override void OnWalkInOut (float offset)
	{
		this.walkInOut = offset;

		base.OnWalkInOut (offset);
	}

	public float walkInOut{
		set{
			// Value 0 turns the panel to -89° (nearly edge-on); value 1 turns it to -15°.
			mainJoint_T.localEulerAngles = new Vector3(0, Mathf.Lerp(-89, -15, value), 0);
			avatar.alpha = value;
			Color color = new Color(1, 1, 1, value);
			// The Facebook button fades up to 0.9 alpha rather than full.
			facebookButton.alpha = value * 0.9f;
			addFriendButton.alpha = value;
			nameLabel.SetColor(mainColor * color).Commit();
			uidLabel.SetColor(subColor * color).Commit();
			facebookNameLabel.SetColor(mainColor * color).Commit();

			levelLabel.SetColor(levelTextColor * color).Commit();
			levelTitleLabel.SetColor(levelTextColor * color).Commit();
			levelProgressLabel.SetColor(levelTextColor * color).Commit();
		}
	}

	/// <summary>
	/// Only the add-friend button is handled, and base OnButtonTap is not called.
	/// </summary>
	public override void OnButtonTap (Button button)
	{
		if(button == addFriendButton){
			onAddFriendClicked(currentPlayer);
		}
	}
}
