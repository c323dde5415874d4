/*
 * Holds and turns the character platform on the social screen: Setup creates and places it,
 * Refresh puts a character on it, OnDrag rotates it and Reset eases it back.
 */
using UnityEngine.UI;
using UnityEngine;

public class Social_PlatformController : UIComponent {
    public Transform characterContainer_T;
    public CharacterPlatform characterPlatform;

    Vector3 containerPosition = new Vector3(0f, -220f, 0);
    Vector3 objectScale = new Vector3(200f, 200f, 200f);

    public void Setup() {
        characterPlatform = CharacterPlatform.Create(characterContainer_T);
        characterPlatform.transform.parent = characterContainer_T;
        characterPlatform.transform.localPosition = containerPosition;
        characterPlatform.transform.localEulerAngles = Vector3.zero;
        characterPlatform.transform.localScale = objectScale;
        characterPlatform.isEnable = false;
    }

    public void Refresh(Data.Character character) {
        characterPlatform.Setup(character);
    }

    /// <summary>
    /// Maps the drag amount to a y rotation of -400 degrees per unit, so x = 0.1 turns it to -40.
    /// </summary>
    public void OnDrag(float x) {
        if (characterPlatform != null) {
            characterPlatform.transform.localEulerAngles = new Vector3(0, x * -400f, 0);
        }
    }

    public void Reset() {

        // Angles above 180 are moved into the -180 to 180 range so the ease back takes the short
        // way. A y of 300 becomes -60 and turns back 60 degrees, not 300.
        Vector3 eulerAnglesFrom = new Vector3(
            (characterPlatform.transform.localEulerAngles.x > 180) ? (characterPlatform.transform.localEulerAngles.x - 360) : characterPlatform.transform.localEulerAngles.x,
            (characterPlatform.transform.localEulerAngles.y > 180) ? (characterPlatform.transform.localEulerAngles.y - 360) : characterPlatform.transform.localEulerAngles.y,
            (characterPlatform.transform.localEulerAngles.z > 180) ? (characterPlatform.transform.localEulerAngles.z - 360) : characterPlatform.transform.localEulerAngles.z
        );

        // Any running tween is stopped first so two tweens don't drive the angles at once. The
        // return lasts 0.5.
        iTween.Stop(this.characterPlatform.gameObject);
        Common.iTweenChange(this.characterPlatform.gameObject, 0.5f, (offset) => {

            characterPlatform.transform.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, new Vector3(0f, 0f, 0), offset);

        }, null);

    }
}
