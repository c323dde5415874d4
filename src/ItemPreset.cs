using UnityEngine;

[System.Serializable]
public class ItemPreset 
{
	[System.Serializable]
	public class LevelSetting
	{
		public int price								= 0;
		public float value1								= 0f;
		public float value2								= 0f;
		public float value3								= 0f;
	}

	[System.Serializable]
	public class ReforgeSetting
	{
		public int price								= 0;
		public GameObject characterHoldingPrefab		= null;
		public GameObject fireItemPrefab				= null;
		public string iconTextureSpriteName				= string.Empty;
		public string announcerSpriteName				= string.Empty;
		public string nameTK							= string.Empty;
		public string detailTK							= string.Empty;
		public string reforgeTK							= string.Empty;

	}

	public int id 									= 0;
	public ItemType itemType;
	public ItemUpgradeType upgradeType;
	public int sorting								= 0;
	public GameObject characterHoldingPrefab		= null;
	public GameObject fireItemPrefab				= null;
	public bool isSpecial							= false;
	public string iconTextureSpriteName				= string.Empty;
	public string announcerSpriteName				= string.Empty;
	public string nameTK							= string.Empty;
	public string descriptionTK						= string.Empty;
	public string detailTK							= string.Empty;
	public string upgradeTK							= string.Empty;

	/// <summary>
	/// Ten level entries by default; upgrades cannot exceed the array length.
	/// </summary>
	public LevelSetting[] levelSettings				= new LevelSetting[10];
	public ReforgeSetting[] reforgeSettings			= new ReforgeSetting[1];

	/// <summary>
	/// Max level equals the number of configured level entries.
	/// </summary>
	public int mexLevel 							{ get { return this.levelSettings.Length; }}

}
