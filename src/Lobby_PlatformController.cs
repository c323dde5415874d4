/*
 * Holds the 3D character shown on the lobby platform. Setup creates it once, Refresh swaps the
 * character and fairy, dragging turns it about its vertical axis, and Reset eases it back to
 * facing forward. It can also play a result pose chosen from a place number.
 */
using Data;
using UnityEngine;

public class Lobby_PlatformController : UIComponent {

	public Transform characterContainer_T;
	private CharacterPlatform characterPlatform;

	Vector3 containerPosition = new Vector3(0f, -220f, 0f);
	Vector3 objectScale = new Vector3(200f, 200f, 200f);

	/// <summary>
	/// -100 matches no place used below, so the first call with a loaded character always plays.
	/// </summary>
	int lastPosition = -100;
		
	public void Setup() {
		characterPlatform = CharacterPlatform.Create(characterContainer_T);
		characterPlatform.transform.parent = characterContainer_T;
		characterPlatform.transform.localPosition = containerPosition;
		characterPlatform.transform.localEulerAngles = Vector3.zero;
		characterPlatform.transform.localScale = objectScale;
		characterPlatform.isEnable = false;
	}
		
	public void Refresh(Character character, int fairyId) {
		characterPlatform.Setup(character);
		characterPlatform.SetupFairy(fairyId);
	}

	public void PlayeResultAnimation(Character character, int position) {
		// Repeating the last place does nothing. The place is recorded only once a character
		// object exists, so an early call does not block a later one.
		if (lastPosition == position) return;
		if (characterPlatform.characterObject == null) return;

		lastPosition = position;
		
		int characterId = Common.CharacterEnum2CharacterId(character.characterId);
		// Place 0 plays result 01, places 1 and 2 share result 02, place 3 plays result 03, and
		// any other value plays the basic run.
		switch (position) {
			case 0: characterPlatform.characterObject.PlayResultAnimation(characterId, characterPlatform.characterObject.hashIds.animationResult01); break;
			case 1: characterPlatform.characterObject.PlayResultAnimation(characterId, characterPlatform.characterObject.hashIds.animationResult02); break;
			case 2: characterPlatform.characterObject.PlayResultAnimation(characterId, characterPlatform.characterObject.hashIds.animationResult02); break;
			case 3: characterPlatform.characterObject.PlayResultAnimation(characterId, characterPlatform.characterObject.hashIds.animationResult03); break;
			default: characterPlatform.characterObject.PlayResultAnimation(characterId, characterPlatform.characterObject.hashIds.animationBasicRun); break;
		}
	}

	public void OnDrag(float x) {
		if (characterPlatform != null) {
			// The angle is set, not added to, so x 0.1 gives -40 degrees.
			characterPlatform.transform.localEulerAngles = new Vector3(0f, x * -400f, 0f);
		}
	}

	public void Reset() {
		// Angles above 180 are mapped to their negative form so the tween takes the short way. For
		// example, 330 becomes -30 and turns 30 degrees back to 0 rather than 330.
		var eulerAnglesFrom = new Vector3(
			(characterPlatform.transform.localEulerAngles.x) > 180 ? characterPlatform.transform.localEulerAngles.x - 360 : characterPlatform.transform.localEulerAngles.x,
			(characterPlatform.transform.localEulerAngles.y) > 180 ? characterPlatform.transform.localEulerAngles.y - 360 : characterPlatform.transform.localEulerAngles.y,
			(characterPlatform.transform.localEulerAngles.z) > 180 ? characterPlatform.transform.localEulerAngles.z - 360 : characterPlatform.transform.localEulerAngles.z
		);

		// Stops any running tween on the platform first, so two resets do not drive the angles at
		// once.
		iTween.Stop(characterPlatform.gameObject);
		Common.iTweenChange(characterPlatform.gameObject, 0.5f, (offset) => {
			characterPlatform.transform.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, new Vector3(0, 0f, 0f), offset);
		});
	}
}
