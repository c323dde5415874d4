/*
 * Shows the Facebook friends screen. The coroutine builds a hidden avatar and share button, the
 * header labels and the list panel, then loads friends before walking in. A fresh fetch happens
 * when no fetch time is stored or the last one is more than 120 seconds old; otherwise cached
 * runtime data is used. A failed fetch first retries once through a new Facebook login. If the
 * login or the retry fails, an error dialog appears whose OK runs onFail. Refresh updates the
 * list, fills and shows the header, and creates or destroys the no-friend panel from the filtered
 * friend count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Social_FacebookPanel : UIComponent {
	public Transform mainJoint_T;
	public Transform containerJoint_T;

	public GameObject listPanel_Prefab;
	private Social_Facebook_ListPanel listPanel;

	public Transform userAvatarJoint_T;
	private UserAvatar userAvatar;

	public tk2dSlicedSprite backgroundSprite;

	private GrowButton facebookShare_Button;

	public float contentHeight { 
		get { return canvasHeight - 160.0f; }  
	}

	public GameObject noFriendPanel_Prefab;
	private Social_FacebookNoFriend noFriendPanel;

	private Color headerTextColor = Common.HexToColor("#afc5f4");
	private Color mainTextColor = UIConfig.titleTextColor;
	private Label[] labels =  new Label[10];

	public void SetupAndShow(Action onComplete, Action onFail) {
		StartCoroutine(_SetupAndShow(onComplete, onFail));
	}

	public IEnumerator _SetupAndShow(Action onComplete, Action onFail) {
		OnWalkInOut(0);
		yield return null;

		// The avatar and share button stay hidden until ResetHeader runs on the first Refresh.
		userAvatar = UserAvatar.Create(userAvatarJoint_T, 1.0f);
		userAvatar.SetActive(false);

		facebookShare_Button = GrowButton.Create(containerJoint_T)
			.SetText($"@ui.social.nofriend.facebookshare.title", new Color(1.0f, 1.0f, 1.0f), 6.2f)
			.SetBackgroundSprite("GrowButton_Facebook", "GrowButton_FacebookHover").SetSize(200, 60)
			.SetIcon("facebookIcon", 55.0f, 0.5f)
			.SetAnchor(AnchorIds.MIDDLE_RIGHT);
		facebookShare_Button.localX = 695.0f;
		facebookShare_Button.localY = -55.0f;
		facebookShare_Button.SetActive(false);

		if(labels[0] == null) {
			labels[0] = AddLabel(containerJoint_T).SetPosition(280, -120.0f).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(headerTextColor).SetBold(true).SetText($"@ui.social.list.header.facebookFriend").Commit();
		}

		if(labels[1] == null) {
			labels[1] = AddLabel(containerJoint_T).SetPosition(600, -120.0f).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(headerTextColor).SetBold(true).SetText($"@ui.social.list.header.facebookFriendAdd").Commit();
		}

		// Slots 5 and 6 are left without text here; ResetHeader fills them with the user name and
		// friend count.
		if(labels[5] == null) {
			labels[5] = AddLabel(containerJoint_T).SetPosition(140, -50.0f).SetSize(7.5f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(mainTextColor).SetBold(true);
		}

		if(labels[6] == null) {
			labels[6] = AddLabel(containerJoint_T).SetPosition(150, -55.0f).SetSize(5.5f).SetTextAnchor(TextAnchor.UpperLeft).SetColor(mainTextColor);
		}

		backgroundSprite.dimensions = new Vector2(720.0f, contentHeight);
		// This is set before listPanel exists. The setter needs userAvatar and
		// facebookShare_Button, both created above.
		this.drawOrder = 20;
		yield return null;

		listPanel = Common.InstantiateAt<Social_Facebook_ListPanel>(listPanel_Prefab, containerJoint_T);
		// Example: a contentHeight of 1120 gives a list height of 1120 - 140 - 20 = 960.
		listPanel.Setup(contentHeight - 140.0f - 20.0f);
		listPanel.localY = -140.0f;
		yield return null;

		// isRetry false allows one login-and-retry if the fetch fails.
		LoadFacebookFriendList(false, () => {
			this.WalkIn(onComplete, 0.3f);
		}, onFail);

	}

	/// <summary>
	/// onComplete runs after Refresh on both the fetched and the cached path. onFail runs only from
	/// the error dialog's OK button.
	/// </summary>
	private void LoadFacebookFriendList(bool isRetry, Action onComplete, Action onFail) {

		//fbfriend 2분 캐시.
		if(Game.runtimeData.lastFacebookFriendUpdateTime == null || Game.runtimeData.lastFacebookFriendUpdateTime.GetSecondFromNow() > 120f) {

			DialogController.ShowLoading(null);
			FacebookController.GetFriendList((List<FacebookController.FacebookFriend> friendList) => {
				// The friends are stored and the view refreshed only after the loading dialog has
				// closed.
				DialogController.DismissCurrent(() => {
					// Recording the fetch time lets calls within the next 120 seconds skip the
					// fetch.
					Game.runtimeData.lastFacebookFriendUpdateTime = new ITime();
					Game.runtimeData.UpdateFacebookFriends(friendList);
					Refresh();

					onComplete();
				});
			}, () => {

				var ds = new DialogSetting();
				ds.SetTitle("@error.facebooklogin.title");
				ds.SetSubTitle($"@error.facebooklogin.message");
				ds.SetDialogIcon("UI_Icon_Facebook", 1.0f);
				ds.AddButton("@button.ok", onFail, true);

				// On the first failure the player is sent through login again and the load repeats
				// with isRetry true. A second failure therefore shows the dialog instead of
				// retrying again.
				if(isRetry == false) {
					FacebookController.FacebookLogin(() => {
						LoadFacebookFriendList(true, onComplete, onFail);
					}, () => {
						DialogController.Show(ds);
					});

				} else {
					DialogController.Show(ds);
				}
			});
		} else {
			Refresh();
			onComplete();
		}
	}
	private void ShowNoFriendPanel(bool show) {
		if(show) {
			if(noFriendPanel == null) {

				// The panel is created only when none exists. An x of 360 is half the 720 content
				// width, and y -140 matches the list's offset.
				noFriendPanel = this.InstantiateAt<Social_FacebookNoFriend>(noFriendPanel_Prefab, containerJoint_T);
				noFriendPanel.Setup();
				noFriendPanel.localX = 360.0f;
				noFriendPanel.localY = -140.0f;
				noFriendPanel.drawOrder = 100;

			}
		} else {
			if(noFriendPanel != null) { 
				UnityEngine.Object.DestroyObject(noFriendPanel.gameObject);
			}
		}
	}

	private void ResetHeader() {
		userAvatar.SetAvatar(Game.runtimeData.user);
		userAvatar.SetActive(true);

		labels[5].SetText(Game.runtimeData.user.name).Commit();
		// The filtered friend count is placed into the @num slot.
		labels[6].SetText("ui.social.facebook.friend.count", "@num", Game.runtimeData.filteredFacebookFriends.Count).Commit();
		facebookShare_Button.SetActive(true);
	}

	private void OnUserInfoUpdateBC() {
		this.Refresh();
	}

	public void Refresh() {
		if(listPanel != null) listPanel.Refresh();
		ResetHeader();
		// The no-friend panel is shown when the filtered friend count is zero and removed
		// otherwise.
		ShowNoFriendPanel(Game.runtimeData.filteredFacebookFriends.Count <= 0);
	}


	public override void OnWalkInOut(float offset) {
		// This goes through the walkInOut setter, which slides mainJoint_T between 720 and 0.
		this.walkInOut = offset;
	}

	public float walkInOut {
		set {
	 		this.mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720.0f, 0.0f, value), 0.0f, 0.0f);
		}
	}

	public int drawOrder {
		set {
			spritesDrawOrder = value;

			// userAvatar and facebookShare_Button must already exist when this is set.
			userAvatar.drawOrder = value + 30;
			facebookShare_Button.SetDrawOrder(value + 30, DrawLayerIds.DEFAULT).Commit();

			for(var i=0; i<labels.Length; i++) {
				if(labels[i] != null) {
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}

	public override void OnButtonTap(Button button) {
		// Both the share button and the no-friend panel's invite button open the invite flow. The
		// loading dialog is dismissed on either outcome.
		if(button == facebookShare_Button || (noFriendPanel != null && button == noFriendPanel.facebookAppRequestButton)) {
			DialogController.ShowLoading(() => {
				FacebookController.InviteFriends(() => {
					DialogController.DismissCurrent(null);
				}, () => {
					DialogController.DismissCurrent(null);
				});
			});
		}
	}
		
	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		base.OnButtonEvent(button, buttonEventId, touchEvent);
		listPanel.OnButtonEvent(button, buttonEventId, touchEvent);
	}

}
