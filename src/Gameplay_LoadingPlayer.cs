/*
 * Shows one player's card on the gameplay loading screen. Setup creates the avatar and name label,
 * sets the portrait from the player's current character and picks a border by rank tier, then
 * hides the card with walkInOut 0. The walkInOut and drawOrder setters use the avatar and label
 * that Setup creates, so Setup has to run first.
 */
using UnityEngine;

public class Gameplay_LoadingPlayer : UIComponent
{
	private Color userNameColor = Common.HexToColor ("#ffffffff");
	private Data.Player player;
	public BoxCollider boxCollider;
	public tk2dSprite portraitSprite;
	public tk2dSprite borderSprite;
	public Transform userAvatarContainer_T;
	public Transform userNameContainer_T;


	private Label userName_Label;
	private UserAvatar userAvatar;

	public Transform progressJoint_T;
	public tk2dSlicedSprite progressSprite;

	public void Setup(Data.Player player)
	{
		this.player = player;

		userAvatar = UserAvatar.Create(userAvatarContainer_T, 1.1f);
		userAvatar.SetAvatar(player);

		userName_Label = Label.Create(userNameContainer_T).SetSize(6.5f).SetTextAnchor(TextAnchor.LowerCenter).SetColor(userNameColor);
		userName_Label.SetText(player.name).Commit();

		portraitSprite.SetSprite(player.currentCharacter.characterSettingPreset.portraitSpriteName);

		// Any tier not listed below falls back to the wood border.
		switch (player.rank.tier)
		{
		case Data.RankTier.BRONZE:
			borderSprite.SetSprite("PortraitBorder_Bronze");
			break;
		case Data.RankTier.SLIVER:
			borderSprite.SetSprite("PortraitBorder_Sliver");
			break;
		case Data.RankTier.GOLD:
			borderSprite.SetSprite("PortraitBorder_Gold");
			break;
		case Data.RankTier.PLATINUM:
			borderSprite.SetSprite("PortraitBorder_Platium");
			break;
		case Data.RankTier.DIAMOND:
			borderSprite.SetSprite("PortraitBorder_Diamond");
			break;
		default:
			borderSprite.SetSprite("PortraitBorder_Wood");
			break;
		}

		progressJoint_T.gameObject.SetActive(false);
		walkInOut = 0;
	}

	public void Refresh()
	{
		progressJoint_T.gameObject.SetActive(false);
	}

	public float walkInOut
	{
		set
		{
			spritesAlpha = value;
			userAvatar.alpha = value;
			// Only alpha is scaled; value 0 hides the name and value 1 shows it fully.
			userName_Label.SetColor(userNameColor * new Color(1, 1, 1, value)).Commit();
		}
	}

	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			userAvatar.drawOrder = value + 10;
			// The name label sits 10 above the card sprites in the default layer, level with the
			// avatar.
			userName_Label.SetDrawOrder(value + 10, DrawLayerIds.DEFAULT).Commit();
		}
	}
}
