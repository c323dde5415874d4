/*
 * Builds a menu stand showing one character model with an optional fairy model. Create loads the
 * prefab and, if it carries no character object, loads one under innerJoint_T, so characterObject
 * is set before any Setup call. Both Setup overloads apply the outlook with the NORMAL animation
 * and a uniform scale from the character's interfaceScale preset.
 */
using UnityEngine;

public class CharacterPlatform : Button
{
	public Transform verticalJoint_T;
	public Transform horizontalJoint_T;
	public Transform innerJoint_T;
	public Transform fairyJoint_T;
	public CharacterObject characterObject;
	private FairyModelController fairyModelController;

	public tk2dSprite shadowSprite;

	public static CharacterPlatform Create(Transform parent)
	{
		var platform = PrefabLoader.Load<CharacterPlatform>(PrefabID.CharacterPlatform_Prefab, parent);

		if (platform.characterObject == null) {
			platform.characterObject = PrefabLoader.Load<CharacterObject>(PrefabID.CharacterObject_Prefab, platform.innerJoint_T);
		}

		return platform;
	}

	public void Setup(Data.Character character)
	{
		characterObject.Setup (character.outlookSet, AnimationType.NORMAL);

		float newScale = RSProductionData.Get().characterSettingPresetDict[character.characterId].interfaceScale;
		characterObject.transform.localScale = new Vector3(newScale, newScale, newScale);
	}

	/// <summary>
	/// Any previous fairy model is destroyed first; no new one is created when the resulting fairy
	/// id is not positive.
	/// </summary>
	public void SetupFairy(int fairyId) {
		Data.Fairy fairyData = new Data.Fairy(fairyId);
		if (fairyModelController != null) {
			GameObject.DestroyObject(fairyModelController.gameObject);
		}
		if (fairyData.fairyId > 0) {
			fairyModelController = Common.InstantiateAt<FairyModelController>(fairyData.modelPrefab, fairyJoint_T);
			fairyModelController.Setup(fairyData.fairyId);
		}
	}

	public void Setup(Data.OutlookSet outlookSet)
	{
		characterObject.Setup(outlookSet, AnimationType.NORMAL);
		
		float newScale = RSProductionData.Get().characterSettingPresetDict[outlookSet.characterId].interfaceScale;
		characterObject.transform.localScale = new Vector3(newScale, newScale, newScale);
	}
}
