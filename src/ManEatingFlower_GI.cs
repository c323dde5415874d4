/*
 * Throws a flower that falls to the ground below its fire point, waits there as a trap, and bites
 * players who step on it. FixedUpdate moves status from FIRE to LANDED, a player entering the
 * trigger moves LANDED to ACTIVED, and the countdown running out moves ACTIVED to DISABLE. Reforge
 * 1 returns to LANDED 1.2 s after retracting. Reforge 2 grows at once for 15 s and retracts on the
 * next contact. Otherwise the object is destroyed after retracting.
 */
using UnityEngine;

public class ManEatingFlower_GI : GameplayItemBase {

    public enum Status
    {
        FIRE, LANDED, ACTIVED, DISABLE
    }

    [HideInInspector]
    public GameObject standByEffect;

    private float countDown;
    private Vector3 contactPoint = Vector3.zero;
    private Status status = Status.FIRE;

    public BoxCollider boxCollider;
    public Animator animationControl;
    public Transform mainJoint_T;
    public AudioSource speaker_AS;
    public Transform effectJoint_T;

    #region Complex Render

    public override void _OnFire()
    {
        //ignore self
        ignoredPlayers.Add(owner);
        // The collider stays off during the throw, so nothing can trigger until OnLand enables it.
        boxCollider.enabled = false;

        var position = itemData.GetFirePosition();
        switch (owner.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                position = new Vector3(position.x, position.y + 1f, position.z);
            break;
            case CharacterId.LIZ:
                position = new Vector3(position.x, position.y + 1f, position.z);
            break;
            case CharacterId.KAPU:
                position = new Vector3(position.x, position.y + 1f, position.z);
            break;
            case CharacterId.PAGO:
                position = new Vector3(position.x, position.y + 1f, position.z);
            break;
        }
        transform.localPosition = position;

        RaycastHit hitInfo;
        // The landing height is the first ground, platform or obstruct block within 50 units
        // below. If none is found, contactPoint stays at Vector3.zero.
        if (Physics.Raycast(transform.position, Vector3.down, out hitInfo, 50, LayerMask.GetMask("StageGround", "StagePlatform", "StageObstructBlock")))
        {
            contactPoint = hitInfo.point;
        }

        // Launched upward at 5 units per second; FixedUpdate then applies its own gravity.
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 5f, 0f);
        standByEffect = GameEffects.LoadEffect(GameEffects.instance.manEatingFlower_StandBy, effectJoint_T);
        owner.playerControl.PlayAudio(SfxIds.ITEM_FLOWER_FIRE);
        mainJoint_T.transform.localScale = Vector3.zero;
        Common.iTweenChange(mainJoint_T.gameObject, 0.4f, offset =>
        {
            mainJoint_T.transform.localScale = new Vector3(offset, offset, offset);
        }, null);
    }

    #endregion

    private void FixedUpdate()
    {
        if (status == Status.FIRE)
        {
            // Velocity drops by 25 per second, so starting at 5 the flower rises for 0.2 s before
            // it falls.
            GetComponent<Rigidbody>().velocity = new Vector3(0f, GetComponent<Rigidbody>().velocity.y - 25f * Time.deltaTime, 0f);
            if (transform.position.y <= contactPoint.y)
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                transform.position = contactPoint;
                GameEffects.LoadEffect(GameEffects.instance.manEatingFlower_Grounded, effectJoint_T);
                speaker_AS.PlayOneShot(AudioManager.GetAudio(SfxIds.ITEM_FLOWER_LANDED));
                OnLand();

                if (itemData.isReforge && itemData.reforge == 2)
                {
                    OnGrowthLongTime();
                }
            }
        }


        if (status == Status.ACTIVED)
        {
            // The countdown is checked before it is decremented, and OnBack changes the status, so
            // the retraction runs once, after about countDown seconds.
            if (countDown <= 0f)
            {
                OnBack();
            }
            countDown -= Time.deltaTime;
        }

        if (standByEffect != null)
        {
            standByEffect.SetActive(status == Status.LANDED);
        }
    }

    private void OnLand()
    {
        status = Status.LANDED;
        boxCollider.enabled = true;
        // The trap box is 2 wide and 1 tall, centred at 0.5, so its bottom rests at the flower's
        // origin.
        boxCollider.size = new Vector3(2f, 1f, 1f);
        boxCollider.center = new Vector3(0, 0.5f, 0);
    }

    private void OnGrowth()
    {
        status = Status.ACTIVED;
        boxCollider.enabled = true;
        // The grown box is 3.4 tall and centred at 1.7, so it also starts at the origin but
        // reaches higher and wider than the trap.
        boxCollider.size = new Vector3(2.5f, 3.4f, 1f);
        boxCollider.center = new Vector3(0, 1.7f, 0);
        countDown = 1.5f;

        //LoadEffect
        GameEffects.LoadEffect(GameEffects.instance.manEatingFlower_Growth, mainJoint_T);

        //Play Sound
        speaker_AS.PlayOneShot(AudioManager.GetAudio(SfxIds.ITEM_FLOWER_GROWTH));

        //Play Animation
        animationControl.Play("Growth");
    }

    /// <summary>
    /// Works like OnGrowth but stays active for 15 s instead of 1.5 s; it is called only for
    /// reforge 2, right after landing.
    /// </summary>
    private void OnGrowthLongTime()
    {
        status = Status.ACTIVED;
        boxCollider.enabled = true;
        boxCollider.size = new Vector3(2.5f, 3.4f, 1f);
        boxCollider.center = new Vector3(0, 1.7f, 0);
        countDown = 15f;

        //LoadEffect
        GameEffects.LoadEffect(GameEffects.instance.manEatingFlower_Growth, mainJoint_T);

        //Play Sound
        speaker_AS.PlayOneShot(AudioManager.GetAudio(SfxIds.ITEM_FLOWER_GROWTH));

        //Play Animation
        animationControl.Play("Growth");
    }

    private void OnBack()
    {
        status = Status.DISABLE;
        boxCollider.enabled = false;

        //Play Sound
        speaker_AS.PlayOneShot(AudioManager.GetAudio(SfxIds.ITEM_FLOWER_BACK));

        //Play Animation
        animationControl.Play("Back");

        // Reforge 1 re-arms the trap after the retract animation. Players already hit stay in
        // ignoredPlayers and cannot be bitten again.
        if (itemData.isReforge && itemData.reforge == 1)
        {
            Common.RunDelayAction(() =>
            {
                if (gameObject == null)
                {
                    return;
                }
                OnLand();
            }, 1.2f);
        }
        else
        {
            DestroyObject(gameObject, 1.2f);
        }
    }

    #region Custom Collider

    private void OnTriggerEnter(Collider otherCollider)
    {
        var character = otherCollider.GetComponent<PlayerPhysicsControl>();
        if (character != null)
        {
            var player = character.playerControl.player;
            // The owner and every player already hit are skipped.
            if (ignoredPlayers.Contains(player))
            {
                return;
            }

            // The first player to enter a trap makes it grow and is hit. While grown, any new
            // player who enters is hit without resetting the countdown.
            if (status == Status.LANDED)
            {
                OnGrowth();

                HitPlayer(character.playerControl.player);
            }
            else if (status == Status.ACTIVED)
            {
                HitPlayer(character.playerControl.player);
            }

            // For reforge 2, any contact by a player not yet hit retracts the flower, so its long
            // growth ends at the first bite.
            if(itemData.isReforge && itemData.reforge == 2)
            {
                OnBack();
            }
        }
    }

    private void HitPlayer(Data.Player player)
    {
        // Added before the hit is reported, so each player is hit at most once per flower.
        ignoredPlayers.Add(player);
        Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(player,
                                                                              itemData);
    }

    #endregion
}
