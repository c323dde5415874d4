/*
 * Shows the result of a fairy draw. Setup fills an icon and three labels from a Data.Fairy and the
 * drawn quantity, sizes a backing mask and leaves the panel hidden. walkInOut then scales the main
 * content up from 0 and fades the labels, icon and sprites in with the same value.
 */
using UnityEngine;
using System;

public class Fairy_DrawResultPanel : Button {

	Data.Fairy fairyData;

	public Transform mainJoint_T;

	public tk2dSlicedSprite maskBackgroundSprite;
	public Transform fairyIconContainer_T;
	FairyIcon faiyIcon;

	public Transform titleLabelJoint_T;
	Label _titleLabel;

	public Transform resultLabelJoint_T;
	Label _resultLabel;

	public Transform descriptionLabelJoint_T;
	Label _descriptionLabel;

	Label titleLabel {
		get {
			if (_titleLabel == null) {
				_titleLabel = AddLabel(titleLabelJoint_T).SetDrawOrder(120, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.LowerCenter).SetColor(subColor).SetSize(8.5f);
			}
			return _titleLabel;
		}
	}

	Label resultLabel {
		get {
			if (_resultLabel == null) {
				_resultLabel = AddLabel(resultLabelJoint_T).SetDrawOrder(120, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainLabelColor).SetSize(7.5f);
			}
			return _resultLabel;
		}
	}

	Label descriptionLabel {
		get {
			if (_descriptionLabel == null) {
				_descriptionLabel = AddLabel(descriptionLabelJoint_T).SetDrawOrder(120, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.UpperLeft).SetColor(subColor).SetSize(6).SetWordWarp(260);
			}
			return _descriptionLabel;
		}
	}

	Color mainLabelColor = UIConfig.contentTextColor_Brown;
	Color subColor = Common.HexToColor("#837058");

	public System.Action onCompleted;

	public void Setup(Data.Fairy fairyData, int quantity, System.Action onCompleted) {
		this.fairyData = fairyData;
		this.onCompleted = onCompleted;

		// The mask is 1.1 times the canvas on each side; a 1000 by 2000 canvas gives 1100 by 2200,
		// so it covers the canvas with a margin.
		maskBackgroundSprite.dimensions = new Vector2(canvasWidth * 1.1f, canvasHeight * 1.1f);

		faiyIcon = FairyIcon.Create(fairyIconContainer_T);
		faiyIcon.Setup(fairyData, 120);
		faiyIcon.isPenetrable = true;

		titleLabel.SetText("@dialog.fairy.result.title#@rank#" + fairyData.rankName + "#").Commit();
		resultLabel.SetText("@dialog.fairy.result.description#@fairyName#" + fairyData.name + "#@quantity#" + Common.NumberText(quantity) + "#").Commit();
		descriptionLabel.SetText(fairyData.detailText).Commit();

		// Setup must run before any walk-in, because the setter uses faiyIcon created above.
		walkInOut = 0;
	}

	public override void OnWalkInOut(float offset) {
		base.OnWalkInOut(offset);
		walkInOut = offset;
	}

	public float walkInOut {
		set {
			// Scale eases from 0 at value 0 to 1 at value 1 and is applied on all three axes.
			float localScale = Easing.EaseOutBack(0, 1, value);
			mainJoint_T.localScale = new Vector3(localScale, localScale, localScale);
			titleLabel.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();
			resultLabel.SetColor(new Color(mainLabelColor.r, mainLabelColor.g, mainLabelColor.b, value)).Commit();
			descriptionLabel.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();

			faiyIcon.alpha = value;

			spritesAlpha = value;
		}
	}
}
