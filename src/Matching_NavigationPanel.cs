/*
 * Runs a matchmaking search from a strip at the bottom of the screen. Setup lays out the
 * background, a display-only status button and the cancel button, stores the callbacks and hides
 * the strip. Search slides the strip in and then sends the match request. Once the request
 * succeeds, FixedUpdate writes the elapsed seconds onto the status button, and a MatchingHandler
 * reports either a match or a cancellation. A valid match switches to the gameplay view; a
 * timeout, a service failure or a cancel all end in OnAfterCancelMatching, which slides the strip
 * out and then calls the stored cancel callback. Setup must run before Search, because Search
 * writes to the status button that Setup creates.
 */
using System;
using UnityEngine;

public class Matching_NavigationPanel : UIComponent {

    public Transform mainJoint_T;
    public tk2dSlicedSprite backgroundSprite;
    public Button cancelButton;

    GrowButton statusButton;

    Color statusColor = Common.HexToColor("#a19688");
    Color textColor = new Color(0.2f, 0.15f, 0.11f, 0.9f);
    Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, 0.1f);

    private System.Action onAfterCancelMatching;
    private System.Action<Data.Match> onMatchFound;
    /// <summary>
    /// Height of the strip in pixels: it sets the background height, the vertical centre of both
    /// buttons and how far the strip slides in walkInOut.
    /// </summary>
    float height = 140;
    /// <summary>
    /// Seconds since the status text was last refreshed. A negative value means the counter is
    /// idle; the success callback in Search sets it to 0 to start it.
    /// </summary>
    float updateInterval = -1;
    MatchingHandler matchHandler;

    bool isStartCounter = false;
    /// <summary>
    /// Total seconds shown on the status button, rounded up.
    /// </summary>
    float loadingProgress = 0;

    public static Matching_NavigationPanel Create(Transform parent)
    {
        var mainPanel = PrefabLoader.Load<Matching_NavigationPanel>(PrefabID.Matching_NavigationPanel_Prefab, parent);
        return mainPanel;
    }

    public void Setup(System.Action onAfterCancelMatching, System.Action<Data.Match> onMatchFound)
    {
        this.onAfterCancelMatching = onAfterCancelMatching;
        this.onMatchFound = onMatchFound;
        // The background spans the canvas width, and its lower-left anchor makes the strip grow up
        // and right from the joint origin.
        backgroundSprite.dimensions = new Vector2(canvasWidth, height);
        backgroundSprite.color = backgroundColor;
        backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;
        statusButton = GrowButton.Create(mainJoint_T)
            .SetText("@ui.matchMaking.waiting", statusColor, 8.5f)
            .SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown")
            .SetSize(400, 80)
            .SetAnchor(AnchorIds.MIDDLE_CENTER)
            .SetDrawOrder(20, DrawLayerIds.DEFAULT);
        statusButton.Commit();

        // The status button is display-only, so it is disabled and cannot be tapped.
        statusButton.isEnable = false;
        statusButton.localX = canvasWidth / 2;
        statusButton.localY = height / 2;
        cancelButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // Both coordinates are height/2, so the cancel button is centred in a square slot at the
        // left edge of the strip (70,70 with height 140).
        cancelButton.localX = height / 2;
        cancelButton.localY = height / 2;
        // Starts hidden: the joint sits one strip height below its rest position and everything
        // has alpha 0.
        walkInOut = 0;
    }

    public void Search()
    {
        // Resets the text and the counters so a repeated search starts from zero. The counter
        // stays stopped until the request succeeds.
        statusButton.SetText("@ui.matchMaking.waiting").Commit();
        loadingProgress = 0;
        isStartCounter = false;
        // The match request is sent only after the 0.2 s walk-in finishes.
        WalkIn(onComplete: () =>
        {
            // The three callbacks that follow are success, failure (a service-down dialog) and a
            // third that returns to the home view.
            new API.Battle.Match(
                PPs.baseData.gameModeLeague,
                1,
                () =>
                {
                    // Success starts the seconds counter and creates the handler that waits for
                    // the outcome.
                    updateInterval = 0;
                    loadingProgress = 0;
                    isStartCounter = true;
                    matchHandler = new MatchingHandler(
                        (match) =>
                        {
                            // An invalid match is treated like a timeout: a dialog is shown, and
                            // its OK button takes the cancel path.
                            if (match.isValidMatch)
                            {
                                ViewController.SwitchView(ViewIndex.GAMEPLAY, "match", match);
                            }
                            else
                            {
                                var setting = new DialogSetting();
                                setting.SetTitle("@ui.matchMaking.timeout.title2");
                                setting.SetSubTitle("@ui.matchMaking.timeout.description");
                                setting.AddButton("@button.ok", () =>
                                {
                                    OnAfterCancelMatching();
                                }, true);
                                DialogController.Show(setting);
                            }
                        },
                        (isForceCancel) =>
                        {
                            // A timeout (false) shows a dialog first. A forced cancel (true)
                            // slides the strip out with no dialog.
                            if (isForceCancel == false)
                            {
                                var setting = new DialogSetting();
                                setting.SetTitle("@ui.matchMaking.timeout.title2");
                                setting.SetSubTitle("@ui.matchMaking.timeout.description");
                                setting.AddButton("@button.ok", () =>
                                {
                                    OnAfterCancelMatching();
                                }, true);
                                DialogController.Show(setting);
                            }
                            else
                            {
                                OnAfterCancelMatching();
                            }
                        }
                    );
                },
                () =>
                {
                    // If the service is unavailable, a dialog is shown and its OK button slides
                    // the strip out through the same cancel path.
                    var setting = new DialogSetting();
                    setting.SetTitle("@ui.match.service.down.title");
                    setting.SetSubTitle("@ui.match.service.down.description");

                    setting.AddButton("@button.ok", () => // 닫기버튼
                    {
                        OnAfterCancelMatching();
                    }, true);
                    DialogController.Show(setting);
                },
                () =>
                {
                    ViewController.SwitchView(ViewIndex.HOME);
                }
            ).Request(true);
        }, time: 0.2f);
    }

    private void FixedUpdate()
    {
        if (isStartCounter == false)
        {
            return;
        }
        if (updateInterval < 0)
        {
            return;
        }
        // Both timers advance each fixed step. The text is rewritten every 0.5 s, not every step.
        updateInterval += Time.deltaTime;
        loadingProgress += Time.deltaTime;
        if (updateInterval >= 0.5f)
        {
            // The seconds value is placed into the localisation key between '#' separators.
            // CeilToInt rounds up, so 0.5 s shows 1 and 1.5 s shows 2.
            statusButton.SetText("@ui.matchMaking.searching#@seconds#" + Mathf.CeilToInt(loadingProgress) + "#").Commit();
            updateInterval = 0;
        }
    }

    private void CancelMatch()
    {
        // Before the request succeeds no handler exists, so the strip just slides out. After that,
        // cancellation goes through the handler with the force flag set.
        if (matchHandler != null)
        {
            matchHandler.CancelAndQuit(true);
        }
        else
        {
            OnAfterCancelMatching();
        }
    }

    private void OnAfterCancelMatching()
    {
        WalkOut(onComplete: () =>
        {
            // The stored callback is called without a null check, so Setup must have been given
            // one.
            this.onAfterCancelMatching();
        }, time: 0.2f);
    }
    public float walkInOut
    {
        set
        {
            // A value of 0 puts the joint at -height (hidden below) and 1 puts it at 0. With
            // height 140, a value of 0.5 gives -70.
            mainJoint_T.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);
            statusButton.alpha = value;
            spritesAlpha = value;
        }
    }

    public override void OnWalkInOut(float offset)
    {
        // Forwards the base tween's offset to the setter, so walk-in and walk-out move and fade
        // the strip.
        this.walkInOut = offset;
        base.OnWalkInOut(offset);
    }

    public override void OnButtonTap(Button button)
    {
        if (button == cancelButton)
        {
            CancelMatch();
        }

        base.OnButtonTap(button);
    }
}
