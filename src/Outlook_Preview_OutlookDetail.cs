/*
 * Shows the details of one outlook part for a selection panel: its icon, name, level requirement,
 * description, price, sale countdown, ownership status and a single action button. Create loads
 * the prefab, looks the id up in the runtime outlook database and runs Setup. An unknown id leaves
 * the data null, and the panel then shows an empty placeholder. SetupUIs and SetupTexts pick one
 * of four states from the current character and user: in use, owned, unlockable or unavailable.
 * OnButtonTap follows the same checks in the same order and passes remove, apply or unlock to the
 * parent panel; Refresh redraws everything once that state has changed.
 */
using System;
using UnityEngine;

public class Outlook_Preview_OutlookDetail : UIComponent
{
    /// <summary>
    /// Supplies the container the prefab is loaded into and receives the remove, apply and unlock
    /// requests.
    /// </summary>
    Outlook_Preview_SelectionPanel parentPanel;
    /// <summary>
    /// Null when the requested id is not in the outlook database; every branch checks isOutlook
    /// before reading it.
    /// </summary>
    OutlookData.PartsData currentOutlookData;

    // Jointers
    public Transform mainJoint_T;

    public Transform titleLabelContainer_T;
    Label titleLabel;

    public Transform subTitleLabelContainer_T;
    Label subTitleLabel;

    public Transform detailLabelContainer_T;
    Label detailLabel;

    public Transform priceLabelContainer_T;
    Label priceLabel;

    public Transform saleEndsInLabelContainer_T;
    Label saleEndsInLabel;

    public Transform statusLabelContainer_T;
    Label statusLabel;

    OutlookIcon outlookIcon;
    public Transform outlookIconContainer_T;

    public tk2dSprite priceCoinsIcon;
    public tk2dSprite priceDiamondsIcon;

    public Transform actionButtonJoint_T;
    GrowButton _actionButton;

    GrowButton _hotBadge;
    GrowButton _discountBadge;

    public Transform pricingContainer_T;
    public Transform statusContainer_T;
    public tk2dSprite statusIcon;

    // Colors
    Color mainColor = UIConfig.titleTextColor;
    /// <summary>
    /// Secondary colour for the detail, sale countdown and status labels and for the in-use button
    /// text.
    /// </summary>
    Color subColor = Common.HexToColor("#837058");

    public static Outlook_Preview_OutlookDetail Create(Outlook_Preview_SelectionPanel parentPanel, int outlookId)
    {
        // Load component
        Outlook_Preview_OutlookDetail outlookDetail = PrefabLoader.Load<Outlook_Preview_OutlookDetail>
            (PrefabID.Outlook_Preview_OutlookDetail_Prefab, parentPanel.outlookDetailContainer_T);

        // Setup data
        outlookDetail.parentPanel = parentPanel;
        // A missing id yields null instead of an exception, which puts the panel into its empty
        // state.
        outlookDetail.currentOutlookData = Game.runtimeData.outlookDb.ContainsKey(outlookId) ?
            Game.runtimeData.outlookDb[outlookId] : null;

        // Init setup
        outlookDetail.Setup();

        return outlookDetail;
    }

    bool isOutlook
    {
        get
        {
            return currentOutlookData != null;
        }
    }

    GrowButton actionButton
    {
        get
        {
            // Built on first access, so any code that reads actionButton, including the null check
            // in OnWalkInOut, creates it.
            if (_actionButton == null)
            {
                _actionButton = GrowButton.Create(actionButtonJoint_T).SetSize(250f, 70f).SetTextSize(7.5f).SetAnchor(AnchorIds.BOTTOM_RIGHT).SetDrawOrder(5, DrawLayerIds.DEFAULT);
                _actionButton.order = 10;
            }
            return _actionButton;
        }
    }

    GrowButton hotBadge
    {
        get
        {
            if (_hotBadge == null)
            {
                // Width 0 with warp width lets the badge size itself to its text; it sits
                // bottom-left in the title container so SetupTexts can place it beside the title
                // through localX.
                _hotBadge = GrowButton.Create(titleLabelContainer_T).SetSize(0f, 40f).SetWarpWidth(true).SetAnchor(AnchorIds.BOTTOM_LEFT).SetDrawOrder(5, DrawLayerIds.DEFAULT);
                _hotBadge.SetTextColor(new Color(1f, 1f, 1f)).SetBackgroundSprite("GrowButton_Red", "GrowButton_Red");
                _hotBadge.SetTextSize(5.2f).SetText("@ui.outlook.hot.full").Commit();
                // Set up as a display-only badge: enabled is false and OnButtonTap never checks
                // for it.
                _hotBadge.enabled = false;
                _hotBadge.isPenetrable = true;
                _hotBadge.order = 10;
            }
            return _hotBadge;
        }
    }

