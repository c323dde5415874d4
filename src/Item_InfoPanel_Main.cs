/*
 * Shows an item's main details in four stacked sections: name, icon, level and reforge tag; a
 * details text; the level reached, when above 1; and either an upgrade offer or a maxed-out note.
 * Setup creates every label and hands the power-up callback to the nested upgrade panel, so it
 * must run before Refresh or walkInOut. Refresh picks the visible sections from the item's level
 * and max-level flag, walkInOut rotates and fades everything, and taps go on to the nested panel.
 */
using System;
using UnityEngine;

public class Item_InfoPanel_Main : UIComponent {

	public tk2dSprite infomation_IconSprite;
	public Transform information_ContentJoint_T;
	public tk2dSlicedSprite information_BreakLineSprite;
	private Label information_TitleLabel;
	public Transform information_LevelLabelContainer_T;
	private Label information_LevelLabel;
	public Transform information_ReforgeTagLabelContainer_T;
	private Label information_ReforgeTagLabel;

	public tk2dSprite detail_IconSprite;
	public Transform detail_ContentJoint_T;
	public tk2dSlicedSprite detail_BreakLineSprite;
	private Label detail_TitleLabel;
	private Label detail_ContentLabel;

	public Transform upgraded_ContentJoint_T;
	public Transform upgraded_LevelLabelJoint_T;
	public Transform upgraded_upgradeLabelJoint_T;
	private Label upgraded_LevelLabel;
	private Label upgraded_upgradeLabel;

	public tk2dSprite upgrade_IconSprite;
	public Transform upgrade_ContentJoint_T;
	public tk2dSlicedSprite upgrade_BreakLineSprite;
	private Label upgrade_TitleLabel;
	public Item_InfoPanel_Main_Upgrade upgradePanel;

	public Transform upgrade_availableJoint_T;

	public Transform upgrade_maxJoint_T;
	public Transform upgrade_maxedLabelJoint_T;
	private Label upgrade_maxedLabel;

	private float mainWidth = 450f;
	private float titleHeight = 60f;
	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	private Color breakLineColor = UIConfig.titleBreakLineColor;
	private float spacing = 10f;

	
	/// <summary>
	/// Each break line ends at the panel's right edge: its width is mainWidth minus its section
	/// joint's x, so a joint at x 60 gives a 390-wide line. The detail and upgrade lines take their
	/// height from the information line.
	/// </summary>
	public void Setup( Action<Data.ItemData> onPowerUp )
	{
		//	information
		information_BreakLineSprite.dimensions = new Vector2(mainWidth - information_ContentJoint_T.localPosition.x, information_BreakLineSprite.dimensions.y);
		information_BreakLineSprite.color = breakLineColor;

		information_TitleLabel = Label.Create(information_ContentJoint_T);
		// The information labels get no text or Commit here; Refresh commits them with the item's
		// values, and the walkInOut call at the end of Setup commits their colours.
		information_TitleLabel
			.SetSize(9f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.LowerLeft)
			.SetDrawOrder(10, DrawLayerIds.DEFAULT);
		// Section titles sit one spacing right of and above their joint with a bottom-left anchor,
		// while content labels hang one spacing below the joint from their top-left corner.
		information_TitleLabel.localY = spacing;
		information_TitleLabel.localX = spacing;

		information_LevelLabel = Label.Create(information_LevelLabelContainer_T);
		information_LevelLabel
			.SetSize(6f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.MiddleCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);

		information_ReforgeTagLabel = Label.Create(information_ReforgeTagLabelContainer_T);
		information_ReforgeTagLabel
			.SetSize(6f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.MiddleCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);

		//	details
		detail_IconSprite.color = mainColor;
		detail_BreakLineSprite.dimensions = new Vector2(mainWidth - detail_ContentJoint_T.localPosition.x, information_BreakLineSprite.dimensions.y);
		detail_BreakLineSprite.color = breakLineColor;

		detail_TitleLabel = Label.Create(detail_ContentJoint_T);
		detail_TitleLabel
			.SetSize(9f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.LowerLeft)
			.SetDrawOrder(10, DrawLayerIds.DEFAULT)
			.SetText("@ui.item.detail.title")
			.Commit();
		detail_TitleLabel.localY = spacing;
		detail_TitleLabel.localX = spacing;

		detail_ContentLabel = Label.Create(detail_ContentJoint_T);
		// Content wraps at the same width as the detail break line, mainWidth minus the joint's x.
		detail_ContentLabel
			.SetSize(6.5f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.UpperLeft)
			.SetWordWarp(mainWidth - detail_ContentJoint_T.localPosition.x)
			.SetDrawOrder(10, DrawLayerIds.DEFAULT);
		detail_ContentLabel.localY = -spacing;
		detail_ContentLabel.localX = spacing;

		//	upgraded
		upgraded_LevelLabel = Label.Create(upgraded_LevelLabelJoint_T);
		upgraded_LevelLabel
			.SetSize(6f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.MiddleCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);

		upgraded_upgradeLabel = Label.Create(upgraded_upgradeLabelJoint_T);
		upgraded_upgradeLabel
			.SetSize(6.5f)
			.SetColor(subColor)
			.SetTextAnchor(TextAnchor.MiddleLeft)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);

