/*
 * Shows the invitation-code step of registration. ShouldWalkIn skips the view when the config's
 * inviteeReward is 0 by submitting a zero key immediately. Otherwise OnPreLoading reads
 * RegisterData from the view parameters, creates the code panel off-screen at -canvasWidth and
 * creates the navigation bar. OnWalkedIn then slides the panel in. Back walks the elements out and
 * returns to REGISTER_SETNAME with the same data. SearchKeyConfirm completes regData and sends
 * API.User.Setup: success goes to LANDING, and each failure opens a dialog.
 */
using UnityEngine;
using Data;

public class Register_InvitationCode_View : View
{
    public GameObject navigationPanel_Prefab;
    Register_InvitationCode_NavigationPanel navigationPanel;

    public Transform leftTopJoint_T;

    public GameObject invitationCodePanel_Prefab;
    Register_InvitationCode_Panel invitationCodePanel;
    public Transform invitationCodePanelContainer_T;

    RegisterData regData;
    protected override ViewIndex _GetViewIndex()
    {
        return ViewIndex.REGISTER_INVITATIONCODE;
    }
    public override void OnWalkOut(float process)
    {
        // While the view walks out, the panel eases right from x = 0 to 2000.
        invitationCodePanel.localX = Easing.EaseInCubic(0, 2000, process);

        base.OnWalkOut(process);
    }
    public override bool ShouldWalkIn()
    {
        // should here means skip the view; the method returns its negation.
        bool should = Game.runtimeData.config.inviteeReward == 0;
        if(should)
        {
            // SearchKeyConfirm writes into regData, so this path relies on regData having been
            // read already.
            SearchKeyConfirm(new GameSearchKey(0));
        }
        return !should;
    }

    public override void OnPreLoading(System.Action onComplete)
    {
        regData = _viewData.GetParam<RegisterData>("data");

        invitationCodePanel = InstantiateAt<Register_InvitationCode_Panel>(invitationCodePanel_Prefab, invitationCodePanelContainer_T);
        // The panel starts one canvas width to the left, and OnWalkedIn eases it to 0 over 0.3 s.
        invitationCodePanel.localX = -canvasWidth;
        invitationCodePanel.Setup((GameSearchKey searchKey) => { SearchKeyConfirm(searchKey); });

        navigationPanel = InstantiateAt<Register_InvitationCode_NavigationPanel>(navigationPanel_Prefab, leftTopJoint_T);
        navigationPanel.Setup(() =>
        {
            WalkOutElement(() =>
            {
                ViewController.SwitchView(ViewIndex.REGISTER_SETNAME, "data", regData);
            });
        });
       
		base.OnPreLoading(onComplete);
    }

    public override void OnWalkedIn()
    {
        base.OnWalkedIn();

        Common.iTweenChange(this.gameObject, 0.3f, (float offset) =>
        {
            invitationCodePanel.localX = Easing.EaseOutCubic(-canvasWidth, 0, offset);
        }, null);

        navigationPanel.WalkIn(()=>{}, 0.2f);
    }
    public void WalkOutElement(System.Action onComplete)
    {
        Common.iTweenChange(this.gameObject, 0.3f, (float offset) =>
        {
            // Walking out slides the panel one canvas width to the right while the navigation bar
            // walks out; the view switches in the bar's completion callback.
            invitationCodePanel.localX = Easing.EaseOutCubic(0, canvasWidth, offset);
        }, null);

        navigationPanel.WalkOut(()=>{ onComplete(); }, 0.2f);
    }

    void SearchKeyConfirm(GameSearchKey searchKey)
    {
        regData.searchKey = searchKey;
        // Name and password come from a new AccountData instance, not from the earlier
        // registration panels.
        AccountData regAcc = new AccountData();
		regData.accName = regAcc.accName;
        regData.accPwd = regAcc.accPwd;

        API.User.Setup setupAPI = new API.User.Setup(
            regData, 
            ()=>{ ViewController.SwitchView(ViewIndex.LANDING); },
            InvalidName,
            InvalidInvitationCode,
            InvalidAccountName_PWD
            );
        setupAPI.Request(true);
    }
    void InvalidName()
    {
        DialogSetting ds = new DialogSetting();
        ds.SetTitle("@error.register.invalidName.title");
        ds.SetSubTitle("@error.register.invalidName.description");
        ds.AddButton("@button.ok", () =>
        {
            // When inviteeReward is 0 the view never walked in, so it switches directly without
            // the walk-out animation.
            if (Game.runtimeData.config.inviteeReward == 0)
            {
                ViewController.SwitchView(ViewIndex.REGISTER_SETNAME, "data", regData);
            }
            else
            {
                WalkOutElement(() =>
                {
                    ViewController.SwitchView(ViewIndex.REGISTER_SETNAME, "data", regData);
                });
            }
        }, true);
        DialogController.Show(ds);
    }
    void InvalidInvitationCode()
    {
        DialogSetting ds = new DialogSetting();
        ds.SetTitle("@error.register.invalidInvitationCode.title");
        ds.SetSubTitle("@error.register.invalidInvitationCode.description");
        ds.AddButton("@button.ok", null, true);
        DialogController.Show(ds);
    }

    void InvalidAccountName_PWD()
    {
        DialogSetting ds = new DialogSetting();
        ds.SetTitle("@error.register.account.title");
        ds.SetSubTitle("@error.register.account.description");
        ds.AddButton("@button.ok", () =>
        {
            // An account error clears the stored account data and restarts the game.
            AccountData accData = new AccountData();
            accData.ClearData();
            Game.Restart();
        }, true);
        DialogController.Show(ds);
    }

    public override void OnButtonTap(Button button)
    {
        // The code panel is checked for null because it exists only after OnPreLoading.
        if (invitationCodePanel != null)
        {
            invitationCodePanel.OnButtonTap(button);
        }
        navigationPanel.OnButtonTap(button);
        base.OnButtonTap(button);
    }
}
