/*
 * Draws one refine-slot row and keeps it current while it is on screen. Reset binds the row data,
 * creates six labels and four action buttons once, then calls Refresh. Refresh hides the row for
 * an empty slot. Otherwise it sets texts, the status icon, the progress bar, which action buttons
 * show and one of three label layouts. FixedUpdate polls about every 0.05 s: a status change
 * triggers a full Refresh, otherwise only SetProgressBar runs. Button taps pass an action type and
 * the slot to the data's onAction.
 */
using UnityEngine;

public class Jewel_RefinePanel_ListObject : ListAreaItemObject {

    public Transform mainJoint_T;
    public tk2dSprite statusIconSprite;
    public Transform progressJoint_T;
    public Transform unlockPriceJoint_T;
    public tk2dSlicedSprite progressPanelSprite;
    public tk2dSlicedSprite progressSprite;


    Color headerTextColor = Common.HexToColor("#ffffff");
    Color mainTextColor = UIConfig.titleTextColor;
    Color subTextColor = Common.HexToColor("#907c63");


    private Jewel_RefinePanel_ListData refineListData;
    private Label[] labels = new Label[10];
    /// <summary>
    /// Slots 0 to 3 are unlock, start, speed up and finish. Both Refresh and OnButtonTap rely on
    /// this order.
    /// </summary>
    public GrowButton[] actionButtons = new GrowButton[4];
    /// <summary>
    /// Accumulates deltaTime between polls and is compared with updateInterval in FixedUpdate.
    /// </summary>
    private float currentUpdateInterval = 0;
    private float updateInterval = 0.05f;

    /// <summary>
    /// Holds the status seen at the last Refresh. It is set only for non-empty slots and compared
    /// in FixedUpdate to detect a change.
    /// </summary>
    private Data.MineSlot.MineSlotStatus currentStatus;

    /// <summary>
    /// Labels and buttons go 30 above the row's sprites. Reset sets 510, which places them at 540.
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

