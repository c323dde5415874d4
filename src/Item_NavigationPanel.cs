/*
 * Bottom bar holding a back button and a horizontal item list. Setup sizes the list to fit between
 * the back button and the asset panel and passes item selections on to the caller. A tap on the
 * back button runs the back callback, and every button event is also forwarded to the list.
 * walkInOut slides the bar up from one bar height below and fades the background and back button.
 */
using UnityEngine;

public class Item_NavigationPanel : UIComponent
{
	private Data.Character characterData;
	public Transform mainJoint_T;
	public tk2dSlicedSprite backgroundSprite;
	public Button backButton;
	public tk2dSprite backButtonSprite;
	private System.Action onBack;
	private System.Action<Data.ItemData> onItemSelected;
	public Item_NavigationPanel_Selection selectionPanel;
	private Color textColor = new Color (0.2f, 0.15f, 0.11f, 0.9f);	
	private Color backgroundColor = new Color (0.2f, 0.15f, 0.11f, 0.1f);	
	private float height = 140f;

	
	public void Setup (MyAsset myAssetPanel, System.Action onBack, System.Action<Data.ItemData> onItemSelected)
	{
		this.onBack = onBack;
		this.onItemSelected = onItemSelected;
		
		// Width example: with canvas 1280 and an asset panel 300 wide, the list gets 1280 - 140 -
		// 20 - 300 - 20 = 800.
		selectionPanel.Setup (canvasWidth - height - 20f - myAssetPanel.width - 20f, (Data.ItemData itemData) => {
			onItemSelected (itemData);
		});
		selectionPanel.localX = height + 20f;
		backgroundSprite.dimensions = new Vector2 (canvasWidth, height);
		// Starts fully transparent; walkInOut later sets the alpha from backgroundColor.
		backgroundSprite.color = new Color (0f, 0f, 0f, 0f);
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;
		
		backButton.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
		backButton.localX = height / 2f;
		backButton.localY = height / 2f;
		// Starting at 0 leaves the bar below view until it walks in.
		walkInOut = 0f;
	}
	
	public override void OnButtonTap (Button button)
	{
		if (button == backButton) {
			onBack ();
		}
		base.OnButtonTap (button);
	}

	
	public void Refresh ()
	{
		selectionPanel.Refresh ();
	}	
	
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		selectionPanel.OnButtonEvent (button, buttonEventId, touchEvent);
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}
	
	
	public override void OnWalkInOut (float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut (offset);
	}
	
	public float walkInOut { set {
			backgroundSprite.color = new Color (backgroundColor.r, backgroundColor.g, backgroundColor.b, backgroundColor.a * value);
			
			var backSprColor = backButtonSprite.color;
			backButtonSprite.color = new Color (backSprColor.r, backSprColor.g, backSprColor.b, value);
			// Value 0 puts the joint at -140 and value 1 at 0.
			mainJoint_T.transform.localPosition = new Vector3 (0f, Mathf.Lerp (-height, 0f, value), 0f);
			selectionPanel.walkInOut = value;
		}
	}
}
