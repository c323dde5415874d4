/*
 * Builds and drives the character upgrade card: a title row, then either the next upgrade's
 * attribute gain with its price and a power-up button, or a level-max message. Setup lays out the
 * title, creates every label and the button under their joints, and finishes hidden. Refresh picks
 * which of the two joints is active and fills its text from the character, and OnButtonTap hands
 * the stored character id to the callback. The walkInOut setter fades the elements of both
 * branches together, whichever one is showing.
 */
using UnityEngine;

public class Character_InfoPanel_PowerUp : UIComponent
{
    /// <summary>
    /// Sprite names for the currency icon, chosen by price in Refresh.
    /// </summary>
    public const string coinName = "UI_CoinSmall";
    public const string diamondName = "UI_DiamondSmall";

    public tk2dSlicedSprite breakLineSprite;
    public tk2dSprite titleIconSprite;
    Label titleLabel;
    System.Action<CharacterId> onPowerUp;
    public tk2dSlicedSprite powerUpPanelSprite;
    public tk2dSlicedSprite powerUpPricingPanelSprite;
    public tk2dSprite powerUpPricingIconSprite;
    public Transform powerUpButtonJoint_T;
    GrowButton powerUpButton;
    public Transform canPowerUpJoint_T;
    public Transform levelMaxJoint_T;
    public Transform powerUpDataJoint_T;
    Label powerUpData_Type_Label;
    Label powerUpData_Value_Label;
    public Transform powerUp_PriceDescription_Joint_T;
    public Transform powerUp_Price_Joint_T;
    Label powerUpData_PriceDescription_Label;
    Label powerUpData_Price_Label;
    public tk2dSlicedSprite powerMaxPanelSprite;
    public Transform levelMax_description_T;
    Label levelMax_description_Label;

    public tk2dSprite currencyIcon;



    // 参数
    private float mainWidth = 430;
    private float titleHeight = 60;
    private float contentHeight = 320;

    private Color titleTextColor = UIConfig.titleTextColor;
    private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
    Color contentTextColor = UIConfig.contentTextColor_Brown;

    private float spacing = 15;

    // 数据
    Data.Character characterData;

    public void Setup(System.Action<CharacterId> onPowerUp)
    {
        this.onPowerUp = onPowerUp;
        // Layout grows leftward from the panel's origin. The title icon is centred in a 60-unit
        // square at (-400, -30), and the break line is 430 - 60 - 15 = 355 wide at y = -60.
        this.titleIconSprite.transform.localPosition = new Vector3(-mainWidth + titleHeight / 2, -titleHeight / 2, 0);
        this.breakLineSprite.dimensions = new Vector2(mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
        this.breakLineSprite.transform.localPosition = new Vector3(0, -titleHeight, 0);

        titleLabel = Label.Create(transform);
        titleLabel.SetText("@ui.character.upgrade.title");
        titleLabel.SetSize(9).SetColor(titleTextColor).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10).Commit();
        // Title text starts at x = -355, right of the icon, with its bottom 15 above the break
        // line.
        titleLabel.localX = -mainWidth + titleHeight + spacing;
        titleLabel.localY = -titleHeight + spacing;

        // Both branch joints share the same spot, (-400, -75), because Refresh keeps only one of
        // them active.
        levelMaxJoint_T.transform.localPosition = new Vector3(-400, -titleHeight - spacing);
        canPowerUpJoint_T.transform.localPosition = new Vector3(-400, -titleHeight - spacing);

        // Type and value labels share one joint: the attribute name is anchored on its bottom
        // edge, directly above the number, which is anchored on its top edge.
        powerUpData_Type_Label = Label.Create(powerUpDataJoint_T);
        powerUpData_Type_Label.
            SetSize(6).
            SetTextAnchor(TextAnchor.LowerCenter).
            SetDrawOrder(15).Commit();

        powerUpData_Value_Label = Label.Create(powerUpDataJoint_T);
        powerUpData_Value_Label.
            SetSize(8).
            SetTextAnchor(TextAnchor.UpperCenter).
            SetDrawOrder(15).Commit();

        powerUpData_PriceDescription_Label = Label.Create(powerUp_PriceDescription_Joint_T);
        powerUpData_PriceDescription_Label.
            SetSize(5).
            SetTextAnchor(TextAnchor.LowerLeft).
            SetDrawOrder(15).Commit();

        powerUpData_Price_Label = Label.Create(powerUp_Price_Joint_T);
        powerUpData_Price_Label.
            SetSize(7).
            SetTextAnchor(TextAnchor.MiddleRight).
            SetDrawOrder(15).
            SetColor(contentTextColor).
            Commit();

        // Draw order 20 keeps the button above the labels at 15 and the title at 10.
        powerUpButton = GrowButton.Create(powerUpButtonJoint_T).
                SetText("@ui.character.upgrade.powerUp", new Color(0.3f, 0.2f, 0f), 7.5f).
                SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").
                SetSize(125, 65).
                SetAnchor(AnchorIds.MIDDLE_LEFT).
                SetDrawOrder(20);
        powerUpButton.Commit();

        levelMax_description_Label = Label.Create(levelMax_description_T);
        levelMax_description_Label.
            SetSize(7).
            SetTextAnchor(TextAnchor.MiddleLeft).
            SetDrawOrder(15).Commit();

        // Must stay last, because the setter touches every label and the button, and those exist
        // only after the lines above.
        walkInOut = 0;

    }

