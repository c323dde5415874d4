/*
 * Bottom navigation bar holding a back button and the row of character buttons. Setup builds the
 * selection row first, because the width it returns is needed to centre the row, then sizes a
 * transparent bar across the canvas. Taps and walk-in/out progress reaching this panel are
 * forwarded to the selection row as well as handled here.
 */
using UnityEngine;

public class Character_NavigationPanel : UIComponent
{
    Data.Character characterData;

    public Transform mainJoint_T;
    public tk2dSlicedSprite backgroundSprite;

    public Button backButton;
    public tk2dSprite backButtonSprite;

    System.Action onBack;
    System.Action<CharacterId> onCharacterSelected;
    public Character_NavigationPanel_Selection selectionPanel;

    Color textColor = new Color(0.2f, 0.15f, 0.11f, 0.9f);

    Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, 0.1f);
    float height = 140;


    public void Setup(System.Action onBack, System.Action<CharacterId> onCharacterSelected)
    {
        this.onBack = onBack;
        this.onCharacterSelected = onCharacterSelected;

        var width = selectionPanel.Setup((characterId) =>
        {
            onCharacterSelected(characterId);
        });
        // Centres the row: with canvasWidth 1920 and five characters (700 wide), the row starts at
        // 960 - 350 = 610.
        selectionPanel.localX = canvasWidth / 2 - width / 2;

        backgroundSprite.dimensions = new Vector2(canvasWidth, height);
        backgroundSprite.color = new Color(0, 0, 0, 0);
        backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

        backButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // Puts the back button at (70, 70), the middle of the bar's first 140-unit square.
        backButton.localX = height / 2;
        backButton.localY = height / 2;
        walkInOut = 0;
    }

    public void Refresh()
    {
        selectionPanel.Refresh();
    }

    public override void OnButtonTap(Button button)
    {
        if (button == backButton)
        {
            onBack();
        }

        // Every tap is also offered to the selection row, which picks out its own character
        // buttons.
        selectionPanel.OnButtonTap(button);

        base.OnButtonTap(button);
    }

    public override void OnWalkInOut(float offset)
    {
        this.walkInOut = offset;
        base.OnWalkInOut(offset);
    }

    public float walkInOut
    {
        set
        {
            backgroundSprite.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, backgroundColor.a * value);
            backButtonSprite.color = new Color(backButtonSprite.color.r, backButtonSprite.color.g, backButtonSprite.color.b, value);
            // The bar slides up from 140 below to 0, while its background fades in to at most 0.1
            // alpha.
            mainJoint_T.transform.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);
            selectionPanel.walkInOut = value;
        }
    }

}
