/*
 * Fills and animates the skill card: a large icon on the left, with the skill's name, description
 * and skill-point count to its right. Setup places the labels once and starts hidden, Refresh
 * writes one character's skill into them, and the walkInOut setter turns and fades everything
 * together.
 */
using UnityEngine;

public class Character_InfoPanel_Skill : UIComponent
{

    public tk2dSlicedSprite breakLineSprite;
    Label titleLabel;
    Label contentLabel;
    Label skillPointLabel;
    public tk2dSprite iconBackgroundSprite;
    public tk2dSprite iconSprite;

    private float mainWidth = 430;
    private float iconSectionWidth = 130;
    private float titleHeight = 80;

    private Color titleTextColor = UIConfig.titleTextColor;
    private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
    private Color contentTextColor = UIConfig.contentTextColor;

    private float spacing = 10;

    public void Setup()
    {
        // This layout grows rightward: the text column starts at x = 130, is 430 - 130 = 300 wide,
        // and has its break line at y = -80.
        this.breakLineSprite.dimensions = new Vector2(mainWidth - iconSectionWidth, breakLineSprite.dimensions.y);
        this.breakLineSprite.transform.localPosition = new Vector3(iconSectionWidth, -titleHeight, 0);

        titleLabel = Label.Create(transform);
        titleLabel.SetSize(9).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10).Commit();
        titleLabel.localX = iconSectionWidth;
        // The title sits 10 above the break line, and the description begins 10 below it, wrapping
        // at the column width.
        titleLabel.localY = -titleHeight + spacing;

        contentLabel = Label.Create(transform);
        contentLabel.SetSize(6.5f).SetTextAnchor(TextAnchor.UpperLeft).SetDrawOrder(10).SetWordWarp(mainWidth - iconSectionWidth).Commit();
        contentLabel.localX = iconSectionWidth;
        contentLabel.localY = -titleHeight - spacing;

        skillPointLabel = Label.Create(transform);
        skillPointLabel.SetSize(5.5f).SetTextAnchor(TextAnchor.UpperCenter).SetDrawOrder(11).Commit();
        // Placed under the icon column, at x = 58 and 120 below the top.
        skillPointLabel.localX = 58;
        skillPointLabel.localY = -120;

        walkInOut = 0;
    }

    public void Refresh(Data.Character characterData)
    {
        // The preset holds bare text keys, so '@' is prefixed, as with the other keys these panels
        // pass to labels.
        titleLabel.SetText("@" + characterData.skillPreset.nameTK).Commit();
        contentLabel.SetText("@" + characterData.skillPreset.descriptionTK).Commit();

        // The skill-point count shown is the character's maxMp.
        skillPointLabel.SetText("@attributePanel.skillPoint#@num#" + characterData.maxMp + "#").Commit();
        iconSprite.SetSprite(characterData.skillPreset.iconSpriteName);
    }

    public float walkInOut
    {
        set
        {
            // Negative angles turn this card the opposite way from the left-side cards, from -89°
            // at 0 to -15° at 1.
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(-89, -15, value), 0);
            titleLabel.SetColor(new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
            contentLabel.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();
            skillPointLabel.SetColor(new Color(1, 1, 1, value)).Commit();
            this.breakLineSprite.color = new Color(titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
            iconBackgroundSprite.color = new Color(1, 1, 1, value);
            iconSprite.color = new Color(1, 1, 1, value);
        }
    }
}
