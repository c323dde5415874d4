/*
 * Moves a player's companion fairy model so it trails behind the character, and for one fairy id
 * periodically grants the player an item. Setup must run first: it stores the PlayerControl and,
 * when the player uses a fairy, spawns its model under faiyInnerJoint_T. Update places a target
 * joint behind the character and eases the fairy toward it, while FixedUpdate runs the item timer.
 */
using UnityEngine;

public class PlayerFaiyControl : iMono
{
    private PlayerControl playerControl;

    private FairyModelController modelController;

    public Transform faiyJoint_T;
    public Transform faiyFollowingJoint_T;
    public Transform faiyInnerJoint_T;

    public Transform chasingJoint_T;
    public Transform chasingPoint_T;
    public Transform facingPoint_T;

    private float reloadTime;
    private Vector3 smoothVelocity = Vector3.zero;

    public void Setup(PlayerControl playerControl)
    {
        this.playerControl = playerControl;

        if (playerControl.player.isUsingFairy == true)
        {
            this.modelController = Common.InstantiateAt<FairyModelController>(playerControl.player.currentFairy.modelPrefab, this.faiyInnerJoint_T);
            this.modelController.Setup(playerControl.player.currentFairyId);
        }
    }

    void Update()
    {
        // The target sits one collider width behind the body and is pushed forward by a fifth of
        // current speed: width 1 at speed 10 gives an x offset of −1 + 2 = +1. It is also 0.02
        // higher and +1 in z.
        this.chasingJoint_T.position = new Vector3(
            this.playerControl.physicsControl.transform.position.x - this.playerControl.player.currentCharacter.gameplayColliderWidth * 1f + playerControl.player.characterData.currentSpeed / 5f,
            this.playerControl.physicsControl.transform.position.y + .2f * .1f,
            this.playerControl.physicsControl.transform.position.z + 1);
        this.faiyJoint_T.LookAt(this.chasingPoint_T);

        // SmoothDamp with a 0.22 s smooth time makes the fairy lag behind the target instead of
        // snapping to it.
        this.faiyJoint_T.position = Vector3.SmoothDamp(this.faiyJoint_T.position, this.chasingJoint_T.position, ref smoothVelocity, .22f);
        this.faiyFollowingJoint_T.LookAt(this.facingPoint_T);
    }

    void FixedUpdate()
    {
        // Remote human players are skipped here, so only the local player or a locally simulated AI
        // grants items.
        if (!playerControl.player.isMe && !playerControl.player.isAI)
        {
            return;
        }

        if (this.playerControl.player.currentFairyId == 20)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer advances
            // once per physics step.
            this.reloadTime += Time.deltaTime;

            // While a spare item is held the timer keeps growing without reset, so an item is
            // granted on the first fixed step after the slot empties.
            if (this.reloadTime >= this.playerControl.player.currentFairy.value1)
            {
                if (this.playerControl.player.characterData.spareItem == null)
                {
                    this.reloadTime = 0;
                    this.playerControl.GetItem();
                    this.playerControl.PlayAudio(SfxIds.FX_ITEMBOX_GET);

                    GameEffects.LoadEffect(GameEffects.instance.fairy_ItemGet, modelController.coreJoint_T, false);
                }
            }
        }
    }
}