    public void Refresh(Data.Character characterData)
    {
        this.characterData = characterData;

        // Exactly one of the two joints is shown, decided by isLevelMax.
        canPowerUpJoint_T.gameObject.SetActive(!characterData.isLevelMax);
        levelMaxJoint_T.gameObject.SetActive(characterData.isLevelMax);

        if (!characterData.isLevelMax)
        {
            powerUpData_Type_Label.SetText(Data.Character.AttributeType2Name(characterData.powerUpAttributeType)).Commit();
            // Mathf.RoundToInt rounds halves to the even integer, so a gain of 2.5 shows as +2 and
            // a gain of 3.5 shows as +4.
            powerUpData_Value_Label.SetText("+" + Mathf.RoundToInt(characterData.powerUpValue)).Commit();
            // The key carries the level being bought as its num parameter; at currentLevel 3 the
            // text names level 4.
            powerUpData_PriceDescription_Label.SetText("@ui.character.upgrade.price.title#@num#" + (characterData.currentLevel + 1) + "#").Commit();
            powerUpData_Price_Label.SetText(Common.NumberText(characterData.levelSetting.upgradePrice)).Commit();

            // Prices of 1000 and above show the coin icon, and lower prices show the diamond: 999
            // gives the diamond, 1000 gives the coin.
            if (characterData.levelSetting.upgradePrice >= 1000)
            {
                currencyIcon.SetSprite(coinName);
            }
            else
            {
                currencyIcon.SetSprite(diamondName);
            }
        }
        else
        {
            // Only the level-max label is filled in this branch. The upgrade labels keep whatever
            // text they had from an earlier Refresh.
            levelMax_description_Label.SetText("@ui.character.upgrade.max#@name#" + characterData.name + "#").Commit();
        }


    }

    public float walkInOut
    {
        set
        {
            // Same turn as the other left-side cards: 89° at 0 to 15° at 1, with the input clamped
            // by Mathf.Lerp.
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(89, 15, value), 0);

            titleLabel.SetColor(new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
            breakLineSprite.color = new Color(titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);

            titleIconSprite.color = new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value);

            // Panel sprites keep their own tint and take only the new alpha.
            powerUpPanelSprite.color = new Color(powerUpPanelSprite.color.r, powerUpPanelSprite.color.g, powerUpPanelSprite.color.b, value);
            powerUpPricingPanelSprite.color = new Color(powerUpPricingPanelSprite.color.r, powerUpPricingPanelSprite.color.g, powerUpPricingPanelSprite.color.b, value);
            powerUpPricingIconSprite.color = new Color(powerUpPricingIconSprite.color.r, powerUpPricingIconSprite.color.g, powerUpPricingIconSprite.color.b, value);

            powerMaxPanelSprite.color = new Color(powerMaxPanelSprite.color.r, powerMaxPanelSprite.color.g, powerMaxPanelSprite.color.b, value);

            powerUpData_Type_Label.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();
            powerUpData_Value_Label.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();

            // The price caption and the level-max text are drawn white rather than in the content
            // colour.
            powerUpData_PriceDescription_Label.SetColor(new Color(1, 1, 1, value)).Commit();
            powerUpData_Price_Label.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();

            powerUpButton.alpha = value;

            levelMax_description_Label.SetColor(new Color(1, 1, 1, value)).Commit();
        }
    }

    public override void OnButtonTap(Button button)
    {
        // Any button other than the power-up button is ignored. The id comes from the character
        // stored by the last Refresh.
        if (button == powerUpButton)
        {
            onPowerUp(characterData.characterId);
        }
    }
}
