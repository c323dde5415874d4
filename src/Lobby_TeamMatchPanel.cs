/*
 * Switches a lobby content area between a panel for creating a team match and a panel showing one
 * pending invitation, based on the shared runtime list of unrejected invitations. Setup stores the
 * two callbacks and builds the title, and it must run before walkInOut because that setter uses
 * the title label. Once isListen is set, FixedUpdate calls Refresh every second fixed step.
 * Refresh creates and walks in whichever panel the list calls for, and walks out the other panel,
 * which is destroyed when its fade ends. isBusy is raised only while a panel walks in, and it
 * blocks taps from reaching the panels.
 */
using UnityEngine;
using System;

public class Lobby_TeamMatchPanel : UIComponent
{
    public Transform mainJoint_T;

    public Transform titleLableJoint_T;
    Label titleLabel;

    public Transform contentJoint_T;

    [HideInInspector]
    public bool isListen=false;

    private System.Action onCreateTeamMatch;
    private System.Action<Data.GameInvitation> onJoinTeamMatch;

    public GameObject createPanel_Prefab;
    public GameObject joinPanel_Prefab;


    private Color mainColor = UIConfig.titleTextColor;
    private Color subColor = UIConfig.titleTextColor;
    private Lobby_TeamMatch_CreatePanel createPanel;
    private Lobby_TeamMatch_JoinPanel joinPanel;
    /// <summary>
    /// Counts fixed steps, not seconds, and Refresh resets it to zero, including when Refresh is
    /// called directly.
    /// </summary>
    private float updateInterval;
    private bool isBusy=false;

    /// <summary>
    /// Hash of the invitation the join panel is showing. Each Refresh checks it to tell whether
    /// that invitation has left the list.
    /// </summary>
    private string currentInvitationHash=string.Empty;

    public void Setup (System.Action onCreateTeamMatch ,System.Action<Data.GameInvitation> onJoinTeamMatch)
    {
        this.onCreateTeamMatch = onCreateTeamMatch;

        this.onJoinTeamMatch = onJoinTeamMatch;

        titleLabel = Label.Create(titleLableJoint_T).SetText("@ui.teamMatch.title").SetSize(7).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(1, DrawLayerIds.DEFAULT).SetColor(mainColor);
        titleLabel.Commit();

        // Makes the title and any existing sub panel fully transparent until a walk-in raises the
        // value.
        walkInOut = 0f;
 
    }
    public void FixedUpdate()
    {
        if(!isListen)
        {
            return;
        }
        // Starting from 0, the first step gives 1 and does nothing, and the second gives 2, which
        // is greater than 1, so Refresh runs and resets the count. Refresh therefore runs on every
        // second step.
        updateInterval += 1;
        if(updateInterval>1)
        {
            Refresh();
        }

    }
    public void Refresh()
    {
        updateInterval = 0f;

        // With no invitations, the create panel is shown and any join panel is removed.
        if(Game.runtimeData.unrejectedInvitations.Count==0)
        {
            if(createPanel==null)
            {
                isBusy = true;
                createPanel = InstantiateAt<Lobby_TeamMatch_CreatePanel>(createPanel_Prefab,contentJoint_T);
                createPanel.Setup(onCreateTeamMatch);
                createPanel.WalkIn(()=> {

                    isBusy = false;

                },0.2f);
            }

            if (joinPanel != null)
            {
                // The field is cleared at once so that walkInOut, taps and the next Refresh no
                // longer see the departing panel. The local copy keeps it alive until the 0.1 s
                // fade ends and it is destroyed.
                var tempPanel = joinPanel;
                joinPanel = null;
                tempPanel.WalkOut(() => {

                    DestroyObject(tempPanel.gameObject);

                },0.1f);
            }

        }
        else
        {
            if(joinPanel==null)
            {
                isBusy = true;
                // Only the first invitation is shown. Its hash is stored so later Refreshes can
                // detect when it has gone.
                currentInvitationHash = Game.runtimeData.unrejectedInvitations[0].invitationHash;
                joinPanel = InstantiateAt<Lobby_TeamMatch_JoinPanel>(joinPanel_Prefab, contentJoint_T);
                joinPanel.Setup(Game.runtimeData.unrejectedInvitations[0], onJoinTeamMatch);
                AudioManager.sfx.Play(SfxIds.UI_PLAYER_JOIN);
                joinPanel.WalkIn(() => {
                    isBusy = false;
                }, 0.2f);
            }else if(!Game.runtimeData.unrejectedInvitations.Exists((x)=> { return x.invitationHash == currentInvitationHash; }))
            {
                // The shown invitation is no longer in the list, so its panel fades out. A later
                // Refresh, finding joinPanel null and the list still non-empty, shows the new
                // first entry.
                var tempPanel = joinPanel;
                joinPanel = null;
                tempPanel.WalkOut(() => {

                    DestroyObject(tempPanel.gameObject);

                }, 0.1f);

            }

            // Whenever any invitation exists, the create panel is removed.
            if(createPanel!=null)
            {
                var tempPanel = createPanel;
                createPanel = null;
                tempPanel.WalkOut(() => {

                    DestroyObject(tempPanel.gameObject);

                }, 0.1f);
            }

        }
    }

    public override void OnButtonTap(Button button)
    {
        // Walk-outs do not set isBusy, so taps pass during fades. Each existing panel gets the tap
        // and checks it against its own buttons.
        if(isBusy)return;
        if (createPanel != null)
        {
            createPanel.OnButtonTap(button);
        }
        
        if (joinPanel != null)
        {
            joinPanel.OnButtonTap(button);

        }
    }


    public float walkInOut
    {
        set
        {
            // The value scales the colour's alpha. For example, 0.5 halves the title's alpha, and
            // the same value goes on to each existing sub panel.
            this.spritesAlpha = value;

            Color colorFromAlpha = new Color(1f, 1f, 1f, value);

            titleLabel.SetColor(mainColor * colorFromAlpha).Commit();

            if (joinPanel != null)
            {
                joinPanel.OnWalkInOut(value);

            }

            if (createPanel != null)
            {
                createPanel.OnWalkInOut(value);

            }

        }
    }

}
