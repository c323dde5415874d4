/*
 * Feeds gameplay state to a character's animators. It keeps the player control taken from a
 * CharacterObject, and on each Update it copies whether a ready item is held, plus the run speed
 * ratio, to both Animators. Other properties derive speed, jump and fall values from the same
 * data.
 */
using UnityEngine;

public class GameplayAnimationData
{
    private PlayerControl playerControl;
    /// <summary>
    /// This is looked up through the player control on each read rather than kept from the
    /// constructor's argument.
    /// </summary>
    private CharacterObject characterObject { get { return playerControl.visableObjectControl.characterObject; } }
    private CharacterData characterData { get { return playerControl.player.characterData; } }

    public GameplayAnimationData(CharacterObject characterObject)
    {
        playerControl = characterObject.playerControl;
    }

    public float thresholdSpeed
    {
        get
        {
            return characterData.currentSpeed / characterData.maxSpeed;
        }
    }

    public float thresholdJump
    {
        get
        {
            // The second jump outranks the first: 2, then 1, otherwise 0.
            if (characterData.isJump2)
            {
                return 2f;
            }
            else if (characterData.isJump1)
            {
                return 1;
            }
            return 0;
        }
    }

    public bool isFreeFall
    {
        get
        {
            return !playerControl.physicsControl.isGrouded && playerControl.physicsControl.GetComponent<Rigidbody>().velocity.y < 0;
        }
    }

    public void Update()
    {
        characterObject.upperAnimator.SetBool("isHoldingitem", characterData.haveItem && characterData.currentItem.isItemReady);
        characterObject.lowerAnimator.SetBool("isHoldingitem", characterData.haveItem && characterData.currentItem.isItemReady);
        characterObject.upperAnimator.SetFloat("runSpeed", characterData.speedRatio);
        characterObject.lowerAnimator.SetFloat("runSpeed", characterData.speedRatio);
    }
}