            for (int i = 0; i < actionButtons.Length; i++)
            {
                if (actionButtons[i] != null)
                {
                    actionButtons[i].SetDrawOrder(value + 30).Commit();
                }
            }

        }
    }

    /// <summary>
    /// Only sprites and labels are affected; the action buttons keep their own alpha.
    /// </summary>
    public float alpha
    {
        set
        {
            spritesAlpha = value;
            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i] != null)
                {
                    labels[i].alpha = value;
                }
            }
        }
    }

    /// <summary>
    /// The slot is read from the row data on every access, so it can become null if the slot leaves
    /// the dictionary.
    /// </summary>
    Data.UserMineSlot mineSlot
    {
        get
        {
            return refineListData.mineSlot;
        }
    }

    #region Reset

    /// <summary>
    /// Widgets are created only when their slot is null, so a reused row keeps them and Refresh
    /// rewrites their text. Labels 4 and 5 get their text and position from SetProgressBar.
    /// drawOrder is applied after Refresh so it reaches every widget.
    /// </summary>
    public override void Reset()
    {
        refineListData = (Jewel_RefinePanel_ListData)listData;

        if (labels[0] == null)
        {
            labels[0] = AddLabel(mainJoint_T).SetPosition(385, -55).SetSize(6).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainTextColor).SetBold(true).SetText("@ui.jewel.refine.unlock.unavailable").Commit();
        }

        if (labels[1] == null)
        {
            labels[1] = AddLabel(unlockPriceJoint_T).SetPosition(150, 0).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleRight).SetColor(mainTextColor).SetBold(true).SetText(refineListData.mineSlot.unlockGems.diamondStringFull).Commit();
        }

        if (labels[2] == null)
        {
            labels[2] = AddLabel(unlockPriceJoint_T).SetPosition(-20, 30).SetSize(5.5f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(subTextColor).SetBold(true).SetText(refineListData.mineSlot.name).Commit();
        }

        if (labels[4] == null)
        {
            labels[4] = AddLabel(unlockPriceJoint_T).SetPosition(-20, 30).SetSize(4.8f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(subTextColor).SetBold(true).Commit();
        }

        if (labels[3] == null)
        {
            labels[3] = AddLabel(mainJoint_T).SetPosition(120, -60).SetSize(6.5f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(mainTextColor).SetBold(true).SetText(refineListData.mineSlot.name).Commit();
        }

        if (labels[5] == null)
        {
            labels[5] = AddLabel(mainJoint_T).SetPosition(-20, 30).SetSize(4.8f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(subTextColor).SetBold(true).Commit();
        }


        if (actionButtons[0] == null)
        {
            actionButtons[0] = GrowButton.Create(mainJoint_T).SetPosition(570, -55).SetText("@button.unlock", 6).SetSize(180, 60).SetAnchor(AnchorIds.MIDDLE_CENTER).Commit();
        }

        if (actionButtons[1] == null)
        {
            actionButtons[1] = GrowButton.Create(mainJoint_T).SetPosition(570, -40).SetText("@ui.jewel.refine.start.action", 5).SetSize(180, 45).SetAnchor(AnchorIds.MIDDLE_CENTER).Commit();
        }

        if (actionButtons[2] == null)
        {
            actionButtons[2] = GrowButton.Create(mainJoint_T).SetPosition(570, -40).SetText("@ui.jewel.refine.speedUp.action", 5).SetSize(180, 45).SetAnchor(AnchorIds.MIDDLE_CENTER).Commit();
        }

        if (actionButtons[3] == null)
        {
            actionButtons[3] = GrowButton.Create(mainJoint_T).SetPosition(570, -40).SetText("@ui.jewel.refine.finish.action", 5).SetSize(180, 45).SetAnchor(AnchorIds.MIDDLE_CENTER).Commit();
        }

        Refresh();

        drawOrder = 510;

        base.Reset();
    }

    public void Refresh() {
        if (!refineListData.isEmptySlot)
        {
            currentStatus = mineSlot.status;
        }

        if (refineListData.isEmptySlot)
        {
            SetActive(false);
        }
        else
        {
            SetActive(true);

            labels[1].SetText(mineSlot.unlockGems.diamondStringFull).Commit();
            labels[2].SetText(mineSlot.name).Commit();
            labels[3].SetText(mineSlot.name).Commit();

            // MINING and MINE_FINISH share the mining icon and STANDBY has its own. Any other
            // status, LOCKED included, shows the locked icon.
            switch(mineSlot.status){                
                case Data.MineSlot.MineSlotStatus.STANDBY: 
                    statusIconSprite.SetSprite("UI_Jewel_Refine_Status_StandBy");
                    break;
                case Data.MineSlot.MineSlotStatus.MINING:
                case Data.MineSlot.MineSlotStatus.MINE_FINISH:
                    statusIconSprite.SetSprite("UI_Jewel_Refine_Status_Mining");
                    break;
                default:
                    statusIconSprite.SetSprite("UI_Jewel_Refine_Status_Locked");
                    break;

            }

            SetProgressBar();
                     
            
            // Each button follows its own flag on the slot, so any mix of them can show at once.
            actionButtons[0].SetActive(mineSlot.canUnlock);        
            actionButtons[1].SetActive(mineSlot.canMine);
            actionButtons[2].SetActive(mineSlot.canSpeedUp);
            actionButtons[3].SetActive(mineSlot.canFinish);

            // There are three layouts. A locked slot that can be unlocked shows the price joint
            // with name label 2 and status label 4 at full alpha. A locked slot that cannot shows
            // only the "unavailable" label at half alpha. Any other status shows name label 3 and
            // status label 5.
            if (mineSlot.status == Data.MineSlot.MineSlotStatus.LOCKED)
            {                
                if (mineSlot.canUnlock)
                {
                    alpha = 1;
                    labels[0].SetActive(false);
                    labels[3].SetActive(false);
                    labels[4].SetActive(true);
                    labels[5].SetActive(false);
                    unlockPriceJoint_T.gameObject.SetActive(true);
                }
                else
                {
                    alpha = 0.5f;
                    labels[0].SetActive(true);
                    labels[3].SetActive(false);
                    labels[4].SetActive(false);
                    labels[5].SetActive(false);
                    unlockPriceJoint_T.gameObject.SetActive(false);
                }
            }
            else
            {
                alpha = 1;
                labels[0].SetActive(false);     
                labels[3].SetActive(true);
                labels[4].SetActive(false);
                labels[5].SetActive(true);
                unlockPriceJoint_T.gameObject.SetActive(false);
            }

        }
    }
    #endregion


    /// <summary>
    /// Both status labels get the same description. Each is placed 10 units right of the end of its
    /// name label, so name width decides where it lands.
    /// </summary>
    void SetProgressBar()
    {            
        labels[4].SetText(refineListData.mineSlot.statusDescription).Commit();
        labels[5].SetText(refineListData.mineSlot.statusDescription).Commit();

        labels[4].localX = labels[2].localX + labels[2].width + 10;
        labels[4].localY = labels[2].localY + 1;

        labels[5].localX = labels[3].localX + labels[3].width + 10;
        labels[5].localY = labels[3].localY + 2;

        if (mineSlot.status == Data.MineSlot.MineSlotStatus.MINING || mineSlot.status == Data.MineSlot.MineSlotStatus.MINE_FINISH)
        {
            progressPanelSprite.color = Common.HexToColor("#382d21ff");

            // Both values are millisecond timestamps, so progress is elapsed over total. With
            // start 0, finish 10000, now 2500 and a 425-wide panel, t = 0.25 and the width is 25 +
            // 0.25 × 400 = 125. Mathf.Lerp clamps t, so the width stays between 25 and the panel
            // width.
            float totalDuration = mineSlot.mineFinishTime.milliTimeStamp - mineSlot.mineStartTime.milliTimeStamp;
            float duration = new ITime().milliTimeStamp - mineSlot.mineStartTime.milliTimeStamp;

            if (mineSlot.status == Data.MineSlot.MineSlotStatus.MINING)
            {
                progressSprite.dimensions = new Vector2(Mathf.Lerp(25, progressPanelSprite.dimensions.x, duration / totalDuration), progressSprite.dimensions.y);
            }
            else {
                // A finished slot fills the full panel width.
                progressSprite.dimensions = new Vector2(progressPanelSprite.dimensions.x, progressSprite.dimensions.y);
            }
        }
        else
        {
            progressPanelSprite.color = Common.HexToColor("#bcb6aa");
        }



        // The bar frame is hidden only for LOCKED. The fill shows only while mining or finished:
        // green when finished, amber otherwise.
        progressJoint_T.gameObject.SetActive(mineSlot.status != Data.MineSlot.MineSlotStatus.LOCKED);
        progressSprite.gameObject.SetActive(mineSlot.status == Data.MineSlot.MineSlotStatus.MINING || mineSlot.status == Data.MineSlot.MineSlotStatus.MINE_FINISH);
        progressSprite.color = mineSlot.status == Data.MineSlot.MineSlotStatus.MINE_FINISH ? Common.HexToColor("#67a505") : Common.HexToColor("#ffc000");
    }

    #region Input
    /// <summary>
    /// Each button maps to its action type in the order kept by actionButtons, and base handling
    /// follows.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        if (button == actionButtons[0])
        {
            refineListData.onAction(MineActionType.UNLOCK_MINE, mineSlot);
        }
        if (button == actionButtons[1])
        {
            refineListData.onAction(MineActionType.START_MINE, mineSlot);
        }
        if (button == actionButtons[2])
        {
            refineListData.onAction(MineActionType.SPEED_UP, mineSlot);
        }
        if (button == actionButtons[3])
        {
            refineListData.onAction(MineActionType.FINISH, mineSlot);
        }

        base.OnButtonTap(button);
    }
    #endregion

    #region Update
    /// <summary>
    /// Inside FixedUpdate, deltaTime returns the fixed step. With Unity's default of 0.02, the
    /// counter reaches 0.06 after three calls, so the check fires on every third call after the
    /// first poll.
    /// </summary>
    void FixedUpdate() {


        if (currentUpdateInterval > updateInterval)
        {
            currentUpdateInterval = 0;
            // A status change needs a full Refresh to switch the icon, buttons and labels.
            // Otherwise only the status text and bar width are redrawn.
            if (mineSlot.status != currentStatus)
            {
                Refresh();
            }
            else {
                SetProgressBar();
            }
        }
        currentUpdateInterval += UnityEngine.Time.deltaTime;
    }
    #endregion
}
