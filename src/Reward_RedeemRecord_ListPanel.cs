/*
 * Builds the scrolling list of redeem records. Setup only stores the list settings, so it must run
 * before the first Refresh. Each Refresh rebuilds the row data from runtime redeem codes, creates
 * the list area on the first call, and rebuilds the list area from the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Reward_RedeemRecord_ListPanel : UIComponent {
	public Transform mainJoint_T;
	private ListArea listArea;
	private List<Reward_RedeemRecord_ListData> listDatas = new List<Reward_RedeemRecord_ListData>();
	private float listHeight;
	private Color mainColor = UIConfig.titleTextColor;

	private ListArea.Setting listSetting;

	public void Setup(float listHeight) {
		this.listSetting = new ListArea.Setting { 
			direction = Direction.VERTICAL,
			canvasSize = new Vector2(720.0f, listHeight),
			scrollBar = null,
			padding = new RectOffset(20, 20, 5, 5),
			itemPrefabId = PrefabID.Reward_RedeemRecord_ListItem_Prefab
		};
	}

	private void RefreshListData() {
		this.listDatas = new List<Reward_RedeemRecord_ListData>();
		var i = 0;

		// Only records whose gameRedeemCode is valid are listed. Row indexes are assigned after
		// sorting, starting at 0.
		var redeemRecords = Game.runtimeData.redeemCodes.Values.ToList().FindAll(x => x.gameRedeemCode.isValid);
		// The order is descending, comparing y to x. For example, a claim at timestamp 200 comes
		// before one at 100.
		redeemRecords.Sort((x, y) => y.claimTime.unixTimeStamp.CompareTo(x.claimTime.unixTimeStamp));
		redeemRecords.ForEach((Data.RedeemRecord redeemCodeRecord) => {
			this.listDatas.Add(new Reward_RedeemRecord_ListData { 
				index = i,
				redeemRecord = redeemCodeRecord
			});
			i++;
		});
	}

	public void Refresh() {
		this.RefreshListData();
		if(this.listArea == null) {
			this.listArea = ListArea.Create(listSetting, this.mainJoint_T);
		}
		listArea.Build(this.listDatas.ToArray());
		// Mask sorting orders are reapplied after every Build.
		listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
		listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
	}

	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		if(listArea != null) listArea.OnButtonEvent (button, buttonEventId, touchEvent);
	}

}
