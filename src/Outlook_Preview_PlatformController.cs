/*
 * Hosts a CharacterPlatform under characterContainer_T, places and scales it, redraws the model
 * from an outlook set, and spins it with drag input. Setup must run before Refresh, OnDrag or
 * Reset, since each of them dereferences characterPlatform. Reset eases any rotation back to zero
 * over half a second.
 */
using UnityEngine;

public class Outlook_Preview_PlatformController : UIComponent
{
    public Transform characterContainer_T;

    CharacterPlatform characterPlatform;

    Vector3 containerPosition = new Vector3(0, -220f, 0f);
    Vector3 objectScale = new Vector3(200f, 200f, 200f);

    public void Setup()
    {
        characterPlatform = CharacterPlatform.Create(characterContainer_T);

        characterPlatform.transform.parent = characterContainer_T;
        characterPlatform.transform.localPosition = containerPosition;
        characterPlatform.transform.localEulerAngles = Vector3.zero;
        characterPlatform.transform.localScale = objectScale;

        characterPlatform.isEnable = false;
    }

    public void Refresh(Data.OutlookSet outlookSet)
    {
        characterPlatform.Setup(outlookSet);
    }

    public void OnDrag(float x)
    {
        // The angle is absolute, not accumulated: x 0.25 gives a yaw of -100 degrees.
        characterPlatform.transform.localEulerAngles = new Vector3(0, x * -400f, 0);
    }

    public void Reset()
    {
        // Maps each Euler component from 0..360 into -180..180 so the Lerp takes the short way,
        // e.g. a yaw of 350 becomes -10 and turns back by 10 degrees rather than 350.
        Vector3 eulerAnglesFrom = new Vector3(characterPlatform.transform.localEulerAngles.x > 180f ? characterPlatform.transform.localEulerAngles.x - 360f : characterPlatform.transform.localEulerAngles.x,
            characterPlatform.transform.localEulerAngles.y > 180f ? characterPlatform.transform.localEulerAngles.y - 360f : characterPlatform.transform.localEulerAngles.y,
            characterPlatform.transform.localEulerAngles.z > 180f ? characterPlatform.transform.localEulerAngles.z - 360f : characterPlatform.transform.localEulerAngles.z);

        // Halts any tween still running on the model, such as an earlier Reset, so two tweens do
        // not drive the rotation at once.
        iTween.Stop(characterPlatform.gameObject);

        Common.iTweenChange(
            characterPlatform.gameObject,
            0.5f,
            (offset) =>
            {
                characterPlatform.transform.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, new Vector3(0f, 0f, 0f), offset);
            }
            );
    }
}
