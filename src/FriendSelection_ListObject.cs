/*
 * Draws one friend row in the invitation list from its FriendSelection_ListData. The labels,
 * avatar and select button are each created on first access under their containers, so Reset and
 * the drawOrder and alpha setters can touch them in any order. Reset picks one of three looks:
 * selected, selectable, or blocked because the invitation limit is reached. It then sets the draw
 * order and calls the base Reset.
 */
using UnityEngine;

public class FriendSelection_ListObject : ListAreaItemObject
{
	private FriendSelection_ListData friendListData;
	
	public Transform nameLabelContainer_T;
	private Label _nameLabel;
	public Label nameLabel
	{
		get
		{
			// Created once and reused when this row object is reset for another friend.
			if (_nameLabel == null)
			{
				_nameLabel = Label.Create(nameLabelContainer_T);
				_nameLabel.SetSize(7).SetTextAnchor(TextAnchor.LowerLeft).SetColor (mainColor);
			}
			return _nameLabel;
		}
	}
	public Transform levelLabelContainer_T;
	private Label _levelLabel;
	public Label levelLabel
	{
		get
		{
			if (_levelLabel == null)
			{
				_levelLabel = Label.Create(levelLabelContainer_T);
				_levelLabel.SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor (subColor);
			}
			return _levelLabel;
		}
	}
	
	public Transform avatarContainer_T;
	private UserAvatar _avatar;
	private UserAvatar avatar
	{
		get
		{
			if (_avatar == null)
			{
				_avatar = UserAvatar.Create(avatarContainer_T, 0.85f);
			}
			return _avatar;
		}
	}
	
	private GrowButton _selectButton;
	private GrowButton selectButton
	{
		get
		{
			if (_selectButton == null)
			{
				// Built once at a fixed spot near the right edge of the row, with isEnable set to
				// false.
				_selectButton = GrowButton.Create(transform).SetTextSize(7).SetSize(170, 70).SetAnchor(AnchorIds.MIDDLE_RIGHT);
				_selectButton.localX = 580;
				_selectButton.localY = -50;
				_selectButton.isEnable = false;
			}
			return _selectButton;
		}
	}
	public tk2dBaseSprite backgroundSprite;
	
	private Color mainColor = UIConfig.contentTextColor_Brown;
	private Color subColor = Common.HexToColor("#837058");
	
	public override void Reset ()
	{
		// The cast throws if this object is paired with any other list data type.
		friendListData = (FriendSelection_ListData)listData;
		
		nameLabel.SetText(friendListData.friend.name).Commit();

		levelLabel.SetText(friendListData.friend.gameLevel.levelString).Commit();

		avatar.SetAvatar(friendListData.friend);

		// Selected rows get a white name on a dark background and an unselect button, and
		// spritesColorDict is cleared.
		if (friendListData.isSelected)
		{
			nameLabel.SetColor(new Color(1, 1, 1)).Commit ();
			backgroundSprite.color = new Color(70.0f/255.0f, 80.0f/255.0f, 90.0f/255.0f);
			selectButton.SetText("@ui.teamMatch.invitation.unselect").SetTextColor(Common.HexToColor("#a19688")).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
			avatar.alpha = 1.0f;
			spritesColorDict.Clear();
		}
		else
		{
			nameLabel.SetColor (mainColor).Commit ();
			backgroundSprite.color = new Color(1, 1, 1);
			// Unselected rows depend on the shared limit. Below it they show the select button; at
			// the limit they show a brown cannot-select button and the avatar drops to 0.35 alpha.
			if (friendListData.canSelect)
			{
				selectButton.SetText("@ui.teamMatch.invitation.select").SetTextColor(Common.HexToColor("#ffffff")).SetBackgroundSprite("GrowButton_Accept", "GrowButton_AcceptHover").Commit();
				avatar.alpha = 1.0f;
			}
			else
			{
				selectButton.SetText("@ui.teamMatch.invitation.cannotSelect").SetTextColor(Common.HexToColor("#a19688")).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
				avatar.alpha = 0.35f;
			}
		}

		// With base 1200, the row sprites draw at 1200, the labels and avatar at 1210 and the
		// button at 1220.
		drawOrder = 1200;
		
		base.Reset ();
	}
	
	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			levelLabel.drawOrder = value + 10;
			nameLabel.drawOrder = value + 10;
			avatar.drawOrder = value + 10;
			selectButton.SetDrawOrder (value + 20).Commit ();
		}
	}
	
	public float alpha
	{
		set
		{
			spritesAlpha = value;
			// Multiplying by (1,1,1,value) keeps the base RGB and scales only its alpha; for
			// example, value 0.5 halves the label's alpha.
			nameLabel.SetColor (mainColor * new Color(1, 1, 1, value)).Commit ();
			levelLabel.SetColor (subColor * new Color(1, 1, 1, value)).Commit ();
			avatar.alpha = value;
			selectButton.alpha = value;
		}
	}
}
