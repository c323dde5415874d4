using UnityEngine;
using System.Collections.Generic;

public class RSProductionData : ScriptableObject 
{
	public static RSProductionData _pData = null;

	/// <summary>
	/// Lazy singleton loaded from Resources on first call; throws if the asset is missing or of
	/// another type.
	/// </summary>
	public static RSProductionData Get()
	{
		if (_pData == null)
		{
			_pData = Resources.Load("RunningStrikeProductionData") as RSProductionData ;
			_pData.Init();
		}
		return _pData;
	}

	/// <summary>
	/// Throws if nothing has been loaded yet; the next Get reloads and rebuilds all lookups.
	/// </summary>
	public static void Clear()
	{
		_pData.sectionPresetDict		= new Dictionary<StageSectionId, SectionPreset>();
		_pData.patternThemePresetDict	= new Dictionary<string, PatternThemePreset>();
		_pData.patternThemeMapDict		= new Dictionary<StagePatternId, List<string>>();

		_pData.characterSettingPresetDict	= new Dictionary<CharacterId, CharacterSettingPreset>();
		_pData.skillPresetDict			= new Dictionary<CharacterId, SkillPreset>();
		_pData.translationDict			= new Dictionary<string, string>();
		_pData.itemPresetDict			= new Dictionary<int, ItemPreset>();
		_pData.talentPresetDict			= new Dictionary<int, TalentPreset>();
		_pData.emotionPresetDict		= new Dictionary<int, EmotionPreset>();
		_pData.achievementCollectionPresetDict
										= new Dictionary<int, AchievementCollectionPreset>();
		_pData.achievementPresetDict	= new Dictionary<int, AchievementPreset>();
		_pData.fairyPresetDict			= new Dictionary<int, FairyPreset>();
		_pData.jewelPresetDict			= new Dictionary<int, JewelPreset>();

		_pData = null;
	}


	public string apiServerAddress									= string.Empty;
	public string photonServerAddress								= string.Empty;

	public SectionPreset[] sectionPresets							= null;
	public PatternThemePreset[] patternThemePresets					= null;
	public CharacterSettingPreset[] characterSettingPresets 					= null;
	public TranslationData translationData							= null;
	public ItemPreset[] itemPresets									= null;
	public TalentPreset[] talentPresets								= null;
	public EmotionPreset[] emotionPresets							= null;
	public SkillPreset[] skillPresets								= null;
	public AchievementCollectionPreset[] achievementCollectionPresets		= null;
	public AchievementPreset[] achievementPresets					= null;
	public FairyPreset[] fairyPresets								= null;
	public ViewSetting[] viewSettings								= null;
	public JewelPreset[] jewelPresets								= null;
	public GameTips gameTips										= null;
	public ConfigData configData										= null;
	public int buildVersion											= 0;

	// Dict
	public Dictionary<StageSectionId, SectionPreset> 			sectionPresetDict;
	public Dictionary<string, PatternThemePreset> 			patternThemePresetDict;
	public Dictionary<StagePatternId, List<string>>			patternThemeMapDict;

	public Dictionary<CharacterId, CharacterSettingPreset> 		characterSettingPresetDict;
	public Dictionary<CharacterId, SkillPreset>					skillPresetDict;
	public Dictionary<string, string> 						translationDict;
	public Dictionary<int, ItemPreset> 						itemPresetDict;
	public Dictionary<int, TalentPreset> 					talentPresetDict;
	public Dictionary<int, EmotionPreset> 					emotionPresetDict;
	public Dictionary<int, AchievementCollectionPreset> 		achievementCollectionPresetDict;
	public Dictionary<int, AchievementPreset> 				achievementPresetDict;
	public Dictionary<int, FairyPreset> 					fairyPresetDict;
	public Dictionary<int, JewelPreset> 					jewelPresetDict;
	public Dictionary<ViewIndex, ViewSetting>				viewSettingDict;

