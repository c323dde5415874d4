/*
 * One selectable mine-type card in the mine selection panel. Setup creates four labels from the
 * MineSlot text helpers, swaps the icon and mask sprites for the given type, and shows only the
 * currency icon that matches it. The drawOrder and alpha setters pass their values to whichever
 * labels exist. This lets the parent panel fade and layer each card as one unit.
 */
using UnityEngine;

using Data;

public class Jewel_MineSelectionOption : Button
{
    public Transform mainJoint_T;

    public GameObject coinIcon;
    public GameObject gemIcon;
    public GameObject secretStoneIcon;


    private Color mainTextColor = Common.HexToColor("#ffffff");
    /// <summary>
    /// Setup fills only slots 0 to 3, and both setters skip the null slots.
    /// </summary>
    private Label[] labels = new Label[10];

    public tk2dSprite mainIconSprite;
    public tk2dSprite maskSprite;

    #region External Data
    public MineSlot.MineType mineType;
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
        }
    }

    /// <summary>
    /// The panel calls this once per card, right after instantiating it from the prefab. It creates
    /// new labels on every call.
    /// </summary>
    public void Setup(MineSlot.MineType mineType)
    {
        this.mineType = mineType;
       
        labels [0] = AddLabel (mainJoint_T).SetPosition (0, -35f).SetSize (7f).SetTextAnchor (TextAnchor.MiddleCenter).SetColor(MineSlot.GetMineTypeTitleColor(mineType)).SetBold(true).SetBorder (true).SetText (MineSlot.GetMineTypeTitle (mineType)).Commit ();
        labels [1] = AddLabel (mainJoint_T).SetPosition (0, -75f).SetSize (4.8f).SetTextAnchor (TextAnchor.UpperCenter).SetColor(mainTextColor).SetBold(true).SetBorder (true).SetText (MineSlot.GetMineTypeDescription (mineType)).SetWordWarp(230f).Commit();
        labels [2] = AddLabel (mainJoint_T).SetPosition (0, -310f).SetSize (4.8f).SetTextAnchor (TextAnchor.MiddleCenter).SetColor(mainTextColor).SetBold(true).SetBorder (true).SetText (MineSlot.GetMineTimeDescription (mineType)).Commit();
        labels [3] = AddLabel (mainJoint_T).SetPosition (20f, -350f).SetSize (5f).SetTextAnchor (TextAnchor.MiddleCenter).SetColor(mainTextColor).SetBold(true).SetBorder (true).SetText (MineSlot.GetMineCostDescription (mineType)).Commit();
    
        // Types other than these three, such as NONE, keep the prefab's sprites.
        switch(mineType)
        {
            case MineSlot.MineType.COIN_MINE:
                mainIconSprite.SetSprite ("UI_Icon_Mine_01");
                maskSprite.SetSprite ("MineTypePanel-PaymentA");
                break;
            case MineSlot.MineType.GEM_MINE:
                mainIconSprite.SetSprite ("UI_Icon_Mine_02");
                maskSprite.SetSprite ("MineTypePanel-PaymentB");
                break;
            case MineSlot.MineType.SEPCIAL_MINE:
                mainIconSprite.SetSprite ("UI_Icon_Mine_03");
                maskSprite.SetSprite ("MineTypePanel-PaymentC");
                break;
        }

        // Exactly one currency icon is active for each of the three handled types; for any other
        // type all three are hidden.
        coinIcon.SetActive (mineType == MineSlot.MineType.COIN_MINE);
        gemIcon.SetActive (mineType == MineSlot.MineType.GEM_MINE);
        secretStoneIcon.SetActive (mineType == MineSlot.MineType.SEPCIAL_MINE);
    }
}