    GrowButton discountBadge
    {
        get
        {
            if (_discountBadge == null)
            {
                // Built the same way as hotBadge, but with an orange background and the discount
                // title.
                _discountBadge = GrowButton.Create(titleLabelContainer_T).SetSize(0f, 40f).SetWarpWidth(true).SetAnchor(AnchorIds.BOTTOM_LEFT).SetDrawOrder(5, DrawLayerIds.DEFAULT);
                _discountBadge.SetTextColor(new Color(1f, 1f, 1f)).SetBackgroundSprite("GrowButton_Orange", "GrowButton_Orange");
                _discountBadge.SetTextSize(5.2f).SetText("@ui.outlook.discounted.title").Commit();
                _discountBadge.enabled = false;
                _discountBadge.isPenetrable = true;
                _discountBadge.order = 10;
            }
            return _discountBadge;
        }
    }

    void Setup()
    {
        // SetupUIs creates the icon and SetupTexts creates every label, so both must run before
        // OnWalkInOut below sets their alpha.
        SetupUIs();
        SetupTexts();

        // Init animate position
        mainJoint_T.localPosition = new Vector3(720f, 0f, 0f);
        OnWalkInOut(0f);
    }

    public override void OnButtonTap(Button button)
    {
        // With no outlook data the action button is hidden, so there is nothing to handle.
        if (!isOutlook) return;

        // Action button
        if (button == actionButton)
        {
            // Already used
            if (Game.runtimeData.user.currentCharacter.IsUsingOutlook(currentOutlookData.id))
            {
                // Only accessories and effects can be removed; tapping an upper or lower part that
                // is in use does nothing.
                if (currentOutlookData.position == OutlookPosition.ACCESSORIE || currentOutlookData.position == OutlookPosition.EFFECT)
                {
                    parentPanel.onRemoveItem(currentOutlookData.id); //REMOVES
                }
            }
            // Already owned
            else if (Game.runtimeData.user.HaveOutlooks(currentOutlookData.id))
            {
                parentPanel.onApplyItem(currentOutlookData.id); //APPLIES
            }
            // Not owned but can unlock
            else if (currentOutlookData.canUnlock && Game.runtimeData.user.IsEnoughLevelForOutlook(currentOutlookData.id))
            {
                // Both the unlock flag and the user's level must allow it, the same pair that
                // gives the yellow Unlock button in SetupUIs.
                AudioManager.sfx.Play(SfxIds.UI_TAP);
                parentPanel.onUnlockItem(currentOutlookData.id); //UNLOCKS
            }
            // Cannot change
            else if (!Game.runtimeData.user.currentCharacter.IsUsingOutlook(currentOutlookData.id))
            {
                // Reached for parts that are not owned and are either not unlockable or above the
                // user's level.
                AudioManager.sfx.Play(SfxIds.UI_TAP_BLOCK);
            }
        }

        base.OnButtonTap(button);
    }

    /// <summary>
    /// Call after equipping, unlocking or removing a part so the button, status and badges match
    /// the new state; the existing labels and icon are reused.
    /// </summary>
    public void Refresh()
    {
        SetupUIs();
        SetupTexts();
    }

