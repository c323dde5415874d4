/*
 * A button showing one game mode. Setup picks the label text and icon for NORMAL or LEAGUE and
 * installs hover handlers that swap the border sprite. The drawOrder and alpha setters apply the
 * same value to the sprites and the label, and the label is created on first use.
 */
using UnityEngine;

public class Matching_NavigationPanelModeSelection : Button {
    public enum Mode
    {
        NONE,
        NORMAL,
        LEAGUE,
    }

    public tk2dSprite iconSprite;
    public tk2dSprite borderSprite;
    public Transform actionNameJoint_T;
    Label _actionNameLabel;
    /// <summary>
    /// Created under actionNameJoint_T on first access, so drawOrder or alpha can be set before
    /// Setup and still find a label.
    /// </summary>
    Label actionNameLabel
    {
        get
        {
            if(_actionNameLabel == null)
            {
                _actionNameLabel = AddLabel(actionNameJoint_T)
                    .SetSize(5.8f)
                    .SetTextAnchor(TextAnchor.MiddleCenter)
                    .SetBold(true)
                    .SetColor(Common.HexToColor("#ffffff"))
                    .Commit();
            }
            return _actionNameLabel;
        }
    }

    public Mode currentMode = Mode.NONE;

    public void Setup(Mode mode)
    {
        // Calling Setup again with the same mode does nothing. Because the field starts at NONE,
        // Setup(NONE) on a fresh button installs no hover handlers.
        if (currentMode != mode)
        {
            currentMode = mode;

            onHover = () =>
            {
                borderSprite.SetSprite("outlookBorderHover");
            };

            onLeave = () =>
            {
                borderSprite.SetSprite("outlookBorder");
            };

            // NONE has no case, so neither the label text nor the icon is set for it.
            switch (mode)
            {
                case Mode.NORMAL:
                    actionNameLabel.SetText("@ui.gameMode.normal").Commit();
                    iconSprite.SetSprite("UI_Icon_GameMode_Normal");
                    break;
                case Mode.LEAGUE:
                    actionNameLabel.SetText("@ui.gameMode.league").Commit();
                    iconSprite.SetSprite("UI_Icon_GameMode_League");
                    break;
            }
        }

    }

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // The label draws 5 above the sprites so it stays on top of the icon and border.
            actionNameLabel.drawOrder = value + 5;
        }
    }

    public float alpha
    {
        set
        {
            spritesAlpha = value;
            actionNameLabel.alpha = value;
        }
    }
}
