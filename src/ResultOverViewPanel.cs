/*
 * Shows the full-screen result summary after a match. Setup builds a dimming mask, two text labels
 * and a hidden, disabled OK button, and configures the exp, coin and league tiles from a Setting.
 * Init then runs a timed sequence: the text at 0.3 s, the tiles slide in at 0.5, 0.55 and 0.6 s,
 * and at 1.0 s the tiles' count-up animations run one after another through completion callbacks,
 * ending with the OK button fading in and becoming enabled. Tapping OK walks the panel out,
 * destroys it and calls afterClosed. Setup must come before Init and before drawOrder is set,
 * because both use objects that Setup creates.
 */
using System;
using UnityEngine;

public class ResultOverViewPanel : UIComponent {

    public class Setting
    {
        public int place = 1;

        public int expFrom;
        public int expTo;
        public int coinGain;
        public int leagueGain;
        public int peakPointFrom;
        public int peakPointTo;
        public bool isPrivateRoom;
    }

    private Setting setting;
    private System.Action afterClosed;

    public tk2dSlicedSprite maskSprite;
    public BoxCollider maskCollider;
    public tk2dSlicedSprite panelBackground;
    public Transform mainTopJoint;

    public ResultOverViewPanel_ExpOption expOption;
    public ResultOverViewPanel_CoinOption coinOption;
    public ResultOverViewPanel_LeagueOption leagueOption;

    GrowButton okButton;

    /// <summary>
    /// Thirty slots, but only indices 0 and 1 are filled here. The loops in drawOrder and WalkOut
    /// skip null entries.
    /// </summary>
    Label[] labels = new Label[30];

    public void Setup(Setting setting, System.Action afterClosed)
    {
        this.setting = setting;
        this.afterClosed = afterClosed;

        maskSprite.dimensions = new Vector2(canvasWidth + 10, canvasHeight + 10);
        // The collider takes its size from the mask, so both cover the same area, 10 px larger
        // than the canvas.
        maskCollider.size = new Vector3(maskSprite.dimensions.x, maskSprite.dimensions.y, 0);

        labels[0] = AddLabel(mainTopJoint)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(new Color(1, 1, 1))
            .SetBold(true)
            .SetBorder(true)
            .SetSize(15)
            .Commit();
        labels[0].localY = -50;
        labels[0].alpha = 0;

        labels[1] = AddLabel(mainTopJoint)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(new Color(1, 1, 1))
            .SetBold(true)
            .SetBorder(true)
            .SetSize(5.5f)
            .Commit();
        labels[1].localY = -105;
        labels[1].alpha = 0;

        okButton = GrowButton.Create(mainTopJoint)
            .SetText("@button.ok")
            .SetSize(300, 60)
            .SetAnchor(AnchorIds.MIDDLE_CENTER)
            .SetTextSize(8);
        okButton.localY = -410;
        okButton.alpha = 0;
        okButton.tapSound = SfxIds.UI_TAP;
        // The OK button stays transparent and disabled until the last tile's animation finishes in
        // Init.
        okButton.isEnable = false;
        okButton.order = 10;

        expOption.Setup(setting.expFrom, setting.expTo);
        coinOption.Setup(setting.coinGain);

        // When normal games are enabled and rank is not being queried, this overwrites the
        // caller's Setting object so the league tile is treated as a private room.
        if (Game.runtimeData.config.normalGameEnabled && !Game.runtimeData.matchPref_isRankQuery)
        {
            setting.isPrivateRoom = true;
        }
        leagueOption.Setup(setting.isPrivateRoom, setting.leagueGain, setting.peakPointFrom, setting.peakPointTo);

        // drawOrder is set after every child exists, because the setter uses okButton and all
        // three tiles. OnWalkInOut(0) starts the panel transparent with a zero-width background.
        drawOrder = 1000;
        OnWalkInOut(0);
    }