    void SetupUIs()
    {
        // Preview UI
        if (outlookIcon == null)
        {
            outlookIcon = OutlookIcon.Create(outlookIconContainer_T, 1f);
        }
        // -1 is passed as the id when there is no data, and the icon is shown but not interactive.
        outlookIcon.Setup(OutlookIcon.Type.BUTTON, isOutlook ? currentOutlookData.id : -1, 0);
        outlookIcon.isEnable = false;

        if (isOutlook)
        {
            // Price label
            priceCoinsIcon.gameObject.SetActive(currentOutlookData.buyType == BuyType.COIN);
            priceDiamondsIcon.gameObject.SetActive(currentOutlookData.buyType == BuyType.DIAMOND);

            // Not available
            if (Game.runtimeData.user.currentCharacter.IsUsingOutlook(currentOutlookData.id))
            {
                if (currentOutlookData.position == OutlookPosition.ACCESSORIE || currentOutlookData.position == OutlookPosition.EFFECT)
                {
                    actionButton.SetText("@ui.outlook.remove", new Color(0.3f, 0.2f, 0f)).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").Commit();
                }
                else
                {
                    // Upper and lower parts cannot be removed, so the button only reads in-use, on
                    // a brown background.
                    actionButton.SetText("@ui.outlook.inuse", subColor).SetBackgroundSprite("GrowButton_Brown", "GrowButton_Brown").Commit();
                }
                pricingContainer_T.gameObject.SetActive(false);
                statusContainer_T.gameObject.SetActive(true);
                statusIcon.SetSprite("outlookIconUsed");
            }
            // Already owned
            else if (Game.runtimeData.user.HaveOutlooks(currentOutlookData.id))
            {
                actionButton.SetText("@ui.outlook.use", new Color(0.3f, 0.2f, 0f)).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").Commit();
                pricingContainer_T.gameObject.SetActive(false);
                statusContainer_T.gameObject.SetActive(true);
                statusIcon.SetSprite("outlookIconOwned");
            }
            // Locked but can unlock
            else if (currentOutlookData.canUnlock)
            {
                // A part that can be unlocked but needs a higher level still shows its price, with
                // a red-brown level-blocked button.
                if (Game.runtimeData.user.IsEnoughLevelForOutlook(currentOutlookData.id))
                {
                    actionButton.SetText("@ui.outlook.unlock", new Color(0.3f, 0.2f, 0f)).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").Commit();
                }
                else
                {
                    actionButton.SetText("@ui.outlook.detail.blocked.level", Common.HexToColor("#c17474")).SetBackgroundSprite("GrowButton_RedBrown", "GrowButton_RedBrown").Commit();
                }
                pricingContainer_T.gameObject.SetActive(true);
                statusContainer_T.gameObject.SetActive(false);
            }
            // Cannot unlock
            else
            {
                actionButton.SetText("@ui.outlook.detail.blocked.unavailable", Common.HexToColor("#c17474")).SetBackgroundSprite("GrowButton_RedBrown", "GrowButton_RedBrown").Commit();
                pricingContainer_T.gameObject.SetActive(false);
                statusContainer_T.gameObject.SetActive(true);

                // Event parts get their own status icon; in both cases the price is hidden.
                if (currentOutlookData.isEventOutlook)
                {
                    statusIcon.SetSprite("outlookIconEvent");
                }
                else
                {
                    statusIcon.SetSprite("outlookIconBlocked");
                }
            }
            actionButtonJoint_T.gameObject.SetActive(true);
        }
        else
        {
            // The empty state hides price, status and the action button, leaving only the icon and
            // the placeholder texts.
            pricingContainer_T.gameObject.SetActive(false);
            actionButtonJoint_T.gameObject.SetActive(false);
            statusContainer_T.gameObject.SetActive(false);
        }
    }

