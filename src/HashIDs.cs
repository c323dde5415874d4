/*
 * Precomputes Animator state hashes from full state paths in Awake, so that other code can play
 * states by integer, as CharacterObject does for item firing. Movement, reaction and result states
 * are on the base layer, while the fire-item states are on a separate body layer.
 */
using UnityEngine;

public class HashIDs : MonoBehaviour
{
    public int animationStandBy;
    public int animationStandBy2Run;
    public int animationJump1_1;
    public int animationJump1_2;
    public int animationJump1_3;
    public int animationJump2;
    public int animationLanding;
    public int animationRun;
    public int animationFreeFall;
    public int animationFireItem_Front;
    public int animationFireItem_Back;
    public int animationFireItem_Up;
    public int animationKnockDown;
    public int animationKnockBack;
    public int animationDrown;
    public int animationBasicRun;

    public int animationResult01;
    public int animationResult02;
    public int animationResult03;

    void Awake()
    {
        // Every field stays 0 until Awake runs, so reading one earlier gives 0 rather than a state
        // hash.
        animationStandBy = Animator.StringToHash("BaseLayer.Stand By");
        animationStandBy2Run = Animator.StringToHash("BaseLayer.StandBy 2 Run");
        animationJump1_1 = Animator.StringToHash("BaseLayer.Jump1_1");
        animationJump1_2 = Animator.StringToHash("BaseLayer.Jump1_2");
        animationJump1_3 = Animator.StringToHash("BaseLayer.Jump1_3");
        animationJump2 = Animator.StringToHash("BaseLayer.Jump2");
        animationLanding = Animator.StringToHash("BaseLayer.Landing");
        animationRun = Animator.StringToHash("BaseLayer.Run");
        animationFreeFall = Animator.StringToHash("BaseLayer.FreeFall");
        animationKnockDown = Animator.StringToHash("BaseLayer.KnockDown");
        animationKnockBack = Animator.StringToHash("BaseLayer.KnockBack");
        // These paths must match the controller's layer and state names exactly, including their
        // differing capitalisation.
        animationFireItem_Front = Animator.StringToHash("BodyLayer.FireItemfront");
        animationFireItem_Back = Animator.StringToHash("BodyLayer.Fireitemback");
        animationFireItem_Up = Animator.StringToHash("BodyLayer.Fireitemup");
        animationDrown = Animator.StringToHash("BaseLayer.Drown");
        animationBasicRun = Animator.StringToHash("BaseLayer.BasicRun");

        animationResult01 = Animator.StringToHash("BaseLayer.Result01");
        animationResult02 = Animator.StringToHash("BaseLayer.Result02");
        animationResult03 = Animator.StringToHash("BaseLayer.Result03");
    }
}
