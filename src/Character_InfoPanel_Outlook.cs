/*
 * Shows four outlook-trial buttons for one character, each with an icon, and reports which trial
 * set the player picked. Setup stores the callback, places the buttons in a row and starts the
 * panel hidden. Refresh must then run with a character, because it both fills the icons and stores
 * the character that OnButtonTap reads. The walkInOut setter animates the panel in and out by
 * turning it about the Y axis and fading every button and icon together.
 */
using System.Linq;
using UnityEngine;

public class Character_InfoPanel_Outlook : UIComponent
{

    public Button outlookTrail01Button;
    public Button outlookTrail02Button;
    public Button outlookTrail03Button;
    public Button outlookTrail04Button;

    public tk2dSprite outlookTrail01ButtonSprite;
    public tk2dSprite outlookTrail02ButtonSprite;
    public tk2dSprite outlookTrail03ButtonSprite;
    public tk2dSprite outlookTrail04ButtonSprite;

    public tk2dSprite outlookIcon01Sprite;
    public tk2dSprite outlookIcon02Sprite;
    public tk2dSprite outlookIcon03Sprite;
    public tk2dSprite outlookIcon04Sprite;

    // 参数
    private float titleHeight;
    private float mainWidth = 430;
    private float contentHeight = 320;
    private float iconOffset = 60;

    private Color titleTextColor = UIConfig.titleTextColor;
    private Color titleBreakLineColor = UIConfig.titleBreakLineColor;

    private float spacing = 15;

    private System.Action<Data.OutlookSet> onTrialOutlook;

    // 数据
    Data.Character characterData;

    public void Setup(System.Action<Data.OutlookSet> onTrialOutlook)
    {
        this.onTrialOutlook = onTrialOutlook;

        // Buttons sit 110 units apart, from x = -380 to x = -50. titleHeight is never assigned in
        // this class, so it stays 0 and every button lands at y = -60.
        outlookTrail01Button.transform.localPosition = new Vector3(-380, -titleHeight - iconOffset, 0);
        outlookTrail02Button.transform.localPosition = new Vector3(-270, -titleHeight - iconOffset, 0);
        outlookTrail03Button.transform.localPosition = new Vector3(-160, -titleHeight - iconOffset, 0);
        outlookTrail04Button.transform.localPosition = new Vector3(-50, -titleHeight - iconOffset, 0);
        // Ends Setup in the hidden pose: turned to 89° and fully transparent.
        walkInOut = 0;

    }

    public void Refresh(Data.Character characterData)
    {
        this.characterData = characterData;
        Debug.LogError(characterData.characterSettingPreset.outlookTrial01[1]);

        Debug.LogError(characterData.characterSettingPreset.outlookTrial02[1]);

        Debug.LogError(characterData.characterSettingPreset.outlookTrial03[1]);

        Debug.LogError(characterData.characterSettingPreset.outlookTrial04[1]);

        // Element 1 of each trial set is the key looked up in outlookDb for that icon's sprite
        // name. Every trial set therefore needs at least two entries, and that entry must be
        // present in outlookDb.
        outlookIcon01Sprite.SetSprite(Game.runtimeData.outlookDb[characterData.characterSettingPreset.outlookTrial01[1]].spriteName);
        outlookIcon02Sprite.SetSprite(Game.runtimeData.outlookDb[characterData.characterSettingPreset.outlookTrial02[1]].spriteName);
        outlookIcon03Sprite.SetSprite(Game.runtimeData.outlookDb[characterData.characterSettingPreset.outlookTrial03[1]].spriteName);
        outlookIcon04Sprite.SetSprite(Game.runtimeData.outlookDb[characterData.characterSettingPreset.outlookTrial04[1]].spriteName);
    }

    /// <summary>
    /// Write-only animation value, with 0 meaning hidden and 1 meaning shown. Mathf.Lerp clamps its
    /// input, so the turn runs from 89° at 0 to 15° at 1 (52° at 0.5). The alphas take the value
    /// exactly as given.
    /// </summary>
    public float walkInOut
    {
        set
        {
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(89, 15, value), 0);

            outlookTrail01ButtonSprite.color = new Color(1, 1, 1, value);
            outlookTrail02ButtonSprite.color = new Color(1, 1, 1, value);
            outlookTrail03ButtonSprite.color = new Color(1, 1, 1, value);
            outlookTrail04ButtonSprite.color = new Color(1, 1, 1, value);

            outlookIcon01Sprite.color = new Color(1, 1, 1, value);
            outlookIcon02Sprite.color = new Color(1, 1, 1, value);
            outlookIcon03Sprite.color = new Color(1, 1, 1, value);
            outlookIcon04Sprite.color = new Color(1, 1, 1, value);
        }
    }

    /// <summary>
    /// Matches the tapped button against the four trial buttons and sends the character id with a
    /// List copy of the whole matching trial set, not only the icon entry. Any other button is
    /// ignored. This relies on characterData stored by the last Refresh.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        if (button == outlookTrail01Button)
        {
            onTrialOutlook(new Data.OutlookSet(characterData.characterId, characterData.characterSettingPreset.outlookTrial01.ToList()));
        }
        else if (button == outlookTrail02Button)
        {
            onTrialOutlook(new Data.OutlookSet(characterData.characterId, characterData.characterSettingPreset.outlookTrial02.ToList()));
        }
        else if (button == outlookTrail03Button)
        {
            onTrialOutlook(new Data.OutlookSet(characterData.characterId, characterData.characterSettingPreset.outlookTrial03.ToList()));
        }
        else if (button == outlookTrail04Button)
        {
            onTrialOutlook(new Data.OutlookSet(characterData.characterId, characterData.characterSettingPreset.outlookTrial04.ToList()));
        }
    }
}