	/// <summary>
	/// Each dictionary Add throws on a duplicate key, so ids must be unique in the asset except
	/// where noted.
	/// </summary>
	private void Init()
	{
		sectionPresetDict			= new Dictionary<StageSectionId, SectionPreset>();
		foreach(SectionPreset preset in this.sectionPresets)
		{
			this.sectionPresetDict.Add(preset.stageSectionId, preset);
		}

		patternThemePresetDict			= new Dictionary<string, PatternThemePreset>();
		patternThemeMapDict				= new Dictionary<StagePatternId, List<string>>();
		foreach(PatternThemePreset preset in this.patternThemePresets)
		{
			this.patternThemePresetDict.Add(preset.idHash, preset);

			if (this.patternThemeMapDict.ContainsKey(preset.parentPattern) == false)
			{
				this.patternThemeMapDict.Add(preset.parentPattern, new List<string>());
			}
			this.patternThemeMapDict[preset.parentPattern].Add(preset.idHash);
		}

		this.characterSettingPresetDict	= new Dictionary<CharacterId, CharacterSettingPreset>();
		foreach(CharacterSettingPreset preset in this.characterSettingPresets)
		{
			this.characterSettingPresetDict.Add(preset.characterId, preset);
		}

		this.skillPresetDict			= new Dictionary<CharacterId, SkillPreset>();
		foreach(SkillPreset preset in this.skillPresets)
		{
			this.skillPresetDict.Add(preset.characterId, preset);
		}

		this.itemPresetDict				= new Dictionary<int, ItemPreset>();
		foreach(ItemPreset preset in this.itemPresets)
		{
			this.itemPresetDict.Add(preset.id, preset);
		}

		this.talentPresetDict			= new Dictionary<int, TalentPreset>();
		foreach(TalentPreset preset in this.talentPresets)
		{
			this.talentPresetDict.Add(preset.id, preset);
		}

		this.emotionPresetDict			= new Dictionary<int, EmotionPreset>();
		foreach(EmotionPreset preset in this.emotionPresets)
		{
			this.emotionPresetDict.Add(preset.id, preset);
		}

		this.achievementCollectionPresetDict
										= new Dictionary<int, AchievementCollectionPreset>();
		foreach(AchievementCollectionPreset preset in this.achievementCollectionPresets)
		{
			this.achievementCollectionPresetDict.Add(preset.achievementCollectionId, preset);
		}

		this.achievementPresetDict		= new Dictionary<int, AchievementPreset>();
		foreach(AchievementPreset preset in this.achievementPresets)
		{
			// Duplicate achievement ids are tolerated; only the first is kept.
			if (achievementPresetDict.ContainsKey(preset.achievementId) == false)
			{
				this.achievementPresetDict.Add(preset.achievementId, preset);
			}
		}

		this.fairyPresetDict			= new Dictionary<int, FairyPreset>();
		foreach(FairyPreset preset in this.fairyPresets)
		{
			this.fairyPresetDict.Add(preset.fairyId, preset);
		}

		this.jewelPresetDict			= new Dictionary<int, JewelPreset>();
		foreach(JewelPreset preset in this.jewelPresets)
		{
			this.jewelPresetDict.Add(preset.id, preset);
		}

		this.viewSettingDict			= new Dictionary<ViewIndex, ViewSetting>();
		foreach(ViewSetting v in this.viewSettings)
		{
			// Duplicate view indices are tolerated; the first wins.
			if (!this.viewSettingDict.ContainsKey(v.viewIndex))
			{
				this.viewSettingDict.Add(v.viewIndex, v);
			}
		}

		this.translationDict			= new Dictionary<string, string>();
		// Unknown languages fall back to English; every value array must be at least as long as
		// the key array.
		switch(PPs.baseData.playerSetting_Language)
		{
			case LanguageId.EN:
			default:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_EN[i]);
				}
				break;
			}
			case LanguageId.TH:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_TH[i]);
				}
				break;
			}
			case LanguageId.ID:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_ID[i]);
				}
				break;
			}
			case LanguageId.JP:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_JP[i]);
				}
				break;
			}
			case LanguageId.KR:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_KR[i]);
				}
				break;
			}
			case LanguageId.ZH_TW:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_ZHTW[i]);
				}
				break;
			}
			case LanguageId.CN:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_CN[i]);
				}
				break;
			}
			case LanguageId.Pt_Br:
			{
				for (int i = 0; i < this.translationData.translationKeys.Length; i++)
				{
					this.translationDict.Add(this.translationData.translationKeys[i], this.translationData.translationValues_PT_BR[i]);
				}
				break;
			}
		}
	}

	public void UpdateTranslationData(ApiJson.DatabaseApi.TranslationData translationJson)
	{
		// Replaces any existing entry so the Add below cannot throw.
		if (PPs.baseData.playerSetting_Language == LanguageId.EN && this.translationDict.ContainsKey(translationJson.translationKey))
		{
			this.translationDict.Remove(translationJson.translationKey);
		}

		// Only the English setting takes server text, and it stores the zh field; other languages
		// keep their existing entry.
		switch(PPs.baseData.playerSetting_Language)
		{
			case LanguageId.EN:
			{
				this.translationDict.Add(translationJson.translationKey, translationJson.zh);
				break;
			}
		}
	}
}
