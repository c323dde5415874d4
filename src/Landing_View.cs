/*
 * Landing screen view. Preloading sets the analytics screen, creates the flow controller, and
 * starts music and background. It then builds the progress panel and login buttons in a coroutine
 * before base preloading continues. Once walked in, it starts the controller's init flow. Taps on
 * the guest, Facebook or account button start the matching flow only while canInteraction is true.
 * The controller fades the buttons through ShowGrowButton and DismissGrowButton.
 */
using UnityEngine;

public class Landing_View : View {

    /// <summary>
    /// 登入頁面背景
    /// </summary>
    public Renderer landingSprite;

    /// <summary>
    /// 閃爍的遮罩
    /// </summary>
    public tk2dSprite splashSprite;

    /// <summary>
    /// 登入按鈕
    /// </summary>
    [HideInInspector]
    public GrowButton facebookButton;

    /// <summary>
    /// 帳號按鈕
    /// </summary>
    [HideInInspector]
    public GrowButton accountButton;

    /// <summary>
    /// 無帳號按鈕
    /// </summary>
    [HideInInspector]
    public GrowButton guestButton;

    /// <summary>
    /// 進度條 Panel
    /// </summary>
    public Landing_ProgressPanel progressPanel;

    /// <summary>
    /// 登入相關按鈕
    /// </summary>
    public Transform buttonsPanel_T;
    private Landing_FlowController flowController;


    protected override ViewIndex _GetViewIndex()
    {
        return ViewIndex.LANDING;
    }

    public override void OnPreLoading(System.Action onComplete)
    {
        Game.GetActivity().SetGAScreen(GoogleAnalyticsScreen.LANDING);
        // Created before BuildUI and walk-in, since OnButtonTap and OnWalkedIn both use it.
        flowController = new Landing_FlowController(this);

        AudioManager.bgm.Play(BgmIds.SHOPPING, 0f);

        BackgroundController.LoadBackbround(BackgroundId.LANDING);

        StartCoroutine(BuildUI(() => {
            base.OnPreLoading(onComplete);
        }));
    }

    public System.Collections.IEnumerator BuildUI(System.Action onComplete) {

        // Buttons are built inactive; the flow controller shows them later.
        progressPanel.Setup();

        facebookButton = GrowButton.Create(buttonsPanel_T);
        facebookButton.SetText("@ui.landing.facebooklogin", new Color(1f, 1f, 1f), 9.5f)
            .SetBackgroundSprite("GrowButton_Facebook_Sharp", "GrowButton_FacebookHover_Sharp")
            .SetIcon("facebookIcon", 140f, 1f)
            .SetSize(canvasWidth, 140f)
            .SetAnchor(AnchorIds.BOTTOM_CENTER)
            .SetCenterIgnoreIcon(true)
            .Commit();
        // The guest button is 90 high at localY 0 and the Facebook button starts at 90, so with
        // bottom anchors the Facebook button sits just above the guest button.
        facebookButton.localY = 90f;
        facebookButton.SetActive(false);

        guestButton = GrowButton.Create(buttonsPanel_T);
        guestButton.SetText("@ui.landing.guestlogin", new Color(0.5f, 0.5f, 0.5f), 7f)
            .SetBackgroundSprite("Grow_Gray_Sharp", "Grow_GrayHover_Sharp")
            .SetIcon("nosaveIcon", 140f, 0.6f)
            .SetSize(canvasWidth, 90f)
            .SetAnchor(AnchorIds.BOTTOM_CENTER)
            .SetCenterIgnoreIcon(true)
            .Commit();
        guestButton.localY = 0f;
        guestButton.SetActive(false);

        // Waits one frame before reporting completion to base preloading.
        yield return null;
        
        onComplete();
    }

    public override void OnButtonTap(Button button)
    {
        base.OnButtonTap(button);

        // Ignored while the buttons are fading or hidden, so a tap cannot start a second flow.
        if (flowController.canInteraction == true)
        {
            if (button == guestButton)
            {
                flowController.GuestStartFlow();
            }
            if (button == facebookButton)
            {
                flowController.FacebookStartFlow();
            }
            if (button == accountButton)
            {
                flowController.AccountStartFlow();
            }
        }
    }

    public override void OnWalkInOut(float process)
    {
        // Splash overlay alpha follows the walk progress.
        splashSprite.color = new Color(1, 1, 1, process);
        base.OnWalkInOut(process);
    }

    public override void OnWalkedIn()
    {
        base.OnWalkedIn();

        flowController.GameInitFlow();
    }

    public void ShowGrowButton(GrowButton growButton, System.Action onComplete = null)
    {
        // Alpha is set to 0 before activation so the button never shows at full alpha for a frame.
        growButton.alpha = 0f;
        growButton.SetActive(true);
        Common.iTweenChange(gameObject, 0.5f, (offset) =>
        {
            growButton.alpha = offset;
        }, onComplete);
    }

    public void DismissGrowButton(GrowButton growButton, System.Action onComplete = null)
    {
        Common.iTweenChange(gameObject, 0.5f, (offset) =>
        {
            growButton.alpha = 1f - offset;
        }, () => {
            // Deactivated only after the fade, so the button leaves view gradually.
            growButton.SetActive(false);
            if(onComplete != null) {
                onComplete();
            }
        });
    }
}