    public void Init()
    {
        AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);
        Common.RunDelayAction(() =>
        {
            ShowText();
        }, 0.3f);
        Common.RunDelayAction(() =>
        {
            expOption.WalkIn(null, 0.2f);
        }, 0.5f);
        Common.RunDelayAction(() =>
        {
            coinOption.WalkIn(null, 0.2f);
        }, 0.55f);
        Common.RunDelayAction(() =>
        {
            leagueOption.WalkIn(null, 0.2f);
        }, 0.6f);
        // The tiles animate in order: each tile's Init starts the next one on completion. A tile
        // with nothing to show calls back at once, so the chain always reaches the OK button.
        Common.RunDelayAction(() =>
        {
            expOption.Init(() =>
            {
                coinOption.Init(() =>
                {
                    leagueOption.Init(() =>
                    {
                        Common.iTweenChange(gameObject, 0.25f,
                            (offset) =>
                            {
                                okButton.alpha = offset;
                            },
                            () =>
                            {
                                okButton.isEnable = true;
                            });
                    });
                });
            });

        }, 1.0f);
    }

    void ShowText()
    {
        // The place number is translated and wrapped in brackets, for example "[ " + translation
        // of "@keyword.place.1" + " ]".
        labels[0].SetText("[ " + Translate.T("@keyword.place." + setting.place) + " ]").Commit();

        // The same normal-game test as in Setup comes first, so normal-mode text takes priority
        // over the private-room text that Setup may have forced.
        if (Game.runtimeData.config.normalGameEnabled && !Game.runtimeData.matchPref_isRankQuery)
        {
            labels[1].SetText("@ui.result.gameMode.normal");
        }
        else if(setting.isPrivateRoom)
        {
            labels[1].SetText("@ui.league.disabled.privateRoom");
        }
        else if (Game.runtimeData.user.rank.currentRankMode == Data.RankMode.CURRENT_BO3)
        {
            if (Game.runtimeData.user.rank.bo3_1 == Data.BO3Status.STANDYBY)
            {
                labels[1].SetText("@ui.league.newToBo3");
            }
            else
            {
                // The localisation key is followed by placeholder/value pairs for wins and losses.
                labels[1].SetText("@ui.league.description.bo3Rank"
                    , "@win", Game.runtimeData.user.rank.bo3Wins
                    , "@lose", Game.runtimeData.user.rank.bo3Loses);
            }
        }
        else
        {
            labels[1].SetText(string.Empty);
        }

        Common.iTweenChange(gameObject, 0.25f,
            (offset) =>
            {
                labels[0].alpha = offset;
                labels[1].alpha = offset;
            },
            null);
    }

    public int drawOrder
    {
        set
        {
            this.spritesDrawOrder = value;
            // Mask at value-1 sits behind the sprites. Tiles and the OK button are +10 and labels
            // +50, so text draws above everything.
            maskSprite.SortingOrder = value - 1;

            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i] != null)
                {
                    labels[i].drawOrder = value + 50;
                }
            }
            expOption.drawOrder = value + 10;
            coinOption.drawOrder = value + 10;
            leagueOption.drawOrder = value + 10;
            okButton.SetDrawOrder(value + 10, DrawLayerIds.DEFAULT).Commit();
        }
    }

    public override void WalkIn(Action onComplete = null, float time = 0.2f)
    {
        Common.iTweenChange(gameObject, time,
            (float offset) =>
            {
                // The mask fades to 70% black as the panel walks in.
                maskSprite.color = new Color(0, 0, 0, offset * 0.7f);
            },
            null);

        base.WalkIn(onComplete, time);
    }

    public override void WalkOut(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time,
            (offset) =>
            {
                okButton.alpha = (1 - offset);
                maskSprite.color = new Color(0, 0, 0, (1 - offset) * 0.7f);

                for (int i = 0; i < labels.Length; i++)
                {
                    if (labels[i] != null) labels[i].alpha = 1 - offset;
                }
            },
            null);
        // The tiles walk out together over a fixed 0.2 s, whatever time is passed in.
        expOption.WalkOut(null, 0.2f);
        coinOption.WalkOut(null, 0.2f);
        leagueOption.WalkOut(null, 0.2f);
        base.WalkOut(onComplete, time);
    }

    public override void OnWalkInOut(float offset)
    {
        spritesAlpha = offset;
        // The background's width grows from 0 to the canvas width with the offset, while its
        // height stays the same.
        panelBackground.dimensions = new Vector2(Mathf.Lerp(0, canvasWidth, offset), panelBackground.dimensions.y);
        base.OnWalkInOut(offset);
    }

    public override void OnButtonTap(Button button)
    {
        if(button == okButton)
        {
            // Disabled first, so a second tap during the walk-out cannot start another close.
            okButton.isEnable = false;

            WalkOutAndDestroy(()=>
            {
                afterClosed();
            }, 0.2f);
        }

        base.OnButtonTap(button);
    }
}
