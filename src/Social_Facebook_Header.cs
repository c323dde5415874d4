/*
 * Builds the header strip above the Facebook friend list and keeps it in step with runtime data.
 * Setup creates a title, a friend counter, an empty-list message and a share button under
 * mainJoint_T, then sets walkInOut to 0 so all of them start fully transparent. Refresh fills the
 * labels from the user's Facebook name and Game.runtimeData.filteredFacebookFriends, and it shows
 * the empty-list message only when that list has no entries. walkInOut fades every element
 * together. A tap on the button starts FacebookController.InviteFriends, and the outcome is
 * reported in a dialog. Setup must run before Refresh or walkInOut, because both use the labels
 * and button that Setup creates.
 */
using System;
using UnityEngine;
using API;
using Data;

public class Social_Facebook_Header : UIComponent
{
	public Transform mainJoint_T;

	private Label titleLabel;
	
	private Label counterLabel;

    private Label noFriendPlayingLabel;

    private GrowButton facebookBindButton;

    #region Colors
    /// <summary>
    /// The base colours are kept in fields so that walkInOut can rebuild them with a new alpha and
    /// still keep their RGB values.
    /// </summary>
    Color mainColor = UIConfig.titleTextColor;
    Color subColor = Common.HexToColor("#837058");
	#endregion

	#region Setup

    public void Setup()
    {
        // The title is anchored LowerLeft at y -70 and the counter UpperLeft at y -75, so the
        // title sits just above that point and the counter just below it.
        titleLabel = Label.Create(mainJoint_T).SetSize(7).SetTextAnchor(TextAnchor.LowerLeft).SetColor(mainColor);
        titleLabel.localX = 10;
        titleLabel.localY = -70;

        counterLabel = Label.Create(mainJoint_T).SetSize(6).SetTextAnchor(TextAnchor.UpperLeft).SetColor(subColor);
        counterLabel.localX = 10;
        counterLabel.localY = -75;

        noFriendPlayingLabel = Label.Create(mainJoint_T).SetSize(7).SetTextAnchor(TextAnchor.UpperLeft).SetColor(mainColor).SetWordWarp(400);
        noFriendPlayingLabel.localX = 10;
        noFriendPlayingLabel.localY = -110;
        noFriendPlayingLabel.SetText("@ui.social.facebook.list.empty").Commit();

        // localX and localY are set after Commit, and they place the button relative to its
        // MIDDLE_RIGHT anchor.
        facebookBindButton = GrowButton.Create(mainJoint_T);
        facebookBindButton.SetText("@ui.social.facebook.share", new Color(1,1,1), 7);
        facebookBindButton.SetBackgroundSprite("GrowButton_Facebook","GrowButton_FacebookHover");
        facebookBindButton.SetIcon("facebookIcon", 60, 0.5f);
        facebookBindButton.SetSize(160, 60);
        facebookBindButton.SetAnchor(AnchorIds.MIDDLE_RIGHT);
        facebookBindButton.Commit();
        facebookBindButton.localX = 410;
        facebookBindButton.localY = -35;
        
		// apply default values
        walkInOut = 0f;
    }
    #endregion

	public void Refresh()
	{
		// A comma is added after the user's Facebook name.
		titleLabel.SetText(Game.runtimeData.user.facebook.facebookName + ",").Commit();
		// The current friend count goes into the key string between '#' markers, after the @num
		// parameter name.
		counterLabel.SetText("@ui.social.facebook.friend.count#@num#" + Game.runtimeData.filteredFacebookFriends.Count + "#").Commit();

        // With one or more filtered friends the empty message is hidden; with zero friends it is
        // shown.
        if(Game.runtimeData.filteredFacebookFriends.Count > 0)
        {
            noFriendPlayingLabel.SetActive(false);
        }
        else
        {
            noFriendPlayingLabel.SetActive(true);
        }
	}
	#region Local Varialbe for GetSet

	/// <summary>
	/// This property has a setter only. The value is used as the alpha for every element. Each
	/// colour is rebuilt from the stored RGB, so repeated calls set the alpha and never compound
	/// it, e.g. 0.5 then 1.0 gives full opacity.
	/// </summary>
	public float walkInOut
	{
		set
		{
			spritesAlpha = value;

            titleLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
            counterLabel.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();
            noFriendPlayingLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
            facebookBindButton.alpha = value;
		}
	}

	#endregion

	/// <summary>
	/// Only the share button is handled here. Other buttons are ignored, and the base handler is
	/// not called.
	/// </summary>
	public override void OnButtonTap(Button button)
	{
        if ( button == facebookBindButton )
        {
            OnShareToFacebook();
        }
	}

    /// <summary>
    /// The two callbacks build the same dialog, with the same title and one OK button. Only the
    /// subtitle differs, and which callback runs is decided inside
    /// FacebookController.InviteFriends.
    /// </summary>
    public void OnShareToFacebook()
    {
        Action successCallback = () => {
            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@dialog.social.facebook.request.title");
            dialogSetting.SetSubTitle("@dialog.social.facebook.request.description.ok");
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };

        Action failBackCallback = () =>
        {
            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@dialog.social.facebook.request.title");
            dialogSetting.SetSubTitle("@dialog.social.facebook.request.description.fail");
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };

        FacebookController.InviteFriends(successCallback, failBackCallback);
    }
}
