/*
 * A tappable action button for one jewel that shows an icon, a border that changes on hover and
 * leave, and a name label. Setup stores the jewel and the action type, then picks the icon and the
 * label text for that type. The MOUNTED case instead shows the mounted outlook's sprite, hides the
 * label joint and disables the component. The drawOrder setter keeps the label just above the
 * button's sprites.
 */
using UnityEngine;

public class Jewel_InventoryActionButton : Button
{
    public tk2dSprite iconSprite;
    public tk2dSprite borderSprite;
    public Transform actionNameJoint_T;
    /// <summary>
    /// SELL, MOUNT and UNMOUNT show fixed icons with a text label, while MOUNTED turns the button
    /// into a non-interactive display.
    /// </summary>
    public enum ActionType
    {
        SELL,
        MOUNT,
        MOUNTED,
        UNMOUNT
    }
    private Label _actionNameLabel;

    #region External Data

    public Data.UserJewel userJewelData;
    public ActionType actionType;
    #endregion

    #region Label
    private Label actionNameLabel
    {
        get
        {
            // Built on first access, so repeated Setup calls for different jewels reuse one label
            // on actionNameJoint_T.
            if (_actionNameLabel == null)
            {
                _actionNameLabel = AddLabel(actionNameJoint_T).SetSize(6.3f).SetTextAnchor (TextAnchor.MiddleCenter).SetBold (true).SetColor (Common.HexToColor("#ffffff")).Commit();
            }
            return _actionNameLabel;
        }
    }
    #endregion

    public void Setup(Data.UserJewel userJewelData, ActionType actionType)
    {
        this.userJewelData = userJewelData;
        this.actionType = actionType;

        this.onHover = delegate(){
            borderSprite.SetSprite ("outlookBorderHover");
        };

        this.onLeave = delegate(){
            borderSprite.SetSprite ("outlookBorder");
        };

        // Restored before the switch because an earlier MOUNTED setup may have hidden the joint
        // and disabled the component; the other cases rely on this reset.
        actionNameJoint_T.gameObject.SetActive (true);
        this.enabled = true;
        switch (actionType)
        {
            case ActionType.MOUNT:
                actionNameLabel.SetText ("@ui.jewel.action.mount").Commit();
                iconSprite.SetSprite ("Icon_Jewel_Action_Mount");
                break;
            case ActionType.MOUNTED:
                iconSprite.SetSprite (userJewelData.mountedOutlookData.spriteName);
                actionNameJoint_T.gameObject.SetActive (false);
                this.enabled = false;
                break;
            case ActionType.SELL:
                actionNameLabel.SetText ("@ui.jewel.action.sell").Commit();
                iconSprite.SetSprite ("Icon_Jewel_Action_Sell");
                break;
            case ActionType.UNMOUNT:
                actionNameLabel.SetText ("@ui.jewel.action.unmount").Commit();
                iconSprite.SetSprite ("Icon_Jewel_Action_Unmount");
                break;
        }

    }
    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // Keeps the label above the sprites: a value of 20 gives sprites 20 and label 25.
            // Reading actionNameLabel here creates the label if it does not exist yet.
            actionNameLabel.drawOrder = value + 5;
        }
    }
}
