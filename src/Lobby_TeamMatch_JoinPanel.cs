/*
 * Presents a single game invitation: the owner's avatar, a description, a room label with the
 * owner's name, and accept and reject buttons. Setup stores the invitation and the accept callback
 * and creates every element transparent. Accept passes the stored invitation to the callback.
 * Reject only records the invitation's hash in the shared runtime rejected list; this panel does
 * not close itself. Walk-in slides the content in from the left while fading it up, and walk-out
 * only fades it, both through OnWalkInOut.
 */
using UnityEngine;
using System;
using Data;

public class Lobby_TeamMatch_JoinPanel : UIComponent
{
    public Transform mainJoint_T;

    Label titleLabel;
    Label invitationLabel;
    GrowButton acceptButton;
    GrowButton rejectButton;

    [HideInInspector]
    public bool isListen = false;

    private System.Action<Data.GameInvitation> onAcceptMatch;
    private Data.GameInvitation invitation;

    private Color mainColor = UIConfig.titleTextColor;
    private Color subColor = UIConfig.titleTextColor;
    private UserAvatar ownerAvatar;

    public void Setup(Data.GameInvitation invitation, System.Action<Data.GameInvitation> onAcceptMatch)
    {
        this.invitation = invitation;
        this.onAcceptMatch = onAcceptMatch;

        ownerAvatar = UserAvatar.Create(mainJoint_T, 0.9f);
        // Setup must receive an invitation with a non-null owner, since the owner is read here and
        // for the room label.
        ownerAvatar.SetAvatar(invitation.owner);
        ownerAvatar.localX = 60f;
        ownerAvatar.localY = -90f;
        ownerAvatar.alpha = 0f;

        titleLabel = Label.Create(mainJoint_T).SetText("@ui.teamMatch.invitation.description").SetSize(6).SetTextAnchor(TextAnchor.UpperLeft).SetDrawOrder(1, DrawLayerIds.DEFAULT).SetColor(subColor * new Color(1f, 1f, 1f, 0f)).SetWordWarp(360);
        titleLabel.localX = 10f;
        titleLabel.localY = -5f;
        titleLabel.Commit();

        // The owner's name is joined into the text key between # markers, so the label is built
        // per invitation.
        invitationLabel = Label.Create(mainJoint_T).SetText("@ui.teamMatch.room.name#@name#" + invitation.owner.name+ "#").SetSize(7.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetDrawOrder(1, DrawLayerIds.DEFAULT).SetColor(mainColor * new Color(1f, 1f, 1f, 0f));
        invitationLabel.localX = 120f;
        invitationLabel.localY = -90f;
        invitationLabel.Commit();

        acceptButton = GrowButton.Create(mainJoint_T).SetText("@ui.teamMatch.joinRoom.Accept", new Color(1f, 1f, 1f), 6.5f).SetBackgroundSprite("GrowButton_Accept", "GrowButton_AcceptHover").SetSize(210, 60).SetAnchor(AnchorIds.MIDDLE_LEFT).SetDrawOrder(20, DrawLayerIds.DEFAULT);
        acceptButton.localX = 10f;
        acceptButton.localY = -180f;
        acceptButton.Commit();
        acceptButton.alpha = 0f;

        rejectButton = GrowButton.Create(mainJoint_T).SetText("@ui.teamMatch.joinRoom.Reject", new Color(1f,1f,1f), 6.5f).SetBackgroundSprite("GrowButton_Reject", "GrowButton_RejectHover").SetSize(130, 60).SetAnchor(AnchorIds.MIDDLE_RIGHT).SetDrawOrder(20, DrawLayerIds.DEFAULT);
        rejectButton.localX = 370f;
        rejectButton.localY = -180f;
        rejectButton.Commit();
        rejectButton.alpha = 0f;

        this.spritesAlpha = 0f;
    }
    public override void OnButtonTap(Button button)
    {
        if (this.acceptButton == button)
        {
            // The two checks are separate ifs against different buttons, so a tap triggers at most
            // one of them.
            onAcceptMatch(invitation);
        }

        if(this.rejectButton == button)
        {
            // Only the hash is recorded. Nothing here hides the panel or calls back; the owning
            // panel removes it once its Refresh no longer finds this hash among the unrejected
            // invitations.
            Game.runtimeData.rejectedInvitationHashs.Add(invitation.invitationHash);
        }
    }
    /// <summary>
    /// One offset drives the alpha of the sprites, both labels, both buttons and the avatar, so
    /// every element fades together.
    /// </summary>
    public override void OnWalkInOut(float offset)
    {
        base.OnWalkInOut(offset);
        spritesAlpha = offset;

        Color colorFromAlpha = new Color(1f, 1f, 1f, offset);
        titleLabel.SetColor(subColor*colorFromAlpha).Commit();
        invitationLabel.SetColor(mainColor * colorFromAlpha).Commit();

        acceptButton.alpha = offset;
        rejectButton.alpha = offset;

        ownerAvatar.alpha = offset;

    }
    public override void WalkIn(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) => {

            // The slide matches the create panel's, from -150 to 0, so the two panels enter the
            // same way.
            mainJoint_T.localPosition = new Vector3(Mathf.Lerp(-150f, 0f, offset), 0f, 0f);
            OnWalkInOut(offset);

        }, onComplete);
    }
    public override void WalkOut(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) => {

            // At offset 1 every element reaches alpha 0. The owner then destroys the object in the
            // completion callback.
            OnWalkInOut(1 - offset);

        }, onComplete);
    }
}
