/*
 * A side panel with a header line and two action buttons for the jewel picked in the inventory.
 * Init must finish first: its coroutine parks the panel at its hidden position, waits a frame,
 * then creates the label and both buttons from the prefab. SetupAndShow fills the header and sets
 * the buttons to MOUNTED and UNMOUNT for a mounted jewel, or to MOUNT and SELL otherwise. It
 * slides the panel in only on the first call. Taps on either button are routed by that button's
 * action type.
 */
using System;
using System.Collections;
using UnityEngine;

using Data;
using UnityEngine.UI;

public class Jewel_InventoryActionPanel : UIComponent
{
    public Transform mainJoint_T;
    public Transform containerJoint_T;

    public tk2dSlicedSprite backgroundSprite;

    public GameObject actionButtonPrefab;
    public Transform actionButton1Joint_T;
    public Transform actionButton2Joint_T;

    private Jewel_InventoryActionButton actionButton1;
    private Jewel_InventoryActionButton actionButton2;
    /// <summary>
    /// Lets SetupAndShow slide the panel in only once, and lets WalkOutAndDestroy skip the exit
    /// animation for a panel that was never shown.
    /// </summary>
    private bool isShown = false;

    #region External Data
    private UserJewel userJewelData;
    #endregion

    #region Color
    private Color headerTextColor = Common.HexToColor("#ffffff");
    private Color mainTextColor = Common.HexToColor("#dddddd");
    #endregion

    #region Label
    private Label[] labels = new Label[10];
    #endregion

    public void Init()
    {
        StartCoroutine(_Init());
    }

    public IEnumerator _Init()
    {
        // Offset 0 puts the panel at its hidden start position before anything is built, so it is
        // not drawn in place during the frame wait.
        OnWalkInOut (0f);
        // Everything below runs one frame after Init, so calling SetupAndShow before then finds
        // labels[0] and both buttons still null.
        yield return null;

        labels [0] = AddLabel (containerJoint_T).
            SetPosition (0, -25f).
            SetSize (5.3f).
            SetTextAnchor (TextAnchor.MiddleCenter).
            SetColor (headerTextColor).
            Commit ();

        actionButton1 = InstantiateAt<Jewel_InventoryActionButton> (actionButtonPrefab, actionButton1Joint_T);

        actionButton2 = InstantiateAt<Jewel_InventoryActionButton> (actionButtonPrefab, actionButton2Joint_T);
        // Runs after both buttons exist because the drawOrder setter writes to them directly.
        drawOrder = 10;
    }

    public void SetupAndShow(Data.UserJewel userJewelData)
    {
        // This is a reference check, so tapping the same jewel object again rebuilds nothing. A
        // different object holding the same data still refreshes the panel.
        if (this.userJewelData == userJewelData)
            return;

        this.userJewelData = userJewelData;

        if (userJewelData.isMounted == true)
        {
            labels[0].SetText("@ui.jewel.mounted.already", "@outlookName", userJewelData.mountedOutlookData.name, "@characterName", Data.Character.GetName(userJewelData.mountedOutlookData.characterId)).Commit();
            actionButton1.Setup (userJewelData, Jewel_InventoryActionButton.ActionType.MOUNTED);
            actionButton2.Setup (userJewelData, Jewel_InventoryActionButton.ActionType.UNMOUNT);
        }
        else
        {
            labels[0].SetText("@ui.jewel.mounted.yet").Commit();
            actionButton1.Setup (userJewelData, Jewel_InventoryActionButton.ActionType.MOUNT);
            actionButton2.Setup (userJewelData, Jewel_InventoryActionButton.ActionType.SELL);
        }


        if (isShown == false)
        {
            isShown = true;

            WalkIn (null, 0.2f);
        }
    }

    #region Attribute
    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // Buttons sit 10 above the panel sprites and labels 30 above. With value 10 the
            // buttons get 20, their own labels 25, and the panel labels 40.
            actionButton1.drawOrder = value + 10;
            actionButton2.drawOrder = value + 10;

            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i] != null)
                {
                    labels[i].drawOrder = value + 30;
                }
            }
        }
    }
    #endregion

    #region Action
    public override void OnButtonTap(Button button)
    {
        base.OnButtonTap(button);

        // The two checks are independent, but a tap matches at most one of them because the
        // buttons are distinct instances.
        if (button == actionButton1)
        {
            OnActionButtonTap (actionButton1);
        }

        if (button == actionButton2)
        {
            OnActionButtonTap (actionButton2);
        }
    }

    void OnActionButtonTap(Jewel_InventoryActionButton actionButton)
    {
        switch (actionButton.actionType)
        {
            case Jewel_InventoryActionButton.ActionType.MOUNT:
                break;
            case Jewel_InventoryActionButton.ActionType.SELL:
                actionButton.userJewelData.Sell (
                    delegate() {
                    },
                    delegate(){
                });
                break;
            case Jewel_InventoryActionButton.ActionType.UNMOUNT:
                break;
        }
    }
    #endregion

    public float contentWidth
    {
        get
        {
            // This is the width left after 760 units are reserved; a canvas 1280 wide gives 520.
            return canvasWidth - 760f;
        }
    }

    #region Animation
    public override void OnWalkInOut(float offset)
    {
        // The x position moves between -(contentWidth + 50) at offset 0 and 0 at offset 1, so the
        // hidden panel sits fully left of its resting place.
        mainJoint_T.localPosition = new Vector3 ((Easing.EaseOutCubic(-contentWidth - 50.0f, 0.0f, offset)), 0, 0);
    }

    public override void WalkOutAndDestroy(System.Action onComplete = null, float time = 0.2f)
    {
        // A panel that was never shown has no exit to animate, so it runs onComplete at once and
        // destroys itself.
        if (isShown == true)
            base.WalkOutAndDestroy (onComplete, time);
        else
        {
            if (onComplete != null)
                onComplete ();
            this.Destroy();
        }
    }
    #endregion
}
