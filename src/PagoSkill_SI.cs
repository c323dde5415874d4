/*
 * Runs the Pago charge skill. The speed-up, trap immunity and slow immunity timers are all
 * extended by value3. The object copies the owner's capsule onto its own trigger and follows the
 * owner with a red rim until the speed-up expires. Each other player it touches is reported to the
 * item controller at most once per firing.
 */
using System;
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;

public class PagoSkill_SI : GameplaySkillBase
{
    public Transform            effectContainer_T;
    public CapsuleCollider      capsuleCollider;

    private bool isFire = false;

    public override void _OnFire()
    {
        owner.characterData.pagoSpeedUp.ExtendTime(playerSkillData.value3, true);
        owner.characterData.trapImmunity.ExtendTime(playerSkillData.value3, true);
        owner.characterData.slowImmunity.ExtendTime(playerSkillData.value3, true);

        // The base class empties ignoredPlayers just before _OnFire, so adding the owner here
        // keeps the trigger from hitting the owner.
        ignoredPlayers.Add(owner);

        // Copying radius, height and center makes the trigger match the owner's body.
        capsuleCollider.radius                  = owner.playerControl.physicsControl.capsuleCollider.radius;
        capsuleCollider.height                  = owner.playerControl.physicsControl.capsuleCollider.height;
        capsuleCollider.center                  = owner.playerControl.physicsControl.capsuleCollider.center;

        owner.playerControl.PlayAudio(SfxIds.SKILL_PAGO_ACTIVE);

        // Places the effect 2 units along local x, at half the capsule's height.
        effectContainer_T.localPosition         = new Vector3(2f, capsuleCollider.height / 2f, 0);

        GameEffects.LoadEffect(GameEffects.instance.skill_Pago_Active, effectContainer_T, false);

        isFire = true;
    }

    void Update()
    {
        if(!isFire)
        {
            return;
        }

        if(owner.characterData.pagoSpeedUp.isExpired)
        {
            // On expiry the rim goes back to black before destruction.
            owner.playerControl.visableObjectControl.characterObject.SetRim(new Color(0f, 0f, 0f));
            DestroyObject(gameObject);
        }
        else
        {
            Vector3 ownerPos    = owner.playerControl.physicsControl.transform.position;

            transform.position  = new Vector3(ownerPos.x, ownerPos.y, ownerPos.z);

            // The rim is not set while invincibility is on.
            if (!owner.characterData.invincible.isActivated)
			{
				owner.playerControl.visableObjectControl.characterObject.SetRim(new Color(0.6f, 0f, 0f));
            }
        }
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        PlayerPhysicsControl    other   = otherCollider.GetComponent<PlayerPhysicsControl>();
        
        if (other != null)
        {
            CheckOnHit(other.playerControl.player);
        }
    }

    void CheckOnHit(Data.Player player)
    {
        // Adding the player before the report makes repeat trigger entries from the same player do
        // nothing.
        if (!ignoredPlayers.Contains(player))
        {
            ignoredPlayers.Add(player);

			Game.GetActivity().playgroundControl.itemController.OnPlayerHitBySkill (player, playerSkillData);

        }
    }
}
