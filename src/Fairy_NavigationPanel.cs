/*
 * Builds the bottom navigation bar: a back button plus three mode buttons that call onBack, or
 * onSwitchMode with DRAW, BUY or VIEW. The walkInOut setter slides the bar up from below its rest
 * position and fades it along with its buttons.
 */
using UnityEngine;
using System;

public class Fairy_NavigationPanel : UIComponent
{

	public Transform mainJoint_T;
	public tk2dSlicedSprite backgroundSprite;
	public Button backButton;
	public tk2dSprite backButtonSprite;

	Action onBack;
	Action<FairyViewMode> onSwitchMode;

	public GameObject selectionButtonPrefab;
	public Transform selectionJoint_T;
	NavigationButton drawButton;
	NavigationButton buyEggButton;
	NavigationButton fairyBoxButton;

	Color textColor = new Color(0.2f, 0.15f, 0.11f, 0.9f);
	Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, .1f);

	float height = 140f;

	public void Setup (Action onBack, Action<FairyViewMode> onSwitchMode)
	{
		this.onBack = onBack;
		this.onSwitchMode = onSwitchMode;

		backgroundSprite.dimensions = new Vector2 (canvasWidth, height);
		backgroundSprite.color = backgroundColor;
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

		backButton.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
		// Centres the back button in the bar's left square, at (70, 70) for height 140.
		backButton.localX = height / 2f;
		backButton.localY = height / 2f;

		drawButton = NavigationButton.Create (selectionJoint_T);
		buyEggButton = NavigationButton.Create (selectionJoint_T);
		fairyBoxButton = NavigationButton.Create (selectionJoint_T);

		drawButton.localX = 0f;
		buyEggButton.localX = 160f;
		fairyBoxButton.localX = 320f;

		// The buttons sit at offsets 0, 160 and 320, so with this joint they land at canvasWidth/2
		// - 240, - 80 and + 80.
		selectionJoint_T.localPosition = new Vector3 (canvasWidth / 2f - 240f, 0f, 0f);

		Refresh ();
		walkInOut = 0f;
	}
	public override void OnButtonTap (Button button)
	{
		// Each check is separate, and the base handler runs after them for every tap, matched or
		// not.
		if (button == backButton) {
			onBack ();
		}
		if (button == drawButton) {
			onSwitchMode (FairyViewMode.DRAW);
		}
		if (button == buyEggButton) {
			onSwitchMode (FairyViewMode.BUY);
		}
		if (button == fairyBoxButton) {
			onSwitchMode (FairyViewMode.VIEW);
		}
		base.OnButtonTap (button);
	}

	public override void OnWalkInOut (float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut (offset);
	}
	public float walkInOut {
		set {
			// Value 0 puts the bar one full height below its rest position; value 1 puts it at 0.
			mainJoint_T.transform.localPosition = new Vector3(0f, Mathf.Lerp(-height, 0f, value), 0f);
			spritesAlpha = value;

			drawButton.walkInOut = value;
			buyEggButton.walkInOut = value;
			fairyBoxButton.walkInOut = value;
		}
	}
	public void Refresh ()
	{
		drawButton.Setup ("@ui.fairy.navbutton.drawFairy", "UI_Icon_FairyDraw", 0);
		buyEggButton.Setup ("@ui.fairy.navbutton.buyEgg", "UI_Icon_BuyEggs", 0);
		fairyBoxButton.Setup ("@ui.fairy.navbutton.fairyBox", "UI_Icon_FairyBox", 0);
	}

}
