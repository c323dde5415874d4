/*
 * Button that shows one egg pack. Setup copies a Fairy_BuyEggPanel.Preset's sprite names and texts
 * onto its sprites and labels and leaves it hidden. walkInOut tilts the content upright while
 * fading the labels and sprites in.
 */
using UnityEngine;

public class Fairy_BuyEggPanelOption : Button {

	public Transform mainJoint_T;

	public tk2dSprite titleIconSprite;
	public tk2dSprite mainIconSprite;
	public tk2dSprite priceIconSprite;

	public Transform nameLabelJoint_T;
	Label _nameLabel;

	public Transform priceLabelJoint_T;
	Label _priceLabel;

	/// <summary>
	/// Labels are created on first use, so Setup and walkInOut can reach them in either order.
	/// </summary>
	Label nameLabel {
		get {
			if (_nameLabel == null) {
				_nameLabel = AddLabel(nameLabelJoint_T).SetDrawOrder(30, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(nameLabelColor).SetSize(6);
			}
			return _nameLabel;
		}
	}

	Label priceLabel {
		get {
			if (_priceLabel == null) {
				_priceLabel = AddLabel(priceLabelJoint_T).SetDrawOrder(30, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.MiddleRight).SetColor(priceLabelColor).SetSize(6.2f);
			}
			return _priceLabel;
		}
	}

	Color nameLabelColor = Common.HexToColor("#ffffff");
	Color priceLabelColor = UIConfig.titleTextColor;

	public void Setup(Fairy_BuyEggPanel.Preset preset) {
		titleIconSprite.SetSprite(preset.titleIconSpriteName);
		mainIconSprite.SetSprite(preset.mainIconSpriteName);
		priceIconSprite.SetSprite(preset.priceIconSpriteName);
		nameLabel.SetText(preset.title).Commit();
		priceLabel.SetText(preset.priceText).Commit();
		walkInOut = 0;
	}

	public override void OnWalkInOut(float offset) {
		base.OnWalkInOut(offset);

		walkInOut = offset;
	}

	public float walkInOut {
		set {
			// Value 0 tilts the content -85 degrees about x and value 1 brings it to 0. The
			// labels' alpha follows value directly.
			mainJoint_T.localEulerAngles = new Vector3(Easing.EaseOutBack(-85, 0, value), 0, 0);
			nameLabel.SetColor(new Color(nameLabelColor.r, nameLabelColor.g, nameLabelColor.b, value)).Commit();
			priceLabel.SetColor(new Color(priceLabelColor.r, priceLabelColor.g, priceLabelColor.b, value)).Commit();
			spritesAlpha = value;
		}
	}
}
