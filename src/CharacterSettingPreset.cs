using UnityEngine;

[System.Serializable]
public class CharacterSettingPreset
{
	[System.Serializable]
	public class LevelSetting
	{
		public float startSpeed						= 0f;
		public float maxSpeed						= 0f;
		public float acceleration					= 0f;
		public float power							= 0f;
		public float endurance						= 0f;
		public int	 upgradePrice					= 0;
	}
	public CharacterId			characterId;
	public string				nameTK;
	public string				titleTK;
	public string				storyTK;
	public string				introductionTK;
	public float				interfaceScale;
	public float				playgroundScale;
	public int					characterMpMax;
	public int					bodyType				= 1;
	/// <summary>
	/// Fifteen level entries by default; the asset may store a different count.
	/// </summary>
	public LevelSetting[] 		levelSettings			= new LevelSetting[15];

	public int[] 				outlookTrial01 			= new int[2];
	public int[] 				outlookTrial02 			= new int[2];
	public int[] 				outlookTrial03		 	= new int[2];
	public int[] 				outlookTrial04 			= new int[2];

	public Texture2D avatarIconTexture			= null;
	public string miniMapAvatarSpriteName;
	public string homeInterfaceIconSpriteName;
	public string shopCharacterSpriteName;
	public string portraitSpriteName;
	public string uiIconSpriteName;

	/// <summary>
	/// These values stay at their defaults until server data has been applied.
	/// </summary>
	public int price 							{ get; private set; }
	public int defaultUpperId 					{ get; private set; }
	public int defaultLowerId 					{ get; private set; }
	public bool isAvailable 					{ get; private set; }

	public void UpdateDataFromServer(ApiJson.DatabaseApi.CharacterData characterData)
	{
		this.price = characterData.price;
		this.defaultUpperId = characterData.defaultUpperId;
		this.defaultLowerId = characterData.defaultLowerId;
		this.isAvailable = characterData.isAvailable;
	}
}
