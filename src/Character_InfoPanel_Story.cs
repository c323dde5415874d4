/*
 * Shows a character's introduction text under a titled header, on a translucent background box.
 * Setup sizes and places the header, box and labels once and starts hidden. Refresh only replaces
 * the body text, and the walkInOut setter turns the panel and fades its parts together.
 */
using UnityEngine;

public class Character_InfoPanel_Story : UIComponent
{
    public tk2dSlicedSprite breakLineSprite;
    public tk2dSlicedSprite bgSprite;
    public tk2dSprite titleIconSprite;
    Label titleLabel;
    Label contentLabel;

    // 参数
    private float mainWidth = 430;
    private float titleHeight = 60;
    private float contentHeight = 280;

    private Color titleTextColor = UIConfig.titleTextColor;
    private Color titleBreakLineColor = UIConfig.titleBreakLineColor;

    private float spacing = 15;
    private float contentPadding = 15;

    Color contentTextColor = UIConfig.contentTextColor_Brown;
    Color bgColor = new Color(1, 1, 1, 0.9f);



    public void Setup()
    {
        // Layout grows leftward from the origin, as on the upgrade card: the icon is centred at
        // (-400, -30) and the break line is 355 wide at y = -60.
        this.titleIconSprite.transform.localPosition = new Vector3(-mainWidth + titleHeight / 2, -titleHeight / 2, 0);
        this.breakLineSprite.dimensions = new Vector2(mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
        this.breakLineSprite.transform.localPosition = new Vector3(0, -titleHeight, 0);
        // The 430 × 280 box starts 15 below the break line, at y = -75.
        this.bgSprite.dimensions = new Vector2(mainWidth, contentHeight);
        this.bgSprite.transform.localPosition = new Vector3(0, -titleHeight - spacing, 0);

        titleLabel = Label.Create(transform);
        titleLabel.SetText("@character.introduction.title");
        titleLabel.SetSize(9).SetColor(titleTextColor).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10).Commit();
        titleLabel.localX = -mainWidth + titleHeight + spacing;
        titleLabel.localY = -titleHeight + contentPadding;

        contentLabel = Label.Create(transform);
        contentLabel.
            SetSize(6.5f).
            SetColor(contentTextColor).
            SetTextAnchor(TextAnchor.UpperLeft).
            SetDrawOrder(10).
            SetWordWarp(mainWidth - contentPadding - contentPadding).Commit();
        // Text sits 15 inside the box on each side, starting at x = -415, y = -90, and wraps at
        // 430 - 30 = 400.
        contentLabel.localX = -mainWidth + contentPadding;
        contentLabel.localY = -titleHeight - spacing - contentPadding;

        walkInOut = 0;
    }

    public void Refresh(Data.Character characterData)
    {
        // The introduction is passed as it is, without the '@' key prefix the title uses.
        contentLabel.SetText(characterData.introduction).Commit();
    }

    public float walkInOut
    {
        set
        {
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(89, 15, value), 0);
            titleLabel.SetColor(new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
            contentLabel.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();
            breakLineSprite.color = new Color(titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
            // The box's own 0.9 alpha acts as a ceiling, so it is 0.9 when fully shown and 0.45
            // when half shown.
            bgSprite.color = new Color(bgColor.r, bgColor.g, bgColor.b, bgColor.a * value);
            titleIconSprite.color = new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value);

        }
    }


}
