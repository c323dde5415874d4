/*
 * Shows the unlock price of a locked character, with a button that asks to unlock it. Setup moves
 * the content joint to the panel's left edge, creates the two price labels and the button, and
 * starts hidden. Refresh stores the character and writes its price, and a tap on the button passes
 * the stored id to the callback. The walkInOut setter turns and fades every element together.
 */
using UnityEngine;

public class Character_InfoPanel_Unlock : UIComponent
{
    System.Action<CharacterId> onUnlock;

    public Transform mainJoint_T;
    public tk2dSprite unlockIconSprite;
    public tk2dSlicedSprite unlockPanelSprite;
    public tk2dSlicedSprite unlockPricingPanelSprite;
    public tk2dSprite unlockPricingIconSprite;
    public Transform unlockButtonJoint_T;
    GrowButton unlockButton;
    public Transform unlock_PriceDescription_Joint_T;
    public Transform unlock_Price_Joint_T;
    Label unlock_PriceDescription_Label;
    Label unlock_Price_Label;

    // 数据
    Data.Character characterData;

    // 参数
    private float mainWidth = 430;

    private Color titleTextColor = UIConfig.titleTextColor;
    private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
    Color contentTextColor = UIConfig.contentTextColor_Brown;

    public void Setup(System.Action<CharacterId> onUnlock)
    {
        this.onUnlock = onUnlock;

        // Shifts all children 430 to the left, so the content starts at the same left edge the
        // other cards lay out from.
        this.mainJoint_T.localPosition = new Vector3(-mainWidth, 0);

        unlock_PriceDescription_Label = Label.Create(unlock_PriceDescription_Joint_T);
        unlock_PriceDescription_Label.
            SetSize(5).
            SetTextAnchor(TextAnchor.LowerLeft).
            SetDrawOrder(15).Commit();
        unlock_Price_Label = Label.Create(unlock_Price_Joint_T);
        unlock_Price_Label.
            SetSize(7).
            SetTextAnchor(TextAnchor.MiddleRight).
            SetDrawOrder(15).
            SetColor(contentTextColor).
            Commit();

        // 135 wide, which is 10 more than the upgrade button.
        unlockButton = GrowButton.Create(unlockButtonJoint_T).
           SetText("@ui.character.unlockCharacter", new Color(0.3f, 0.2f, 0f), 7.5f).
           SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").
           SetSize(135, 65).
           SetAnchor(AnchorIds.MIDDLE_LEFT).
           SetDrawOrder(20);
        unlockButton.Commit();

        // Runs after the labels and button exist, since the setter writes to all of them.
        walkInOut = 0;
    }

    public void Refresh(Data.Character characterData)
    {
        this.characterData = characterData;

        // The caption is set on every Refresh, although it does not depend on the character.
        unlock_PriceDescription_Label.SetText("@ui.character.unlock.title").Commit();
        // The price is formatted with Common.NumberText, the same formatting used for the upgrade
        // price.
        unlock_Price_Label.SetText(Common.NumberText(characterData.price)).Commit();
    }

    public float walkInOut
    {
        set
        {
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(89, 15, value), 0);

            unlockIconSprite.color = new Color(1, 1, 1, value);
            unlockPanelSprite.color = new Color(1, 1, 1, value);
            // Keeps the pricing panel's own tint and replaces only its alpha.
            unlockPricingPanelSprite.color = new Color(unlockPricingPanelSprite.color.r, unlockPricingPanelSprite.color.g, unlockPricingPanelSprite.color.b, value);
            unlockPricingIconSprite.color = new Color(1, 1, 1, value);

            unlock_PriceDescription_Label.SetColor(new Color(1, 1, 1, value)).Commit();
            unlock_Price_Label.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();

            unlockButton.alpha = value;
        }
    }

    public override void OnButtonTap(Button button)
    {
        // Other buttons are ignored. The id comes from the character stored by Refresh.
        if (button == unlockButton)
        {
            onUnlock(characterData.characterId);
        }
    }
}
