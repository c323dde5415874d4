/*
 * Shows a modal list of online friends from which the player picks who to invite to a team match,
 * and hands the picks back as GameInvitation objects through a callback. Setup builds the labels
 * and the Next button, and it must run before Show. Show resets the shared
 * Game.runtimeData.selectedFriends and lists each online friend whose searchKey is not in the
 * filter. It then opens the list, or shows a dialog when no slot or no friend is left. Taps are
 * ignored while isBusy is true. Cancel and Next both walk out, call their callback and destroy the
 * panel.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Data;

public class Lobby_FriendSelection_Panel : UIComponent {
	public Transform centerJoint_T;
	public Transform mainJoint_T;

	private Label titleLabel;
	private Label subtitleLabel;
	public Button cancelButton;
	private GrowButton nextButton;
	public tk2dSlicedSprite backgroundMask;
	private ListArea listArea;

	private System.Action<List<Data.GameInvitation>> onSelected;
	private System.Action onCancel;

	private Color mainColor = UIConfig.contentTextColor_Brown;
	private Color subColor = Common.HexToColor("#837058");
	private List<FriendSelection_ListData> friendListDatas = new List<FriendSelection_ListData>();

	/// <summary>
	/// Starts true, so taps and touch events are dropped until Show finishes the walk-in. Cancel
	/// and Next set it back to true, and the panel is destroyed after that.
	/// </summary>
	public bool isBusy = true;

	public void Setup () {
		titleLabel = Label.Create(mainJoint_T).SetSize(9f).SetTextAnchor(TextAnchor.LowerCenter).SetColor(mainColor);
		subtitleLabel = Label.Create(mainJoint_T).SetSize(6f).SetTextAnchor(TextAnchor.UpperCenter).SetColor(subColor);

		nextButton = GrowButton.Create(mainJoint_T).SetTextSize(7f).SetSize(600f, 80f).SetAnchor(AnchorIds.MIDDLE_CENTER);

		titleLabel.SetText("@ui.teamMatch.invitation.title").Commit();
		titleLabel.localY = -65f;
		subtitleLabel.localY = -75f;
		nextButton.SetTextColor(Common.HexToColor("#a19688")).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
		nextButton.isEnable = false;
		nextButton.localY = -605f;

		// Covers the whole canvas plus 2 units in each dimension. OnWalkInOut fades this mask to
		// dim what lies behind the panel.
		backgroundMask.dimensions = new Vector2(canvasWidth + 2f, canvasHeight + 2f);


		// With 1000, the mask draws at 999, the sprites at 1000, and the labels and Next button at
		// 1010. Show later puts the list's top and bottom masks at 1050, above all of these.
		drawOrder = 1000;
		// A fresh dictionary is created here, so Show can call Clear on it only after Setup has
		// run.
		Game.runtimeData.selectedFriends = new Dictionary<int, Data.Friend>();
		// Refresh runs here before Show with an empty filter, so the subtitle first shows the full
		// Config.maxInvitation as remaining.
		Refresh();
		OnWalkInOut(0f);
	}

	/// <summary>
	/// Gives the slots left after the filtered players. For example, a config limit of 4 with 1
	/// filtered id gives 3. It is zero or negative when the filter uses up the limit.
	/// </summary>
	int maxInvitation {
		get { return (int)Game.Config.maxInvitation - filtered.Count; }
	}

	private List<int> filtered = new List<int>();

	public void Show (System.Action<List<Data.GameInvitation>> onSelected, System.Action onCancel, List<int> _filtered = null) {
		this.onSelected = onSelected;
		this.onCancel = onCancel;
		// A null filter becomes an empty list, so the Contains and Count calls below still work.
		this.filtered = _filtered == null ? new List<int>() : _filtered;

		AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);

		Game.runtimeData.selectedFriends.Clear();
		friendListDatas = new List<FriendSelection_ListData>();
		int row = 0;
		Game.runtimeData.ownedOnlineFriends.Values.ToList().ForEach((friend) => {
			if (!filtered.Contains(friend.searchKey)) {
				friendListDatas.Add(new FriendSelection_ListData() {
					index = row,
					friend = friend
				});
				row++;
			}
		});

		// The filtered players already use every slot, so a dialog reports the limit. Its OK
		// button destroys the panel and reports a cancel.
		if (maxInvitation <= 0) {
			DialogSetting setting = new DialogSetting();
			setting.SetTitle("@ui.teamMatch.host.friendLimited.title");
			setting.SetSubTitle(
				"@ui.teamMatch.host.friendLimited.description" +
				"#@num#" + Game.Config.maxInvitation + "#");
			setting.SetDialogIcon("UI_Icon_PrivateRoom");

			setting.AddButton("@button.ok", () => {
				DestroyObject(gameObject);
				onCancel();
			}, true);

			DialogController.Show(setting);
		} else 
		if (friendListDatas.Count == 0) {
			DialogSetting setting = new DialogSetting();
			setting.SetTitle(filtered.Count == 0 ? "@ui.teamMatch.host.nofriends.title" : "@ui.teamMatch.host.nofriends.title2");
			setting.SetSubTitle(filtered.Count == 0 ? "@ui.teamMatch.host.nofriends.description" : "@ui.teamMatch.host.nofriends.description2");
			setting.SetDialogIcon("UI_Icon_PrivateRoom");

			setting.AddButton("@button.ok", () => {
				DestroyObject(gameObject);
				onCancel();
			}, true);

			DialogController.Show(setting);
		} else {
			var listAreaSetting = new ListArea.Setting {
				direction = Direction.VERTICAL,
				canvasSize = new Vector2(600, 430),
				scrollBar = null,
				padding = new RectOffset(0, 0, 20, 20),
				itemPrefabId = PrefabID.FriendSelection_ListItem_Prefab,
				onListItemTapped = (index, listData, listObject) => {
					// isSelected holds the state before the tap, so both checks act on the old
					// value. An unselected row is selected only while maxInvitation exceeds the
					// selected count. A selected row always ends up deselected. For example, with
					// a limit of 3 and 3 friends selected, tapping an unselected row does nothing.
					bool isSelected = ((FriendSelection_ListData)listData).isSelected;

					if (maxInvitation > Game.runtimeData.selectedFriends.Count) {
						((FriendSelection_ListData)listData).isSelected = !isSelected;
						Refresh();
					}
					if (isSelected) {
						((FriendSelection_ListData)listData).isSelected = !isSelected;
						Refresh();
					}
				}
			};
			listArea = ListArea.Create(listAreaSetting, mainJoint_T);
			listArea.Build(friendListDatas.ToArray());

			listArea.topMask.GetComponent<Renderer>().sortingOrder = 1050;
			listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 1050;

			listArea.localX = -300f;
			listArea.localY = -120f;

			// Only the list case clears isBusy. In both dialog cases the panel stays busy until it
			// is destroyed.
			WalkIn(() => isBusy = false);
		}
	}

	public override void OnButtonTap (Button button) {
		if (isBusy) return;
		base.OnButtonTap(button);

		if (button == cancelButton) {
			isBusy = true;
			WalkOut(() => {
				onCancel();
				DestroyObject(gameObject);
			});
		}

		// isBusy is set here, so a second tap during the walk-out is ignored.
		if (button == nextButton) {
			isBusy = true;
			AudioManager.sfx.Play(SfxIds.UI_MATCH_MAKE);
			WalkOut(() => {
				// Builds one GameInvitation per selected friend, then clears the shared selection
				// before handing the list on, so nothing carries over to the next Show.
				var res = new List<Data.GameInvitation>();
				foreach (var f in Game.runtimeData.selectedFriends.Values) {
					res.Add(new Data.GameInvitation(f));
				}
				Game.runtimeData.selectedFriends.Clear();
				onSelected(res);
				DestroyObject(gameObject);
			});
		}
	}

	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		if (isBusy) return;

		// listArea exists only when Show took the list branch, so touch events are forwarded only
		// then.
		if (listArea != null) {
			listArea.OnButtonEvent(button, buttonEventId, touchEvent);
		}
	}

	/// <summary>
	/// Redraws everything that depends on the selection count. Next is yellow and enabled once at
	/// least one friend is chosen, and brown and disabled at zero. Each built row is reset, and the
	/// subtitle is updated.
	/// </summary>
	void Refresh () {
		nextButton.SetText("@ui.teamMatch.invitation.action#@num#" + Game.runtimeData.selectedFriends.Count + "#");
		if (Game.runtimeData.selectedFriends.Count > 0) {
			nextButton.SetTextColor(new Color(0.3f, 0.2f, 0)).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").Commit();
			nextButton.isEnable = true;
		} else {
			nextButton.SetTextColor(Common.HexToColor("#a19688")).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
			nextButton.isEnable = false;
		}

		foreach (var li in friendListDatas) {
			if (li != null && li.listObject != null) li.listObject.Reset();
		}

		// For example, with maxInvitation 3 and 3 friends selected, the value is 0, so the full
		// text shows the total of 3. With 1 selected, the subtitle shows 2 remaining.
		int remainInvitation = maxInvitation - Game.runtimeData.selectedFriends.Count;
		if (remainInvitation == 0) {
			subtitleLabel.SetText("@ui.teamMatch.invitation.description.full#@num#" + maxInvitation + "#").Commit();
		} else {
			subtitleLabel.SetText("@ui.teamMatch.invitation.description.1#@num#" + remainInvitation + "#").Commit();
		}
	}

	/// <summary>
	/// Must run after Setup creates the labels and Next button, because it writes their draw
	/// orders.
	/// </summary>
	public int drawOrder {
		set {
			backgroundMask.SortingOrder = value - 1;
			spritesDrawOrder = value;

			titleLabel.drawOrder = value + 10;
			subtitleLabel.drawOrder = value + 10;
			nextButton.SetDrawOrder(value + 10).Commit();
		}
	}

	public override void OnWalkInOut (float offset) {
		base.OnWalkInOut(offset);

		// Offset 0 gives scale 0 and a clear mask. Offset 1 gives full scale and a mask at 60
		// percent black.
		float scale = Easing.EaseOutBack(0f, 1f, offset);
		centerJoint_T.transform.localScale = new Vector3(scale, scale, scale);

		backgroundMask.color = new Color(0f, 0f, 0f, offset * 0.6f);
	}
}
