/*
 * List cell for one item. Reset re-reads the item from the user's item dictionary by id, then
 * shows its icon and a level label; walkInOut fades every sprite and the label by one alpha value.
 */
using UnityEngine;

public class Item_ListObject : ListAreaItemObject
{
	private Item_ListData itemListData;
	public tk2dSprite platformSprite;
	public tk2dSprite backgroundSprite;
	public tk2dSprite itemIconSprite;
	public tk2dSlicedSprite panelSprite;
	private Label _titleLabel;
	private Color panelColor = new Color (0x28 / 255f, 0x23 / 255f, 0x1e / 255f, 0.5882353f);

	
	public override void Reset ()
	{
		itemListData = (Item_ListData)listData;
		// Re-reading by id swaps the stored item for the current dictionary entry, so a changed
		// level shows after Reset.
		itemListData.itemData = Game.runtimeData.user.itemDataDict [itemListData.itemData.itemId];
		itemIconSprite.SetSprite (itemListData.itemData.spriteName);
		titleLabel.SetText ("Lv." + itemListData.itemData.level).SetSize (6.5f).Commit ();
	}
	
	private Label titleLabel {
		get {
			if (_titleLabel == null) {
				_titleLabel = AddLabel (panelSprite.transform)
					.SetDrawOrder (60, DrawLayerIds.DEFAULT)
					.SetTextAnchor (TextAnchor.MiddleCenter)
					.SetColor (new Color (1f, 1f, 1f, 1f))
					.SetBorder (true, new Color (0x28 / 255f, 0x23 / 255f, 0x1e / 255f, 1f));
			}
			return _titleLabel;
		}
	}
	
	public float walkInOut { set {
			platformSprite.color = new Color (1f, 1f, 1f, value);
			backgroundSprite.color = new Color (1f, 1f, 1f, value);
			itemIconSprite.color = new Color (1f, 1f, 1f, value);
			// The panel keeps its own base alpha scaled by value; for example, value 0.5 gives
			// about 0.29.
			panelSprite.color = new Color (panelColor.r, panelColor.g, panelColor.b, panelColor.a * value);
			_titleLabel.SetColor (new Color (1f, 1f, 1f, value)).Commit ();
		}
	}
}
