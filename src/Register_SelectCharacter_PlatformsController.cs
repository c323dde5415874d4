/*
 * Stages the two selectable character platforms, PAGO and KAPU, on the character-select screen.
 * Setup builds a Preset for each, holding its container transform and three target poses (out, in,
 * selected), creates a CharacterPlatform inside each container and parks it at the out pose.
 * WalkIn, WalkOut and SelectedCharacter tween the containers between these poses, and a platform
 * becomes tappable only after it finishes walking in. Taps on a platform go to the callback given
 * to Setup, and OnDrag spins whichever character is currently selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Register_SelectCharacter_PlatformsController : UIComponent {
    /// <summary>
    /// Per-character staging record; each pose is a local position or euler angle of container_T,
    /// and characterPlatform is filled in by Setup.
    /// </summary>
    public class Preset {
        public CharacterId characterId;
        public Data.Character characterData;
        public Transform container_T;
        public CharacterPlatform characterPlatform;
        public Vector3 containerPosition_Out;
        public Vector3 containerPosition_In;
        public Vector3 containerPosition_Selected;
        public Vector3 containerEulerAngles_Out;
        public Vector3 containerEulerAngles_In;
        public Vector3 containerEulerAngles_Selected;
        public Vector3 objectScale;

        /// <summary>
        /// Needs its fields assigned first; it snaps the container to the out pose without
        /// animating and leaves the platform disabled.
        /// </summary>
        public void Setup() {
            characterPlatform = CharacterPlatform.Create(container_T);
            characterPlatform.Setup(characterData);

            container_T.transform.localPosition = containerPosition_Out;
            container_T.transform.localEulerAngles = containerEulerAngles_Out;
            characterPlatform.transform.localScale = objectScale;

            characterPlatform.isEnable = false;
        }

        public void WalkIn(System.Action onComplete) {
            // Captures the current pose so the tween starts from wherever the container is, even
            // halfway through an earlier tween.
            Vector3 positionFrom = new Vector3(container_T.localPosition.x, container_T.localPosition.y, container_T.localPosition.z);
            // Unity reports euler angles in 0..360; mapping values above 180 to negative lets Lerp
            // take the short way, e.g. a yaw of 335 becomes -25 and lerps to an In yaw of -25
            // without a full turn.
            Vector3 eulerAnglesFrom = new Vector3(container_T.localEulerAngles.x > 180 ? container_T.localEulerAngles.x - 360 : container_T.localEulerAngles.x,
                container_T.localEulerAngles.y > 180 ? container_T.localEulerAngles.y - 360 : container_T.localEulerAngles.y,
                container_T.localEulerAngles.z > 180 ? container_T.localEulerAngles.z - 360 : container_T.localEulerAngles.z
                );

            // Stops any tween still running on this platform so two tweens do not drive the
            // container at once.
            iTween.Stop(characterPlatform.gameObject);

            Common.iTweenChange(characterPlatform.gameObject, 0.5f, (offset) => {
                container_T.localPosition = Vector3.Lerp(positionFrom, containerPosition_In, offset);
                container_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, containerEulerAngles_In, offset);
            }, () => {
                // onComplete is invoked directly, so callers must pass a non-null action; the
                // platform becomes tappable only after arriving.
                onComplete();
                characterPlatform.isEnable = true;
            });
        }

        public void WalkOut(System.Action onComplete) {
            // Tapping is turned off before the platform leaves.
            characterPlatform.isEnable = false;

            Vector3 positionFrom = new Vector3(container_T.localPosition.x, container_T.localPosition.y, container_T.localPosition.z);
            Vector3 eulerAnglesFrom = new Vector3(container_T.localEulerAngles.x > 180 ? container_T.localEulerAngles.x - 360 : container_T.localEulerAngles.x, 
                container_T.localEulerAngles.y > 180 ? container_T.localEulerAngles.y - 360 : container_T.localEulerAngles.y,
                container_T.localEulerAngles.z > 180 ? container_T.localEulerAngles.z - 360 : container_T.localEulerAngles.z
                );

            iTween.Stop(characterPlatform.gameObject);

            Common.iTweenChange(characterPlatform.gameObject, 0.5f, (offset) => {
                container_T.localPosition = Vector3.Lerp(positionFrom, containerPosition_Out, offset);
                container_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, containerEulerAngles_Out, offset);
            }, onComplete);
        }

        public void Selected(System.Action onComplete) {
            // Moves to the centre facing forward and stays disabled, so the chosen platform cannot
            // be tapped again.
            characterPlatform.isEnable = false;

            Vector3 positionFrom = new Vector3(container_T.localPosition.x, container_T.localPosition.y, container_T.localPosition.z);
            Vector3 eulerAnglesFrom = new Vector3(container_T.localEulerAngles.x > 180 ? container_T.localEulerAngles.x - 360 : container_T.localEulerAngles.x,
                container_T.localEulerAngles.y > 180 ? container_T.localEulerAngles.y - 360 : container_T.localEulerAngles.y,
                container_T.localEulerAngles.z > 180 ? container_T.localEulerAngles.z - 360 : container_T.localEulerAngles.z
                );

            iTween.Stop(characterPlatform.gameObject);

            Common.iTweenChange(characterPlatform.gameObject, 0.5f, (offset) => {
                container_T.localPosition = Vector3.Lerp(positionFrom, containerPosition_Selected, offset);
                container_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, containerEulerAngles_Selected, offset);
            }, onComplete);
        }
    }

    public Transform character01Container_T;
    public Transform character02Container_T;

    /// <summary>
    /// Only PAGO and KAPU are added in Setup, so looking up any other id throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<CharacterId, Preset> presetDict = new Dictionary<CharacterId, Preset>();

    System.Action<CharacterId> onCharacterClicked;

    /// <summary>
    /// Becomes a character only when that character's Selected tween completes; OnDrag acts only
    /// while it is not NONE.
    /// </summary>
    CharacterId currentCharacterId = CharacterId.NONE;

    /// <summary>
    /// With canvasWidth 640, PAGO's out x is -640, in x is -128 and selected x is 0, while KAPU
    /// mirrors it; all poses sit at y = -220. The yaw is ±25 when out or in and 0 when selected.
    /// </summary>
    public void Setup(System.Action<CharacterId> onCharacterClicked) {
        presetDict = new Dictionary<CharacterId, Preset>();
        presetDict.Add(CharacterId.PAGO, new Preset() {
            characterId = CharacterId.PAGO,
            characterData = new Data.Character(CharacterId.PAGO),
            container_T = character01Container_T,
            containerPosition_Out = new Vector3(-canvasWidth * 1f, -220, 0),
            containerPosition_In = new Vector3(-(canvasWidth / 5f), -220, 0),
            containerPosition_Selected = new Vector3(0, -220, 0),
            containerEulerAngles_Out = new Vector3(0, -25, 0),
            containerEulerAngles_In = new Vector3(0, -25, 0),
            containerEulerAngles_Selected = new Vector3(0, 0, 0),
            objectScale = new Vector3(200f, 200f, 200f)
        });
        presetDict.Add(CharacterId.KAPU, new Preset() {
            characterId = CharacterId.KAPU,
            characterData = new Data.Character(CharacterId.KAPU),
            container_T = character02Container_T,
            containerPosition_Out = new Vector3(canvasWidth * 1f, -220, 0),
            containerPosition_In = new Vector3(canvasWidth / 5f, -220, 0),
            containerPosition_Selected = new Vector3(0, -220, 0),
            containerEulerAngles_Out = new Vector3(0, 25, 0),
            containerEulerAngles_In = new Vector3(0, 25, 0),
            containerEulerAngles_Selected = new Vector3(0, 0, 0),
            objectScale = new Vector3(200f, 200f, 200f)
        });

        presetDict[CharacterId.PAGO].Setup();
        presetDict[CharacterId.KAPU].Setup();

        this.onCharacterClicked = onCharacterClicked;
    }

    /// <summary>
    /// Both platforms start walking toward their In poses from their current poses, each on its own
    /// 0.5 s tween.
    /// </summary>
    public override void WalkIn(System.Action onComplete, float time) {
        presetDict[CharacterId.PAGO].WalkIn(() => {
        });
        presetDict[CharacterId.KAPU].WalkIn(() => {
        });
    }

    public override void WalkOut(System.Action onComplete, float time) {
        presetDict[CharacterId.PAGO].WalkOut(() => {
        });
        presetDict[CharacterId.KAPU].WalkOut(() => {
        });
    }

	/// <summary>
	/// A chosen character moves to the centre while the other walks out, and NONE clears the
	/// selection at once so dragging stops, then walks both back in. Any other id changes nothing.
	/// </summary>
	public void SelectedCharacter(CharacterId characterId) {
        switch (characterId) {
            case CharacterId.PAGO:
                presetDict[CharacterId.PAGO].Selected(() => {
                    // Set only after arrival, so a drag cannot rotate the container while it is
                    // still moving.
                    currentCharacterId = CharacterId.PAGO;
                });
                presetDict[CharacterId.KAPU].WalkOut(() => {
                });
                break;
            case CharacterId.KAPU:
                presetDict[CharacterId.KAPU].Selected(() => {
                    currentCharacterId = CharacterId.KAPU;
                });
                presetDict[CharacterId.PAGO].WalkOut(() => {
                });
                break;
            case CharacterId.NONE:
                currentCharacterId = CharacterId.NONE;
                presetDict[CharacterId.PAGO].WalkIn(() => {
                });
                presetDict[CharacterId.KAPU].WalkIn(() => {
                });
                break;
        }
    }

    public override void OnButtonTap(Button button) {
        // Platforms are matched by reference against the tapped button.
        if (button == presetDict[CharacterId.PAGO].characterPlatform) {
            onCharacterClicked(CharacterId.PAGO);
        }
        else if (button == presetDict[CharacterId.KAPU].characterPlatform) {
            onCharacterClicked(CharacterId.KAPU);
        }
        base.OnButtonTap(button);
    }

    public void OnDrag (float x) {
        if (currentCharacterId == CharacterId.KAPU || currentCharacterId == CharacterId.PAGO) {
            // Sets an absolute yaw of -400 degrees per unit of drag, e.g. x = 0.1 gives -40°,
            // replacing the container's rotation rather than adding to it.
            presetDict[currentCharacterId].container_T.localEulerAngles = new Vector3(0, x * -400, 0);
        }
    }

    /// <summary>
    /// Reapplies the outlook set to the matching character's platform by calling its Setup again.
    /// </summary>
    public void UpdateOutlook(Data.OutlookSet outlookSet) {
        switch (outlookSet.characterId) {
            case CharacterId.DESMOND:
                presetDict[CharacterId.DESMOND].characterPlatform.Setup(outlookSet);
                break;
            case CharacterId.LIZ:
                presetDict[CharacterId.LIZ].characterPlatform.Setup(outlookSet);
                break;
            case CharacterId.KAPU:
                presetDict[CharacterId.KAPU].characterPlatform.Setup(outlookSet);
                break;
            case CharacterId.PAGO:
                presetDict[CharacterId.PAGO].characterPlatform.Setup(outlookSet);
                break;
        }
    }
}
