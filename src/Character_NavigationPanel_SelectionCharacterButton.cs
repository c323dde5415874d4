/*
 * A character button in the selection row, showing the character's icon, a level or lock caption,
 * and a lock mark. Refresh sets these from the character's data and picks the tap sound. walkInOut
 * fades the parts, and drawOrder restacks them. The caption label is created lazily on first use,
 * so any of these members may be the one that builds it.
 */
using UnityEngine;

public class Character_NavigationPanel_SelectionCharacterButton : Button
{
    public Data.Character characterData;
    public tk2dSprite platformSprite;
    public tk2dSprite backgroundSprite;
    public tk2dSprite characterSprite;
    public tk2dSlicedSprite panelSprite;
    public tk2dSprite lockedSprite;

    Label _titleLabel;
    /// <summary>
    /// Created once, on first access, under panelSprite: white text with a dark border.
    /// </summary>
    Label titleLabel
    {
        get
        {
            if (_titleLabel == null)
            {
                _titleLabel = AddLabel(panelSprite.transform).
                    SetDrawOrder(20).
                    SetTextAnchor(TextAnchor.MiddleCenter).
                    SetColor(new Color(1, 1, 1, 1)).
                    SetBorder(true, new Color(0.15686275f, 0.13725491f, 0.11764706f, 1f));
            }
            return _titleLabel;
        }
    }

    Color panelColor = new Color(0.15686275f, 0.13725491f, 0.11764706f, 0.5882353f);

    public void Refresh(Data.Character characterData)
    {
        this.characterData = characterData;
        characterSprite.SetSprite(characterData.characterSettingPreset.homeInterfaceIconSpriteName);

        // Unlocked: "Lv." plus the level at size 6.5, the lock mark hidden, and the normal tap
        // sound. Locked: the key text at the smaller size 5.5, the lock mark shown, and the
        // blocked tap sound.
        if (characterData.isUnlocked)
        {
            titleLabel.SetText("Lv." + characterData.currentLevel).SetSize(6.5f).Commit();
            lockedSprite.GetComponent<Renderer>().enabled = false;
            tapSound = SfxIds.UI_TAP;
        }
        else
        {
            titleLabel.SetText("@ui.character.unlocked").SetSize(5.5f).Commit();
            lockedSprite.GetComponent<Renderer>().enabled = true;
            tapSound = SfxIds.UI_TAP_BLOCK;
        }
    }

    public float walkInOut
    {
        set
        {
            platformSprite.color = new Color(1, 1, 1, value);
            backgroundSprite.color = new Color(1, 1, 1, value);
            characterSprite.color = new Color(1, 1, 1, value);
            lockedSprite.color = new Color(1, 1, 1, value);
            // The panel's own alpha of about 0.59 acts as a ceiling and is scaled by the value.
            panelSprite.color = new Color(panelColor.r, panelColor.g, panelColor.b, panelColor.a * value);
            titleLabel.SetColor(new Color(1, 1, 1, value)).Commit();
        }
    }

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // The caption stays 10 above the sprites, so it draws over the panel.
            titleLabel.drawOrder = value + 10;
        }
    }
}
