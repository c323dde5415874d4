/*
 * Shows a friend's avatar, a bold name and a uid line for a dialog. Create takes a pooled instance
 * with no parent and runs Setup. Setup builds the avatar and both labels, fills them, then sets
 * the layered draw order.
 */
using UnityEngine;
using Data;

public class DialogFriendOption : UIComponent {

	public Transform avatarContainer_T; UserAvatar avatar;
	
	public Transform nameLabelContainer_T; Label nameLabel;
	public Transform uidLabelContainer_T; Label uidLabel;
	
	Color mainColor = UIConfig.contentTextColor_Brown;
	Color subColor = Common.HexToColor("#837058");

	public static DialogFriendOption Create(BaseUser baseUser){
		DialogFriendOption dfo = UIComponentPool.Load<DialogFriendOption>(PrefabID.DialogFriendOption_Prefab, null);
		dfo.Setup(baseUser);
		return dfo;
	}

	/// <summary>
	/// Stacks the avatar 10 and both labels 15 above the sprites. This needs Setup to have created
	/// them first.
	/// </summary>
	public int drawOrder{set{
			spritesDrawOrder = value;
			avatar.drawOrder = value +10;
			nameLabel.drawOrder = value +15;
			uidLabel.drawOrder = value +15;
		}}

	void Setup(BaseUser baseUser){
		avatar = UserAvatar.Create(avatarContainer_T, 1.2f);
		nameLabel = Label.Create(nameLabelContainer_T)
			.SetSize(9.5f).SetBold(true).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(1,DrawLayerIds.DEFAULT).SetColor(mainColor);
		uidLabel = Label.Create(uidLabelContainer_T)
			.SetSize(7f).SetTextAnchor(TextAnchor.UpperLeft).SetDrawOrder(1,DrawLayerIds.DEFAULT).SetColor(subColor);
		
		avatar.SetAvatar(baseUser);
		nameLabel.SetText(baseUser.name).Commit();
		// Passes the search key's name into the localized uid text.
		uidLabel.SetText("@ui.social.friend.info.uid#@uid#"+baseUser.searchKeyObject.name+"#").Commit();
		
		// Gives the sprites 25, the avatar 35 and the labels 40, replacing the labels' starting
		// order of 1.
		drawOrder = 25;
	}
}
