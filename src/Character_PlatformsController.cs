/*
 * Lays out one CharacterPlatform per owned character side by side inside a container, then moves
 * the container so the chosen character sits at its origin. Setup must run first, because every
 * other method looks ids up in presetDict and throws for one it lacks. SwitchCharacter snaps on
 * the first choice and tweens after that. OnDrag spins the current platform, and each switch eases
 * every platform back to zero rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Character_PlatformsController : UIComponent {

	/// <summary>
	/// Holds one character's layout values and the platform built from them. Setup must run before
	/// Reset, which relies on characterPlatform.
	/// </summary>
	public class Preset {
		public CharacterId characterId;
		public Data.Character characterData;
		public CharacterPlatform characterPlatform;
		public Vector3 containerPosition;
		public Vector3 objectScale;

		public void Setup(Transform parent_T) {
			characterPlatform = CharacterPlatform.Create(parent_T);
			characterPlatform.Setup(characterData);
			characterPlatform.transform.localPosition = containerPosition;
			characterPlatform.transform.localEulerAngles = Vector3.zero;
			characterPlatform.transform.localScale = objectScale;
			characterPlatform.isEnable = false;
		}

		public void Reset() {
			// Reapplies the character's stored outlook, which replaces any outlook previewed
			// since.
			characterPlatform.Setup(characterData.outlookSet);
			// Unity reports angles from 0 to 360, so any axis above 180 is shifted down by 360. A
			// yaw of 350 becomes -10, and the lerp then turns 10 degrees back to 0 instead of
			// almost a full turn.
			Vector3 eulerAnglesFrom = new Vector3((characterPlatform.transform.localEulerAngles.x > 180) ? (characterPlatform.transform.localEulerAngles.x - 360) : characterPlatform.transform.localEulerAngles.x,
			                                      (characterPlatform.transform.localEulerAngles.y > 180) ? (characterPlatform.transform.localEulerAngles.y - 360) : characterPlatform.transform.localEulerAngles.y,
			                                      (characterPlatform.transform.localEulerAngles.z > 180) ? (characterPlatform.transform.localEulerAngles.z - 360) : characterPlatform.transform.localEulerAngles.z);
			iTween.Stop(characterPlatform.gameObject);
			Common.iTweenChange(characterPlatform.gameObject, .5f, (offset) => {
				characterPlatform.transform.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, new Vector3(0, 0, 0), offset);
			}, null);
		}
	}

	public Transform charactersContainer_T;

	Dictionary<CharacterId, Preset> presetDict = new Dictionary<CharacterId, Preset>();

	CharacterId currentCharacterId;

	float spacing {
		get {
			// Slots are 1.2 canvas widths apart, so neighbouring platforms are more than a full
			// canvas width from each other.
			return canvasWidth * 1.2f;
		}
	}

	public void Setup() {

		presetDict = new Dictionary<CharacterId, Preset>();

		int index = 0;
		Game.runtimeData.user.characters.Values.ToList().ForEach((character) => {
			// index is raised before it is used, so with canvasWidth 1000 the first platform sits
			// at x 1200 and the second at 2400. Add throws if two characters share an id.
			index ++;
			presetDict.Add(character.characterId, new Preset() {
				characterId = character.characterId,
				characterData = character,
				containerPosition = new Vector3(spacing * index, -220, 0),
				objectScale = new Vector3(200, 200, 200),
			});
			presetDict[character.characterId].Setup(charactersContainer_T);
		});
	}

	public void SwitchCharacter(CharacterId characterId) {

		if (currentCharacterId == CharacterId.NONE) {
			currentCharacterId = characterId;
			// The first choice jumps the container to minus the platform's x, which puts that
			// platform at the container's origin with no animation.
			charactersContainer_T.localPosition = new Vector3(-1 * presetDict[characterId].containerPosition.x, 0, 0);
		} else {
			currentCharacterId = characterId;

			iTween.Stop(charactersContainer_T.gameObject);
			float positionXFrom = charactersContainer_T.localPosition.x;
			// Later choices tween over half a second, and choosing NONE slides the container back
			// to 0.
			float positionXTo = (characterId == CharacterId.NONE) ? 0 : -1 * presetDict[characterId].containerPosition.x;
			Common.iTweenChange(charactersContainer_T.gameObject, .5f, (offset) => {
				charactersContainer_T.localPosition = new Vector3(Mathf.Lerp(positionXFrom, positionXTo, offset), 0, 0);
			}, null);

			presetDict.Values.ToList().ForEach((preset) => {
				preset.Reset();
			});
		}
	}

	public void OnDrag(float x) {
		if (currentCharacterId != CharacterId.NONE) {
			presetDict[currentCharacterId].characterPlatform.transform.localEulerAngles = new Vector3(0, x * -400, 0);
		}
	}

	public void UpdateOutlook(Data.OutlookSet outlookSet) {
		presetDict[outlookSet.characterId].characterPlatform.Setup(outlookSet);
	}

	public CharacterPlatform GetCharacterPlatform(CharacterId characterId) {
		return presetDict[characterId].characterPlatform;
	}

}
