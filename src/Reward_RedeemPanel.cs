/*
 * Builds and shows the redeem-code screen. A coroutine puts the content at the start of its
 * walk-in easing, wires the input control to refresh the list, sizes the background and creates
 * the header and empty-state labels once each. It then instantiates the record list panel and
 * requests the redeem records from the server. The panel walks in only after that reply arrives.
 * Refresh rebuilds the list and toggles the empty-state joint from the runtime redeem codes.
 * Button events go on to the list panel, and taps go to the input control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Reward_RedeemPanel : UIComponent {
	public Transform mainJoint_T;
	public Transform containerJoint_T;
	public Transform noRecordJoint_T;

	public GameObject listPanel_Prefab;
	private Reward_RedeemRecord_ListPanel listPanel;

	public tk2dSlicedSprite backgroundSprite;
	public Reward_Redeem_InputControl inputControl;

	/// <summary>
	/// This is the canvas height less 160. The list below gets what is left after its 220 offset
	/// and a 20 margin.
	/// </summary>
	public float contentHeight { 
		get { return canvasHeight - 160.0f; }  
	}

	private Color headerTextColor = Common.HexToColor("#5f4635");
	private Color mainTextColor = UIConfig.titleTextColor;
	private Color lightColor = Common.HexToColor("#ffffff");
	private Label[] labels =  new Label[10];

	public void SetupAndShow(Action onComplete) {
		StartCoroutine(_SetupAndShow(onComplete));
	}

	public IEnumerator _SetupAndShow(Action onComplete) {
		// Offset 0 places mainJoint_T at the start of the walk-in easing before anything is built
		// or shown.
		OnWalkInOut(0);
		yield return null;

		inputControl.Setup(() => {
			Refresh();
		});

		backgroundSprite.dimensions = new Vector2(720.0f, contentHeight);

		// A label is created only when its slot is empty, so a repeat run of the coroutine reuses
		// the existing labels.
		if(labels[0] == null) {
			labels[0] = AddLabel(containerJoint_T).SetPosition(260, -200.0f).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(headerTextColor).SetBold(true).SetText($"@ui.reward.redeem.list.header.code").Commit();
		}

		if(labels[1] == null) {
			labels[1] = AddLabel(containerJoint_T).SetPosition(600, -200.0f).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(headerTextColor).SetBold(true).SetText($"@ui.reward.redeem.list.header.date").Commit();
		}

		if(labels[2] == null) {
			labels[2] = AddLabel(containerJoint_T).SetPosition(120, -50.0f).SetSize(5.0f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(lightColor).SetBold(true).SetText($"@ui.reward.redeem.title")
				.SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
		}

		if(labels[3] == null) {
			labels[3] = AddLabel(noRecordJoint_T).SetPosition(330, 0.0f).SetSize(5.0f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(lightColor).SetBold(true).SetText($"@ui.reward.redeem.norecord.title")
				.SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
		}

		yield return null;

		listPanel = Common.InstantiateAt<Reward_RedeemRecord_ListPanel>(listPanel_Prefab, containerJoint_T);
		listPanel.localY = -220.0f;
		// Example: a canvas height of 1280 gives a contentHeight of 1120 and a list height of 1120
		// - 220 - 20 = 880.
		listPanel.Setup(contentHeight - 220.0f - 20.0f);
		// This is set after the labels exist, because the setter only updates label slots that are
		// non-null. It does not reach the list panel.
		this.drawOrder = 20;

		yield return null;

		// WalkIn and onComplete run only from this request's callback, so the screen stays hidden
		// until the records arrive.
		new API.Reward.RedeemGetRecord(() => {
			Refresh();
			this.WalkIn(onComplete, 0.3f);
		}).Request(true);
	}

	/// <summary>
	/// The setter is write-only. Sprites take the value, and each created label sits 30 above it.
	/// </summary>
	public int drawOrder {
		set {
			spritesDrawOrder = value;
			for(var i=0; i<labels.Length; i++) {
				if(labels[i] != null) {
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}

	private void Refresh() {
		if(listPanel != null) listPanel.Refresh();
		// The empty-state message depends on the count of all runtime redeem codes, including any
		// the list panel filters out as invalid.
		noRecordJoint_T.gameObject.SetActive(Game.runtimeData.redeemCodes.Count <= 0);
	}

	public override void OnWalkInOut(float offset) {
		this.mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720.0f, 0.0f, offset), 0.0f, 0.0f);
	}

	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		base.OnButtonEvent(button, buttonEventId, touchEvent);
		// listPanel is null until the coroutine instantiates it, so events before then are only
		// handled by the base class.
		if(listPanel != null) listPanel.OnButtonEvent(button, buttonEventId, touchEvent);
	}
		
	public override void OnButtonTap(Button button) {
		inputControl.OnButtonTap(button);
	}

}
