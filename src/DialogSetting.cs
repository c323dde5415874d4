/*
 * Mutable description of one standard dialog: its title, subtitle, buttons, optional embedded
 * object, icon, cancel action and after-show callback. Callers fill it through the setters, hand
 * it to DialogController.Show, and DialogTemplate reads it when building the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogSetting {
	public string guid { get; private set; }
	public string title { get; private set; }
	public string subTitle { get; private set; }
	public bool haveTitle { get { return !string.IsNullOrEmpty(title);}}
	public bool haveSubTitle { get { return !string.IsNullOrEmpty(subTitle); }}
	public Action<Button> onButtonTapDepatchAction;
	public float dialogWidth = 800;
	public List<ButtonSetting> buttonSettings = new List<ButtonSetting>();
	public bool isOverridingDialog = true;
	public GameObject dialogObject;
	public bool dialogObjectShouldNew;
	public float dialogIconScale = 1f;
	public float dialogIconOffsetY  = 40f;
	public float dialogObjectScale  = 1f;
	public bool isOneTimeAfterShowAction = true;

	public DialogSetting() {
		// Gives each instance its own identifier.
		this.guid = Guid.NewGuid().ToString();
	}

	public void AddButton(ButtonSetting buttonSetting) {
		this.buttonSettings.Add(buttonSetting);
	}

	public void AddButton(string title, Action action = null, bool autoClose = true) {
		// A null action is replaced by a no-op, because the template invokes button actions
		// without checking for null.
		if(action == null) {action = ()=> {};}
		ButtonSetting buttonSetting = new ButtonSetting(title, action, autoClose);
		this.buttonSettings.Add(buttonSetting);
	}

	public bool haveButtons { get { return buttonSettings.Count > 0; }}

	public void AddButtonTapDepatchAction(Action<Button> action) {
		// Multicast: every registered handler receives taps that match neither a dialog button nor
		// the cancel button.
		onButtonTapDepatchAction += action;
	}

	public string dialogIconSpriteName { get; private set; }
	public void SetDialogIcon(string spriteName, float scale = 1) {
		dialogIconSpriteName = spriteName;
		dialogIconScale = scale;
	}

	/// <summary>
	/// A call with only a string binds to this overload and stores the text as given; the params
	/// overload below runs Translate.T first.
	/// </summary>
	public void SetTitle(string title) {
		this.title = title;
	}

	public void SetTitle(string title, params object[] replacments) {
		SetTitle(Translate.T(title, replacments));
	}

	public void SetSubTitle(string subTitle) {
		this.subTitle = subTitle;
	}

	public void SetSubTitle(string subTitle, params object[] replacments) {
		SetSubTitle(Translate.T(subTitle, replacments));
	}

	public Action cancelAction { get; private set; }
	public void SetCancelButton(Action action = null) {
		// The wrapper keeps cancelAction non-null even when no action is passed, and a non-null
		// cancelAction is what makes the template show its cancel button.
		cancelAction = ()=> {
			if(action != null)
				action();
		};
	}

	public void SetObject(GameObject gameObject, float scale = 1) {
		// Null is ignored and leaves any earlier object in place; dialogObjectShouldNew is
		// cleared, so the template uses this object itself rather than a clone.
		if(gameObject == null)
			return;
		dialogObject = gameObject;
		dialogObjectShouldNew = false;
		this.dialogObjectScale = scale;
	}

	public void SetObject(UIComponent uiComponent, float scale = 1) {
		if(uiComponent == null)
			return;
		dialogObject = uiComponent.gameObject;
		dialogObjectShouldNew = false;
		this.dialogObjectScale = scale;
	}

	public Action onAfterShow { get; private set; }
	/// <summary>
	/// When isOneTimeAction is true, the template clears this action after its first walk-in.
	/// </summary>
	public void SetAfterShowAction(Action onAfterShow, bool isOneTimeAction = true) {
		this.onAfterShow = onAfterShow;
		this.isOneTimeAfterShowAction = isOneTimeAction;
	}

	public class ButtonSetting {
		public string title;
		public Action action;
		public Color titleColor = new Color(0.3f, 0.2f, 0f);
		public string buttonSprite = "GrowButton_Yellow";
		public string buttonHoverSprite = "GrowButton_YellowHover";
		/// <summary>
		/// When true, the template dismisses the dialog first and runs the action once the walk-out
		/// ends; when false, the action runs at once and the dialog stays open.
		/// </summary>
		public bool autoClose = true;

		public ButtonSetting(string title, Action action, bool autoClose = true) {
			this.title = title;
			this.action = action;
			this.autoClose = autoClose;
		}

		public ButtonSetting(string title, Action action, string buttonSprite, string buttonHoverSprite, Color titleColor, bool autoClose = true) {
			this.title = title;
			this.action = action;
			this.buttonSprite = buttonSprite;
			this.buttonHoverSprite = buttonHoverSprite;
			this.titleColor = titleColor;
			this.autoClose = autoClose;
		}
	}
}
