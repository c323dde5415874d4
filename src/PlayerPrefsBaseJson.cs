/*
 * Stores base game data in PlayerPrefs as JSON. It holds pending character, outlook, talent and
 * reforge updates, the music, audio, language and frame-rate settings, a cached translation with
 * its version, and a game-mode flag. Enum-typed settings and the two pending flags are kept as
 * ints, and properties convert them on access. Reading fills each field by key through the
 * inherited TryGet helpers, and writing emits every field under the same key name.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsBaseJson : JsonObject
{
    public PlayerPrefsBaseJson(string jsonString) : base(jsonString) { }
    public PlayerPrefsBaseJson(Dictionary<string, object> jsonObject) : base(jsonObject) { }

    public int pendingUpdate_CurrentCharacter = 0;
    public string pendingUpdate_Outlooks = string.Empty;
    public int pendingUpdate_TalentsVal = 0;
    public string pendingUpdate_Talents = string.Empty;
    public int pendingUpdate_ReforgesVal = 0;
    public string pendingUpdate_Reforges = string.Empty;

    public bool playerSetting_IsMusicOn = true;
    public bool playerSetting_IsAudioOn = true;
    public int playerSetting_LanguageKey = (int)LanguageId.EN;
    public int playerSetting_FPSKey = (int)TargetFPS.SIXTY;
    public int localTranslationVersion = -1;
    public string localTranslationJson = string.Empty;

    public bool gameModeLeague = true;

    /// <summary>
    /// Only the int key is serialized. These properties convert it to and from the enum on each
    /// access.
    /// </summary>
    public LanguageId playerSetting_Language { get { return (LanguageId)playerSetting_LanguageKey; } set { playerSetting_LanguageKey = (int)value; } }
    public TargetFPS playerSetting_FPS { get { return (TargetFPS)playerSetting_FPSKey; } set { playerSetting_FPSKey = (int)value; } }

    /// <summary>
    /// Any value above zero counts as true. Setting true stores 1 and setting false stores 0.
    /// </summary>
    public bool isPendingUpdate_TalentsVal { get { return pendingUpdate_TalentsVal > 0; } set { pendingUpdate_TalentsVal = value ? 1 : 0; } }
    public bool isPendingUpdate_ReforgesVal { get { return pendingUpdate_ReforgesVal > 0; } set { pendingUpdate_ReforgesVal = value ? 1 : 0; } }

    public override void DeserializeFromDict(Dictionary<string, object> dict)
    {
        // Each key is the field's own name, matching SerializeToDict, so renaming a key on one
        // side only loses that value on load.
        this.TryGetInt("pendingUpdate_CurrentCharacter", out pendingUpdate_CurrentCharacter, 0);
        this.TryGetString("pendingUpdate_Outlooks", out pendingUpdate_Outlooks);
        this.TryGetInt("pendingUpdate_TalentsVal", out pendingUpdate_TalentsVal, 0);
        this.TryGetString("pendingUpdate_Talents", out pendingUpdate_Talents);
        this.TryGetInt("pendingUpdate_ReforgesVal", out pendingUpdate_ReforgesVal, 0);
        this.TryGetString("pendingUpdate_Reforges", out pendingUpdate_Reforges);
        // Missing music and audio flags read as on.
        this.TryGetBool("playerSetting_IsMusicOn", out playerSetting_IsMusicOn, true);
        this.TryGetBool("playerSetting_IsAudioOn", out playerSetting_IsAudioOn, true);
        this.TryGetInt("localTranslationVersion", out localTranslationVersion, 0);
        this.TryGetString("localTranslationJson", out localTranslationJson);

        this.TryGetBool("gameModeLeague", out gameModeLeague, true);

        // The device language only sets the fallback. Because SerializeToDict always writes
        // playerSetting_LanguageKey, that fallback applies only until the data is first saved.
        // Both Chinese and ChineseTraditional map to ZH_TW, ChineseSimplified maps to CN, and any
        // unlisted language maps to EN.
        int detectedLangKey = (int)LanguageId.EN;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                detectedLangKey = (int)LanguageId.ZH_TW;
                break;
            case SystemLanguage.ChineseSimplified:
                detectedLangKey = (int)LanguageId.CN;
                break;
            case SystemLanguage.Indonesian:
                detectedLangKey = (int)LanguageId.ID;
                break;
            case SystemLanguage.Thai:
                detectedLangKey = (int)LanguageId.TH;
                break;
            case SystemLanguage.Korean:
                detectedLangKey = (int)LanguageId.KR;
                break;
            case SystemLanguage.Japanese:
                detectedLangKey = (int)LanguageId.JP;
                break;
            case SystemLanguage.Portuguese:
                detectedLangKey = (int)LanguageId.Pt_Br;
                break;
            default:
                detectedLangKey = (int)LanguageId.EN;
                break;
        }
        this.TryGetInt("playerSetting_LanguageKey", out playerSetting_LanguageKey, detectedLangKey);
        // A missing FPS key falls back to sixty, the same value as the field initializer.
        this.TryGetInt("playerSetting_FPSKey", out playerSetting_FPSKey, (int)TargetFPS.SIXTY);
    }

    public override Dictionary<string, object> SerializeToDict()
    {
        // Includes the language and FPS keys, which DeserializeFromDict reads last, after it has
        // worked out the language fallback.
        return new Dictionary<string, object>
        {
            {"pendingUpdate_CurrentCharacter", pendingUpdate_CurrentCharacter},
            {"pendingUpdate_Outlooks", pendingUpdate_Outlooks},
            {"pendingUpdate_TalentsVal", pendingUpdate_TalentsVal},
            {"pendingUpdate_Talents", pendingUpdate_Talents},
            {"pendingUpdate_ReforgesVal", pendingUpdate_ReforgesVal},
            {"pendingUpdate_Reforges", pendingUpdate_Reforges},
            {"playerSetting_IsMusicOn", playerSetting_IsMusicOn},
            {"playerSetting_IsAudioOn", playerSetting_IsAudioOn},
            {"playerSetting_LanguageKey", playerSetting_LanguageKey},
            {"playerSetting_FPSKey", playerSetting_FPSKey},
            {"localTranslationVersion", localTranslationVersion},
            {"localTranslationJson", localTranslationJson},

            {"gameModeLeague", gameModeLeague}
        };
    }
}