    void SetupTexts()
    {
        // Each label is created once and kept for later Refresh calls.
        if (titleLabel == null) titleLabel = Label.Create(titleLabelContainer_T).SetSize(9f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(mainColor);
        if (subTitleLabel == null) subTitleLabel = Label.Create(subTitleLabelContainer_T).SetSize(7f).SetTextAnchor(TextAnchor.LowerRight).SetColor(mainColor);
        if (detailLabel == null) detailLabel = Label.Create(detailLabelContainer_T).SetSize(6.5f).SetTextAnchor(TextAnchor.UpperLeft).SetColor(subColor).SetWordWarp(500f).SetDrawOrder(5, DrawLayerIds.DEFAULT);
        if (priceLabel == null) priceLabel = Label.Create(priceLabelContainer_T).SetSize(6.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainColor);
        if (saleEndsInLabel == null) saleEndsInLabel = Label.Create(saleEndsInLabelContainer_T).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor).SetBold(true);
        if (statusLabel == null) statusLabel = Label.Create(statusLabelContainer_T).SetSize(6.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(subColor);

        if (isOutlook)
        {
            titleLabel.SetText(currentOutlookData.name).Commit();
            subTitleLabel.SetText(string.Format("@ui.outlook.levelrequire#@level#{0}#", currentOutlookData.minLevelString)).Commit();
            detailLabel.SetText(currentOutlookData.description).Commit();
            // A coin buy type uses the coin string and any other uses the diamond string; the cost
            // is formatted through Common.NumberText.
            priceLabel.SetText(string.Format(currentOutlookData.buyType == BuyType.COIN ? "@ui.outlook.price.coin#@coin#{0}#" : "@ui.outlook.price.diamond#@diamond#{0}#", Common.NumberText(currentOutlookData.finalCost))).Commit();

            if (Game.runtimeData.user.currentCharacter.IsUsingOutlook(currentOutlookData.id))
            {
                statusLabel.SetText("@ui.outlook.detail.status.used").Commit();
            }
            else if (Game.runtimeData.user.HaveOutlooks(currentOutlookData.id))
            {
                statusLabel.SetText("@ui.outlook.detail.status.unlocked").Commit();
            }
            else if (currentOutlookData.canUnlock)
            {
                // Unlockable parts show no status text because the price is shown in its place.
                statusLabel.SetText("").Commit();
            }
            else if (currentOutlookData.isEventOutlook)
            {
                statusLabel.SetText("@ui.outlook.detail.status.event").Commit();
            }
            else
            {
                statusLabel.SetText("@ui.outlook.detail.status.unavailable").Commit();
            }

            // redPenX tracks the x where the next badge may start, beginning at the right edge of
            // the title text.
            float redPenX = titleLabel.width;

            // Badges appear only for parts the user does not own.
            if (currentOutlookData.isHot && !Game.runtimeData.user.HaveOutlooks(currentOutlookData.id))
            {
                // Example: with a title 200 wide and a hot badge 80 wide, the hot badge sits at
                // 210 and redPenX becomes 290.
                hotBadge.localX = redPenX + 10f;
                redPenX = hotBadge.localX + hotBadge.uiWidth;
                hotBadge.SetActive(true);
            }
            else
            {
                hotBadge.SetActive(false);
            }

            if (currentOutlookData.isDiscounting && !Game.runtimeData.user.HaveOutlooks(currentOutlookData.id))
            {
                // The discount badge goes 10 past redPenX: 300 in the example above, or 210 when
                // the hot badge is hidden.
                discountBadge.localX = redPenX + 10f;
                discountBadge.SetActive(true);
                saleEndsInLabel.SetText("@ui.outlook.discounted.countDown", "@timestring", currentOutlookData.discountData.discountITime.GetTimeLeftString(true)).Commit();
            }
            else
            {
                discountBadge.SetActive(false);
                saleEndsInLabel.SetText("").Commit();
            }
        }
        else
        {
            titleLabel.SetText("@ui.outlook.detail.empty").Commit();
            detailLabel.SetText("@ui.outlook.detail.empty.description").Commit();
            priceLabel.SetText("").Commit();
            subTitleLabel.SetText("").Commit();
            statusLabel.SetText("").Commit();
            saleEndsInLabel.SetText("").Commit();
            // Reading the badge properties creates the badges if needed, so the empty state also
            // has them when OnWalkInOut runs.
            hotBadge.SetActive(false);
            discountBadge.SetActive(false);
        }
    }

    public override void OnWalkInOut(float offset)
    {
        // Eases the 0 to 1 progress once and uses the result as alpha for every sprite, label,
        // badge and the button.
        offset = Easing.EaseInOutCubic(0f, 1f, offset);
        spritesAlpha = offset;
        Color alphaVector4 = new Color(1f, 1f, 1f, offset);

        outlookIcon.alpha = offset;
        titleLabel.alpha = offset;
        subTitleLabel.alpha = offset;
        detailLabel.alpha = offset;
        priceLabel.alpha = offset;
        saleEndsInLabel.alpha = offset;
        statusLabel.alpha = offset;
        hotBadge.alpha = offset;
        discountBadge.alpha = offset;

        if (actionButton != null)
        {
            actionButton.alpha = offset;
        }
    }

    public override void WalkIn(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time, (offset) =>
        {
            // Slides in from 720 on the right to 0.
            float walkDistance = Easing.EaseInOutCubic(720f, 0f, offset);
            mainJoint_T.localPosition = new Vector3(walkDistance, 0f, 0f);
        }, null);

        base.WalkIn(onComplete, time);
    }

    public override void WalkOut(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time, (offset) =>
        {
            // Slides out to the left, from 0 to -300.
            float walkDistance = Easing.EaseInOutCubic(0f, -300f, offset);
            mainJoint_T.localPosition = new Vector3(walkDistance, 0f, 0f);
        }, null);

        base.WalkOut(onComplete, time);
    }

    public void WalkInBack(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time, (offset) =>
        {
            // Slides out to the right, from 0 to 500, and finishes through the base WalkOut, so it
            // ends like a walk-out in the opposite direction.
            float walkDistance = Easing.EaseInOutCubic(0f, 500f, offset);
            mainJoint_T.localPosition = new Vector3(walkDistance, 0f, 0f);
        }, null);

        base.WalkOut(onComplete, time);
    }
}
