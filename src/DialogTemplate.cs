/*
 * Builds one standard dialog from a DialogSetting by stacking sections downward, with
 * lastComponentY as a running cursor that starts at 0 and only decreases. Setup adds the top
 * margin, then the title, embedded object, subtitle and buttons, places the corner cancel button
 * and icon, adds the bottom margin, and finally sizes the background to the cursor's total depth.
 * Show parents it and walks it in. Dismiss walks it out and then destroys the GameObject. Taps on
 * stacked buttons are looked up in buttonDict.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogTemplate : UIComponent {
	public Transform dialogCenterJoint_T;
	public Transform dialogUpperJoint_T;
	public tk2dSlicedSprite mask_Sprite;
	public tk2dSlicedSprite background_Sprite;
	public tk2dSlicedSprite titleBreakLine_Sprite;
	public tk2dSlicedSprite descriptionBackground_Sprite;
	private Label title_Label;
	private ScrollLabel subTitle_ScrollLable;
	public DialogSetting dialogSetting;
	public tk2dSprite cancelButtonBackgroundSprite;
	public tk2dSprite cancelButtonSprite;
	private UIComponent dialogObjectUIC;
	public Button cancelButton;
	public Transform dialogIconJoint_T;
	public tk2dSprite dialogIconSprite;
	
	private Color mainLabelColor = UIConfig.contentTextColor_Brown;
	private Color subColor = Common.HexToColor("#837058");
	/// <summary>
	/// Unity's RectOffset order is left, right, top, bottom, so content rows are dialogWidth minus
	/// 80 wide, which is 720 for the default 800.
	/// </summary>
	private RectOffset margin = new RectOffset(40, 40, 20, 20);
	private Dictionary<GrowButton, Action> buttonDict = new Dictionary<GrowButton, Action>();
	private float padding = 15;
	private bool isBusy;

	/// <summary>
	/// Labels and buttons are drawn 5 above the sprites; SetupPanel sets 10, which puts them at 15.
	/// </summary>
	int drawOrder {
		set {
			spritesDrawOrder = value;
			if(title_Label != null) {
				title_Label.SetDrawOrder(value + 5, DrawLayerIds.DEFAULT).Commit();
			}
			if(buttonDict.Count > 0) {
				foreach(var buttonData in buttonDict) {
					buttonData.Key.SetDrawOrder(value + 5, DrawLayerIds.DEFAULT).Commit();
				}
			}
		}
	}
	
    public static DialogTemplate Create(DialogSetting dialogSetting) {
		DialogTemplate _instance = PrefabLoader.Load<DialogTemplate>(PrefabID.DialogTemplate_Prefab);
		_instance.dialogSetting = dialogSetting;
		_instance.Setup();
		return _instance;
    }

    /// <summary>
    /// Example with a title of height h and one button: 20 + 15 + h + 15 + 15 (break line) + 15 +
    /// 90 + 15 + 20 gives a panel 205 + h high.
    /// </summary>
    void Setup() {
    	AddHeight(margin.top);

		SetupTitle();
		SetupObject();
		SetupSubTitle();
		SetupButtons();
    	SetupCancelButton();
    	SetupDialogIcon();
    	
    	AddHeight(margin.bottom);
    	SetupPanel();
    }

    float lastComponentY { get; set; }

    void AddPadding() {
    	AddHeight(padding);
    }

    void AddHeight(float height) {
    	lastComponentY -= height;
    }

    void SetupTitle() {
		if(dialogSetting.haveTitle) {
			AddPadding();
			title_Label = AddLabel(dialogUpperJoint_T).SetText(dialogSetting.title).SetSize(10).SetTextAnchor(TextAnchor.UpperCenter).SetColor(mainLabelColor);
	    	title_Label.Commit();
	    	title_Label.localY = lastComponentY;
	    	AddHeight(title_Label.height);
			AddPadding();
			titleBreakLine_Sprite.dimensions = new Vector2(dialogSetting.dialogWidth - margin.left - margin.right, titleBreakLine_Sprite.dimensions.y);
			titleBreakLine_Sprite.transform.localPosition = new Vector3(0, lastComponentY, 0);
			AddPadding(); 
		} else {
			// With no title, no padding is consumed and the break line is hidden.
			titleBreakLine_Sprite.gameObject.SetActive(false);
		}
    }

    void SetupSubTitle() {
    	if(dialogSetting.haveSubTitle) {
    		AddPadding();

    		var setting = new ScrollLabel.Setting(dialogSetting.subTitle, 7, 360, dialogSetting.dialogWidth - margin.left - margin.right);
            setting.padding = new RectOffset(40,40,20,20);
            setting.color = subColor;

            var innerBarScrollBar = PrefabLoader.Load<DialogInnerFrameScrollBar>(PrefabID.DialogInnerFrameScrollBar_Prefab, dialogUpperJoint_T);
            // The scroll bar sits 8 units inside the right edge of the subtitle area and 8 below
            // its top.
            innerBarScrollBar.Setup(358 - 14);
            innerBarScrollBar.transform.localPosition = new Vector3(setting.width/2 - 8, lastComponentY - 8, innerBarScrollBar.transform.localPosition.z);

    		subTitle_ScrollLable = ScrollLabel.Create(setting, dialogUpperJoint_T, innerBarScrollBar);
            // The background is 5 units taller than the label, raised 2.5 and pushed back to z 5.
            descriptionBackground_Sprite.dimensions = new Vector2(setting.width, subTitle_ScrollLable.height + 5);
    		subTitle_ScrollLable.localY = lastComponentY;
    		descriptionBackground_Sprite.transform.localPosition = new Vector3(0, lastComponentY + 2.5f, 5);
    		AddHeight(subTitle_ScrollLable.height);
    		
    		AddPadding();
    	} else {
    	    descriptionBackground_Sprite.gameObject.SetActive(false);
    	}
    }

    void SetupObject() {
    	if(dialogSetting.dialogObject == null)
    		return;

    	GameObject go = null;
    	if(dialogSetting.dialogObjectShouldNew) {
    		// When the object is not cloned, the caller's own GameObject is reparented into the
    		// dialog.
    		go = (GameObject)GameObject.Instantiate(dialogSetting.dialogObject);
    	} else {
    		go = dialogSetting.dialogObject;
    	}

    	dialogObjectUIC = go.GetComponent<UIComponent>();
    	if(dialogObjectUIC == null) {
    		// An object without a UIComponent is destroyed, even when it is the caller's own
    		// object, and adds no height.
    		Debug.LogError("Add dialog object fail, target not a UIComponent");
    		GameObject.DestroyObject(go);
    	} else {
	    	dialogObjectUIC.transform.parent = dialogUpperJoint_T;
	    	dialogObjectUIC.localScale = dialogSetting.dialogObjectScale;
	    	var bc = go.GetComponent<BoxCollider>();
	    	if(bc != null) {
	    		// This puts the collider's top edge at the cursor. Example: size.y 200, center.y
	    		// 10, scale 0.5 and cursor -50 give localY -50 - 50 - 5 = -105, and 100 of height
	    		// is consumed; an object with no BoxCollider takes up no height.
	    		dialogObjectUIC.localY = lastComponentY - bc.size.y * dialogSetting.dialogObjectScale/2 - bc.center.y * dialogSetting.dialogObjectScale;
	    		dialogObjectUIC.localX = - bc.center.x * dialogSetting.dialogObjectScale;
	    		AddHeight(bc.size.y * dialogSetting.dialogObjectScale);
	    	}
	    }
	}

    void SetupButtons() {
    	if(dialogSetting.haveButtons) {
    		buttonDict = new Dictionary<GrowButton, Action>();
    		dialogSetting.buttonSettings.ForEach(
    			(buttonSetting)=> {
    				AddPadding();
					var button = GrowButton.Create(dialogUpperJoint_T);
					button.SetAnchor(AnchorIds.TOP_CENTER).SetSize(new Vector2(dialogSetting.dialogWidth - margin.left - margin.right, 90)).SetText(buttonSetting.title, buttonSetting.titleColor, 9.5f).SetBackgroundSprite(buttonSetting.buttonSprite, buttonSetting.buttonHoverSprite).Commit();
					button.localY = lastComponentY;
					// Each button maps to a wrapper that applies its autoClose rule; the lambda
					// parameter gives every wrapper its own buttonSetting.
					buttonDict.Add(button, ()=> {
						if(buttonSetting.autoClose) {
							Dismiss(()=> {
								buttonSetting.action();
							}, false);
						} else {
							buttonSetting.action();
						}
					});
					AddHeight(90);
    			}
    		);
    		AddPadding();
    	}
    }

    void SetupCancelButton() {
    	if(dialogSetting.cancelAction != null) {
    		cancelButton.SetActive(true);
    		// Sits 25 units in from the right edge and 25 down.
    		cancelButton.localX = dialogSetting.dialogWidth/2 - 25;
    		cancelButton.localY = -25;
    	} else {
    		cancelButton.SetActive(false);
    	}
    }

    void SetupDialogIcon() {
    	if(string.IsNullOrEmpty(dialogSetting.dialogIconSpriteName)) {
    		dialogIconJoint_T.gameObject.SetActive(false);
    	} else {
    		dialogIconSprite.SetSprite(dialogSetting.dialogIconSpriteName);
    		dialogIconSprite.scale = new Vector3(dialogSetting.dialogIconScale, dialogSetting.dialogIconScale, dialogSetting.dialogIconScale);
    		dialogIconSprite.transform.localPosition = new Vector3(0, dialogSetting.dialogIconOffsetY, 0);
    		// The icon joint sits on the panel's left edge, 40 down; the sprite inside it is
    		// lifted by dialogIconOffsetY.
    		dialogIconJoint_T.localPosition = new Vector3(-(dialogSetting.dialogWidth / 2), -40, 0);
    		dialogIconJoint_T.gameObject.SetActive(true);
    	}
    }

    /// <summary>
    /// Raw events go only to the subtitle, so it can scroll.
    /// </summary>
    public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
    	if(subTitle_ScrollLable != null) {
    		subTitle_ScrollLable.OnButtonEvent(button, buttonEventId, touchEvent);
    	}
    }

    /// <summary>
    /// The order of checks is stacked buttons, then the cancel button, then the setting's dispatch
    /// handlers and the base handler. After a button or cancel tap, GoBusy ignores further taps for
    /// a while, so a tap during the walk-out cannot fire twice.
    /// </summary>
    public override void OnButtonTap (Button button) {
    	if(isBusy) {
    		return;
    	}

    	GrowButton growButton = button.GetComponent<GrowButton>();
    	if(growButton != null && buttonDict.ContainsKey(growButton)) {
    		AudioManager.sfx.Play(SfxIds.UI_TAP);
    		buttonDict[growButton]();
    		GoBusy();
    	} else {
	    	if((button == cancelButton) && dialogSetting.cancelAction != null) {
	    		AudioManager.sfx.Play(SfxIds.DIALOG_POPDOWN);
	    		Dismiss(()=> {dialogSetting.cancelAction();}, true);
	    		GoBusy();
	    	} else {
	    		if(dialogSetting.onButtonTapDepatchAction != null)
	    			dialogSetting.onButtonTapDepatchAction(button);
	    		base.OnButtonTap(button);
	    	}
    	}
    }

    void GoBusy() {
    	isBusy = true;
    	// Busy clears when the delay of 2 given to Common.RunDelayAction has elapsed.
    	Common.RunDelayAction(()=> {isBusy = false;}, 2);
    }

    void SetupPanel() {
    	// The cursor's total depth becomes the panel height, and the mask covers the whole canvas
    	// plus 2 units.
    	background_Sprite.dimensions = new Vector2(dialogSetting.dialogWidth, Mathf.Abs(lastComponentY));
    	mask_Sprite.dimensions = new Vector2(canvasWidth + 2, canvasHeight + 2);
    	// Raising the joint by half the height lets content laid out downward from 0 span the
    	// background; a 400-high panel puts the joint at y 200.
    	dialogUpperJoint_T.localPosition = new Vector3(0, background_Sprite.dimensions.y/2, 0);
    	drawOrder = 10;
    }

    public override void OnWalkInOut (float offset) {
    	base.OnWalkInOut(offset);
    	// Scale eases from 0 to 1 with overshoot, while the backdrop darkens to at most 70%
    	// opacity.
    	var scale = Easing.EaseOutBack(0, 1, offset);
    	dialogCenterJoint_T.localScale = new Vector3(scale, scale, scale);
    	mask_Sprite.color = new Color(0, 0, 0, offset * 0.7f);
    }

    public void Show(Transform parent) {
    	transform.parent = parent;
    	transform.localScale = Vector3.one;
    	transform.localPosition = Vector3.zero;
    	// The content starts at zero scale so that the walk-in grows it. The 0.35 walk-in calls
    	// onAfterShow when it ends and clears it if it is one-time.
    	dialogCenterJoint_T.localScale = Vector3.zero;
    	AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);
    	WalkIn(()=> {
    		if(dialogSetting.onAfterShow != null) {
    			dialogSetting.onAfterShow();

    			if(dialogSetting.isOneTimeAfterShowAction)
    				dialogSetting.SetAfterShowAction(null, true);
    		}
    	}, 0.25f * 1.4f);
    }

    public void Dismiss(Action onComplete, bool isBack = false) {
		// onComplete runs before the object is destroyed, after a 0.2 walk-out.
		WalkOut(()=> {
			if(onComplete != null) {
				onComplete();
			}
			GameObject.DestroyObject(gameObject);
		}, 0.2f);
    }
}