		//	upgrade
		upgrade_IconSprite.color = mainColor;
		upgrade_BreakLineSprite.dimensions = new Vector2(mainWidth - upgrade_ContentJoint_T.localPosition.x, information_BreakLineSprite.dimensions.y);
		upgrade_BreakLineSprite.color = breakLineColor;

		upgrade_TitleLabel = Label.Create(upgrade_ContentJoint_T);
		upgrade_TitleLabel
			.SetSize(9f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.LowerLeft)
			.SetDrawOrder(10, DrawLayerIds.DEFAULT)
			.SetText("@ui.item.upgrade.title")
			.Commit();
		upgrade_TitleLabel.localY = spacing;
		upgrade_TitleLabel.localX = spacing;

		upgrade_maxedLabel = Label.Create(upgrade_maxedLabelJoint_T);
		// No colour is set here; walkInOut gives this label white with the current alpha.
		upgrade_maxedLabel
			.SetSize(7f)
			.SetTextAnchor(TextAnchor.MiddleLeft)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.Commit();

		upgradePanel.Setup(onPowerUp);

		walkInOut = 0f;
	}

	public void Refresh( Data.ItemData itemData )
	{
		//	information panel
		infomation_IconSprite.SetSprite(itemData.spriteName);
		information_TitleLabel.SetText(itemData.name).Commit();
		// Level text is "Lv." followed by the number, so level 3 shows Lv.3.
		information_LevelLabel.SetText("Lv." + itemData.level).Commit();
		information_ReforgeTagLabel.SetText(itemData.reforgeTag).Commit();

		//	details panel
		detail_ContentLabel.SetText(itemData.detailsText).Commit();

		//	upgraded panel
		if(itemData.level > 1) {
			// The upgraded section appears only from level 2 up; at level 1 or below its whole
			// joint is deactivated.
			upgraded_ContentJoint_T.gameObject.SetActive(true);

			upgraded_LevelLabel.SetText("Lv." + itemData.level).Commit();
			upgraded_upgradeLabel.SetText(itemData.upgradeText).Commit();
		} else {
			upgraded_ContentJoint_T.gameObject.SetActive(false);
		}

		//	upgrade panel
		if(itemData.isMaxLevel) {
			// A maxed item hides the upgrade offer and shows the maxed note with its base name as
			// the @name argument; the nested upgrade panel is not refreshed in this case and keeps
			// whatever item it last received.
			upgrade_availableJoint_T.gameObject.SetActive(false);

			upgrade_maxJoint_T.gameObject.SetActive(true);
			upgrade_maxedLabel.SetText("@ui.item.upgrade.max#@name#" + itemData.baseName + "#").Commit();
		} else {
			upgrade_availableJoint_T.gameObject.SetActive(true);

			upgrade_maxJoint_T.gameObject.SetActive(false);

			upgradePanel.Refresh(itemData);
		}
	}

	public float walkInOut
	{
		set
		{
			// Angles run from -89 at 0 to -15 at 1, the mirror of the 89-to-15 swing in the
			// description and reforge panels, so this panel turns in from the opposite side.
			transform.localEulerAngles = new Vector3(0f, Mathf.Lerp(-89f, -15f, value), 0f);

			information_TitleLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
			// Level and reforge tag labels fade in white, replacing the mainColor they got in
			// Setup.
			information_LevelLabel.SetColor(new Color(1f, 1f, 1f, value)).Commit();
			information_ReforgeTagLabel.SetColor(new Color(1f, 1f, 1f, value)).Commit();

			detail_TitleLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
			detail_ContentLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();

			upgraded_LevelLabel.SetColor(new Color(1f, 1f, 1f, value)).Commit();
			upgraded_upgradeLabel.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();

			upgrade_TitleLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
			upgrade_maxedLabel.SetColor(new Color(1f, 1f, 1f, value)).Commit();

			// Sprites and the nested upgrade panel follow the same value so the whole section
			// fades together.
			spritesAlpha = value;
			upgradePanel.walkInOut = value;
		}
	}


	public override void OnButtonTap( Button button )
	{
		// The base class is not called; only the nested upgrade panel sees taps.
		upgradePanel.OnButtonTap(button);
	}
}
