/*
 * A modal panel that lets the player pick a mine type. Setup stores the selection callback,
 * stretches a dimming mask over the whole canvas, and builds a title, a back button and three
 * option cards. It lays the cards out in a centred row and sizes the background to fit. Tapping a
 * card opens a confirmation dialog. Confirming runs the currency check, and once that check
 * completes the panel walks out and then invokes the callback with the chosen type. While isBusy
 * is set, taps are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Data;

public class Jewel_MineSelectionPanel : UIComponent
{
    /// <summary>
    /// Starts true, so taps are ignored until something clears it. It is set again before each
    /// walk-out, so a second tap cannot start another exit.
    /// </summary>
    public bool isBusy = true;

    public Transform mainJoint_T;

    public tk2dSlicedSprite maskSprite;
    public BoxCollider maskCollider;

    public tk2dSlicedSprite backgroundSprite;
    public tk2dSlicedSprite breakLineSprite;
    public GameObject optionPrefab;
    GrowButton cancelButton;

    #region External Data
    Action<MineSlot.MineType> onMineTypeSelected;
    #endregion

    #region Cached Java Script
    public Vector2 size
    {
        get {
            // Looks up the collider on this object on every read; without a collider the size is
            // zero.
            BoxCollider collider = this.GetComponent<BoxCollider>();
            if (collider == null)
                return Vector2.zero;
            return new Vector2 (collider.size.x, collider.size.y);
        }
    }
    #endregion

    #region Color
    private Color mainTextColor = Common.HexToColor("#ffffff");
    #endregion

    #region Label
    private Label[] labels = new Label[10];
    #endregion

    #region Option
    private List<Jewel_MineSelectionOption> options = new List<Jewel_MineSelectionOption>();
    #endregion

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;

            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i] != null)
                {
                    labels[i].drawOrder = (value + 30);
                }
            }

            foreach(var option in options)
            {
                // Cards, labels and the back button share a layer 30 above the panel sprites, and
                // each card puts its own labels at a further 30. With 2000 the panel labels get
                // 2030 and the card labels 2060.
                option.drawOrder = (value + 30);
            }

            if (cancelButton != null)
            {
                cancelButton.SetDrawOrder (value + 30, DrawLayerIds.DEFAULT).Commit ();
            }
        }
    }

    public float alpha
    {
        set
        {
            spritesAlpha = value;

            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i] != null)
                {
                    labels[i].alpha = value;
                }
            }

            foreach(var option in options)
            {
                option.alpha = value;
            }

            if (cancelButton != null)
            {
                cancelButton.alpha = value;
            }
        }
    }

    public void Setup(Action<MineSlot.MineType> onMineTypeSelected)
    {
        this.onMineTypeSelected = onMineTypeSelected;

        // Offset 0 makes the mask transparent and puts the panel at its start position before any
        // layout work.
        OnWalkInOut (0.0f);

        // Made 10 units larger than the canvas in each dimension; the collider is then sized to
        // the same dimensions.
        maskSprite.dimensions = new Vector2 (this.canvasWidth + 10, this.canvasHeight + 10);
        maskCollider.size = new Vector3 (maskSprite.dimensions.x, maskSprite.dimensions.y, 0f);


        labels [0] = AddLabel (mainJoint_T).SetPosition (0, -50f).SetSize (8.5f).SetTextAnchor (TextAnchor.MiddleCenter).SetColor("#645645").SetText ("@ui.jewel.refine.start.selectMode").Commit ();
        cancelButton = GrowButton.Create (mainJoint_T)
            .SetPosition (0, -525f)
            .SetText ("@button.back", 6f)
            .SetSize (280f, 60f)
            .SetAnchor (AnchorIds.MIDDLE_CENTER).Commit();

        cancelButton.tapSound = SfxIds.DIALOG_POPDOWN;

        #region Options
        Jewel_MineSelectionOption coinOption = InstantiateAt<Jewel_MineSelectionOption> (optionPrefab, mainJoint_T);
        coinOption.Setup (MineSlot.MineType.COIN_MINE);
        options.Add (coinOption);

        Jewel_MineSelectionOption gemOption = InstantiateAt<Jewel_MineSelectionOption> (optionPrefab, mainJoint_T);
        gemOption.Setup (MineSlot.MineType.GEM_MINE);
        options.Add (gemOption);

        Jewel_MineSelectionOption secretOption = InstantiateAt<Jewel_MineSelectionOption> (optionPrefab, mainJoint_T);
        secretOption.Setup (MineSlot.MineType.SEPCIAL_MINE);
        options.Add (secretOption);

        // The cards are centred on x = 0. With uiWidth 250, each slot is 280 wide and the total is
        // 840, so the centres land at -280, 0 and 280.
        float optionWidth = options [0].uiWidth + 30;
        float optionsWidthTotal = optionWidth * options.Count;
        for (int i = 0; i < options.Count; ++i)
        {
            options [i].localY = -100f;
            options [i].localX = (optionsWidthTotal / -2) + (i * optionWidth) + (optionWidth / 2);
        }

        // The background is 40 units wider than the cards on each side, 920 in the example, and
        // the break line takes 80% of that, 736.
        backgroundSprite.dimensions = new Vector2 (optionsWidthTotal + 80, backgroundSprite.dimensions.y);

        breakLineSprite.dimensions = new Vector2 (backgroundSprite.dimensions.x * 0.8f, breakLineSprite.dimensions.y);
        boxCollider.size = new Vector3 (backgroundSprite.dimensions.x, boxCollider.size.y, 0f);

        #endregion

        drawOrder = 2000;

        // Applied again because the earlier call set alpha before the labels, cards and back
        // button existed; this call brings them to offset 0 as well.
        OnWalkInOut (0.0f);

    }

    public override void OnButtonTap(Button button)
    {
        if (isBusy == true)
            return;

        foreach (Jewel_MineSelectionOption option in options)
        {
            MineSlot.MineType mineType = option.mineType;
            if (button.guid == option.guid)
            {
                // A card whose type is NONE opens no dialog.
                if (mineType != MineSlot.MineType.NONE){
                    DialogSetting ds = new DialogSetting ();
                    ds.SetTitle (MineSlot.GetMineTypeTitle (mineType));

                    switch (option.mineType)
                    {
                    case MineSlot.MineType.COIN_MINE:
                        // The cost index is 0 for the coin mine, 1 for the gem mine and 2 for
                        // SEPCIAL_MINE, and CheckAsset charges the same indices. The SEPCIAL_MINE
                        // text shows no cost.
                        ds.SetSubTitle ("@dialog.jewel.refine.mine.mode.01.confirm.description", "@coin", Common.NumberText(RSProductionData.Get().configData.jewelConfig.mineCost[0]), "@mineTitle", MineSlot.GetMineTypeTitle (option.mineType));
                        break;
                    case MineSlot.MineType.GEM_MINE:
                        ds.SetSubTitle ("@dialog.jewel.refine.mine.mode.02.confirm.description", "@gem", Common.NumberText(RSProductionData.Get().configData.jewelConfig.mineCost[1]), "@mineTitle", MineSlot.GetMineTypeTitle (option.mineType));
                        break;
                    case MineSlot.MineType.SEPCIAL_MINE:
                        ds.SetSubTitle ("@dialog.jewel.refine.mine.mode.03.confirm.description", "@mineTitle", MineSlot.GetMineTypeTitle (option.mineType));
                        break;
                    }

                    ds.SetCancelButton(null);
                    ds.AddButton ("@dialog.jewel.refine.mine.confirm.action", new System.Action(() => {
                        // Captures this iteration's own mineType, so the dialog confirms the card
                        // that was actually tapped.
                        ConfirmMine(mineType);
                    }), true);

                    DialogController.Show(ds);
                }

            }
        }

        if (button == cancelButton)
        {
            this.isBusy = true;
            WalkOutAndDestroy (null, 0.2f);
        }

        // Base handling runs after the local checks, and is skipped entirely while the panel is
        // busy.
        base.OnButtonTap (button);
    }

    void ConfirmMine(MineSlot.MineType mineType)
    {
        // The walk-out and callback run only when CheckAsset's completion action is invoked, and
        // onMineTypeSelected fires only after the exit animation ends.
        CheckAsset (mineType, () => {
            isBusy = true;
            WalkOutAndDestroy (() => {
                onMineTypeSelected(mineType);
            }, 0.2f);
        });

    }

    void CheckAsset(MineSlot.MineType mineType, System.Action onComplete)
    {
        switch (mineType)
        {
            case MineSlot.MineType.COIN_MINE:
                Game.runtimeData.user.CoinRequire(RSProductionData.Get().configData.jewelConfig.mineCost[0], onComplete, () => {});
                break;
            case MineSlot.MineType.GEM_MINE:
                Game.runtimeData.user.DiamondRequire(RSProductionData.Get().configData.jewelConfig.mineCost[1], onComplete, () => {});
                break;
            case MineSlot.MineType.SEPCIAL_MINE:
                Game.runtimeData.user.SecretStoneRequire(RSProductionData.Get().configData.jewelConfig.mineCost[2], onComplete, () => {});
                break;
        }
    }

    #region Animation
    public override void OnWalkInOut(float offset)
    {
        // The joint moves from canvasHeight / -2 at offset 0 to uiHeight / 2 at offset 1; with a
        // canvas 720 high and a panel 600 high, that is -360 to 300. The mask darkens to alpha
        // 0.75 over the same range.
        float animatePosY = uiHeight / 2;
        float outPosY = canvasHeight / -2;

        alpha = offset;
        maskSprite.color = new Color (0, 0, 0, 0.75f * offset);
        mainJoint_T.transform.localPosition = new Vector3 (0.0f, Easing.EaseOutCubic(outPosY, animatePosY, offset), 0.0f);

        base.OnWalkInOut (offset);
    }


    #endregion
}
