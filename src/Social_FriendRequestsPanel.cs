/*
 * Panel that lists incoming friend requests under a search header. SetupAndShow stores the
 * user-switch callback and starts a coroutine. The coroutine first moves the panel to its walk-out
 * position, then over several frames sets up the search controller, the background, the header
 * labels and the Social_FriendRequests_ListPanel. It clears the stored scroll and selection and
 * sends an API.Friend.List request, and the panel walks in only when that request calls back.
 * Refresh rebuilds the list and shows the no-invitation notice when there are no filtered
 * requests. Button events go to the base class and to the list, and taps go to the search
 * controller.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Data;
using API;

public class Social_FriendRequestsPanel : UIComponent
{
    #region Joint

    public Transform mainJoint_T;
	public Transform containerJoint_T;
    public Transform noInvitationJoint_T;

    #endregion

    #region Prefabs

    public GameObject listPanel_Prefab;

    #endregion


    #region Variables

	Color headerTextColor = Common.HexToColor("#5f4635");
    Color mainTextColor = UIConfig.titleTextColor;

    /// <summary>
    /// Ten slots, of which slots 0–2 and 5–9 are filled in _SetupAndShow. Slots 3 and 4 stay null,
    /// and the drawOrder loop skips nulls.
    /// </summary>
    Label[] labels = new Label[10];

    Social_FriendRequests_ListPanel listPanel;

    #endregion
    System.Action<BaseUser> onSwitchUser;

#region variable
    public tk2dSlicedSprite backgroundSprite;
    public Social_Search_InputPanel searchController;
    /// <summary>
    /// The canvas height minus 160. For example, a canvas of 1280 gives 1120 for the background,
    /// and the list then gets 1120 - 220 - 20 = 880.
    /// </summary>
    public float contentHeight
    {
        get
        {
            return canvasHeight - 160;
        }
    }
#endregion
    #region Setup
    /// <summary>
    /// This returns at once. onComplete fires only after the friend list request answers and the
    /// walk-in runs.
    /// </summary>
    public void SetupAndShow(Action<BaseUser> onSwitchUser, Action onComplete)
    {
        this.onSwitchUser = onSwitchUser;
        StartCoroutine( _SetupAndShow(onComplete)) ;
    }

	public IEnumerator _SetupAndShow(Action onComplete)
    {
            
        // The panel is placed at the offset-0 point of the 720→0 ease before anything is built.
        OnWalkInOut(0);
        // Each yield spreads the setup over separate frames.
        yield return null;
        searchController.Setup();
        backgroundSprite.dimensions = new Vector2(720, contentHeight);

        // The null checks stop duplicate labels from being created if the coroutine runs again.
        if(labels[0]==null)
        {
            labels[0] = AddLabel(containerJoint_T).SetPosition(260,-200).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(headerTextColor).SetBold(true).SetText("@ui.social.list.header.invitation").Commit();
        }
        if(labels[1]==null)
        {
            labels[1] = AddLabel(containerJoint_T).SetPosition(550,-200).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(headerTextColor).SetBold(true).SetText("@ui.social.friendrequest.accept.short").Commit();
        }
        if(labels[2]==null)
        {
            labels[2] = AddLabel(containerJoint_T).SetPosition(640,-200).SetSize(4.5f).SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(headerTextColor).SetBold(true).SetText("@ui.social.friendrequest.reject.short").Commit();
        }
        if(labels[5]==null)
        {
            labels[5] = AddLabel(containerJoint_T).SetPosition(140,-50).SetSize(7.5f).SetTextAnchor(TextAnchor.LowerLeft)
                .SetColor(mainTextColor).SetBold(true);
        }
        if(labels[6]==null)
        {
            labels[6] = AddLabel(containerJoint_T).SetPosition(150,-55).SetSize(5.5f).SetTextAnchor(TextAnchor.UpperLeft)
                .SetColor(mainTextColor);
        }
        if(labels[7]==null)
        {
            labels[7] = AddLabel(noInvitationJoint_T).SetPosition(0,-40).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(Common.HexToColor("#ffffff")).SetBold(true).SetText("@ui.social.friendrequest.norequest")
                .SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
        }
        if(labels[8]==null)
        {
            labels[8] = AddLabel(containerJoint_T).SetPosition(100,-50).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft)
                .SetColor(Common.HexToColor("#ffffff")).SetBold(true).SetText("@ui.social.search.subTitle")
                .SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
        }
        if(labels[9]==null)
        {
            // The player's own search key name is baked in when the label is created, and it is
            // not updated afterwards.
            labels[9] = AddLabel(containerJoint_T).SetPosition(680,-50).SetSize(5.0f).SetTextAnchor(TextAnchor.MiddleRight)
                .SetColor(Common.HexToColor("#f1e9db")).SetBold(true).SetText("@ui.social.search.subTitle.myUid", "@uid", Game.runtimeData.user.searchKeyObject.name)
                .SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
        }
        yield return null;
        listPanel = Common.InstantiateAt<Social_FriendRequests_ListPanel>(listPanel_Prefab, containerJoint_T);
        // The list starts 220 below the container. Its height leaves a 20-unit margin at the
        // bottom.
        listPanel.localY = -220;
        listPanel.Setup(contentHeight - 220 - 20, (Data.Friend friend) => {
            // The selected Friend is passed on as a BaseUser. onSwitchUser must not be null.
            onSwitchUser((BaseUser)friend);
        });

        // The stored scroll and the selected request id are reset, so the panel opens with no row
        // highlighted.
        Game.runtimeData.viewPref_socialFriendListScroll = Vector2.zero;
        Game.runtimeData.viewPref_socialFriendRequestListSelectedUserId = 0;
        yield return null;
        // The slide-in, lasting 0.3, waits for the list request to call back.
        new API.Friend.List(() => {
                WalkIn(onComplete, 0.3f);
        }, true).Request(true);
    }

    #endregion
	#region
	/// <summary>
	/// This property has a setter only. Panel sprites get the value, and every created label gets
	/// value + 30.
	/// </summary>
	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			for (int i = 0; i < labels.Length; i++)
			{
				if (labels[i] != null)
				{
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}

	#endregion
	
	#region 

    void OnUserInfoUpdateBC()
    {
        Refresh();
    }

	void Refresh()
	{
        // refresh list
        if(listPanel != null)
        {
            listPanel.Refresh();
        }
		// The no-invitation notice is shown when the count is zero or less and hidden otherwise.
		noInvitationJoint_T.gameObject.SetActive(Game.runtimeData.filteredFriendRequests.Count <= 0);
		// Draw order is applied again after a refresh, so the labels get 20 + 30 = 50.
		drawOrder = 20;
	}


    public override void OnWalkInOut(float offset)
    {
        // Only the x position changes, from 720 to 0 as the offset goes from 0 to 1; y and z stay
        // at 0.
        mainJoint_T.localPosition = new Vector3( Easing.EaseOutBack(720f, 0.0f, offset), 0.0f, 0f );
    }
    #endregion

    /// <summary>
    /// The base handler runs first, then the event is passed to the list if it exists.
    /// </summary>
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {  
        base.OnButtonEvent(button, buttonEventId, touchEvent);  
        if (listPanel != null)
        {
            listPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        }
    }

    /// <summary>
    /// Every tap goes to the search controller, and the base OnButtonTap is not called.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
       searchController.OnButtonTap(button);
    }
}
