/*
 * Shows a screen asking the player to bind a Facebook account. The coroutine puts the content at
 * its walk-in start, builds the login button and labels, sizes the background, sets the draw order
 * and walks in. Tapping the button logs in to Facebook and passes the access token to a bind
 * request. Its first callback calls the action passed to SetupAndShow. Its second callback clears
 * the Facebook session and shows the rebind dialog, and its third shows the login error. A failed
 * login shows that same login error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Social_FacebookBindPanel : UIComponent {
	public Transform mainJoint_T;
	public Transform containerJoint_T;
	public Transform innerJoint_T;
	public tk2dSlicedSprite backgroundSprite;

	private GrowButton facebookBindButton;
	public float contentHeight { 
		get { return canvasHeight - 160.0f; }  
	}

	private Color mainTextColor = Common.HexToColor("#ffffff");
	private Color titleColor = Common.HexToColor("#ffdd76");
	private Color subTitleColor = UIConfig.titleTextColor;
	private Label[] labels =  new Label[10];
	private Action onAfterBinded;

	/// <summary>
	/// onAfterBinded is stored before the coroutine starts so a later successful bind can call it.
	/// It must not be null by then.
	/// </summary>
	public void SetupAndShow(Action onComplete, Action onAfterBinded) {
		this.onAfterBinded = onAfterBinded;
		StartCoroutine(_SetupAndShow(onComplete));
	}

	public IEnumerator _SetupAndShow(Action onComplete) {
		OnWalkInOut(0);
		yield return null;

		facebookBindButton = GrowButton.Create(innerJoint_T);
		facebookBindButton.SetText($"@ui.social.facebooklogin.button", new Color(1.0f, 1.0f, 1.0f), 7.5f)
			.SetBackgroundSprite("GrowButton_Facebook", "GrowButton_FacebookHover")
			.SetIcon("facebookIcon", 70.0f, 0.55f)
			.SetSize(400, 70).SetAnchor(AnchorIds.MIDDLE_CENTER).Commit();
		// The position is set after Commit.
		facebookBindButton.localX = 0.0f;
		facebookBindButton.localY = -190.0f;

		if(labels[0] == null) {
			labels[0] = AddLabel(innerJoint_T).SetPosition(0.0f, -40.0f).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainTextColor).SetBold(true).SetText($"@ui.social.facebook.notBind.title")
				.SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
		}

		if(labels[1] == null) {
			labels[1] = AddLabel(innerJoint_T).SetPosition(0.0f, -145.0f).SetSize(7.5f).SetTextAnchor(TextAnchor.LowerCenter).SetColor(titleColor).SetBold(true).SetText($"@ui.social.facebooklogin.title")
				.SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
		}


		// Label slot 2 is left unused.
		if(labels[3] == null) {
			labels[3] = AddLabel(innerJoint_T).SetPosition(0.0f, -250.0f).SetSize(6.0f).SetTextAnchor(TextAnchor.UpperCenter).SetColor(subTitleColor).SetWordWarp(600).SetText($"@ui.social.facebooklogin.description").Commit();
		}

		backgroundSprite.dimensions = new Vector2(720.0f, contentHeight);
		// This must come after the button is created, because the drawOrder setter commits the
		// button's draw order directly.
		this.drawOrder = 20;
		yield return null;

		this.WalkIn(onComplete, 0.3f);

	}

	public override void OnButtonTap(Button button) {
		if(button == facebookBindButton) {
			FacebookController.FacebookLogin(() => {
				// The callbacks are, in order: bind success, the case that clears the Facebook
				// session and shows the rebind dialog, and failure.
				var api = new API.Facebook.Bind(FB.AccessToken, () => {
					onAfterBinded();
				}, () => {
					FacebookController.Clear();
					FacebookRebinded();
				}, () => {
					FacebookLoginFail();
				});
				api.Request(true);
			}, () => {
				FacebookLoginFail();
			});
		}
	}

	private void FacebookRebinded() {
		var ds = new DialogSetting();
		ds.SetTitle("@error.social.facebook.bind.title");
		ds.SetSubTitle($"@error.social.facebook.bind.description");
		ds.SetDialogIcon("UI_Icon_Facebook", 1.0f);
		ds.AddButton("@button.ok", null, true);
		DialogController.Show(ds);
	}

	private void FacebookLoginFail() {
		var ds = new DialogSetting();
		ds.SetTitle("@error.facebooklogin.title");
		ds.SetSubTitle($"@error.facebooklogin.message");
		ds.SetDialogIcon("UI_Icon_Facebook", 1.0f);
		ds.AddButton("@button.ok", null, true);
		DialogController.Show(ds);
	}

	/// <summary>
	/// This slides mainJoint_T along x, easing between 720 and 0 by offset.
	/// </summary>
	public override void OnWalkInOut(float offset) {
 		this.mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720.0f, 0.0f, offset), 0.0f, 0.0f);
	}

	/// <summary>
	/// The setter is write-only. The button and every created label sit 30 above the sprite order,
	/// and facebookBindButton must already exist.
	/// </summary>
	public int drawOrder {
		set {
			spritesDrawOrder = value;

			facebookBindButton.SetDrawOrder(value + 30, DrawLayerIds.DEFAULT).Commit();

			for(var i=0; i<labels.Length; i++) {
				if(labels[i] != null) {
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}
}
