/*
 * Runs the Liz shield skill. Every firing extends the owner's shield by value3. If the shield was
 * already on, the new object destroys itself at once after extending. Otherwise it places and
 * loads the shield effect and then follows the owner each frame until the shield expires.
 */
using UnityEngine;

public class LizSkill_SI : GameplaySkillBase
{
    public Transform        mainJoint_T;

    private bool            isFire = false;

    public override void _OnFire()
    {
        // Checked before ExtendTime, because after extending the shield would always read as
        // activated.
        if (owner.characterData.lizShield.isActivated)
        {
            owner.playerControl.PlayAudio(SfxIds.SKILL_LIZ_ACTIVE);
            owner.characterData.lizShield.ExtendTime(playerSkillData.value3, true);

            DestroyObject(gameObject);
        }
        else
        {
            owner.playerControl.PlayAudio(SfxIds.SKILL_LIZ_ACTIVE);
            owner.characterData.lizShield.ExtendTime(playerSkillData.value3, true);

            float yOffset = 0;

            switch(owner.currentCharacter.characterId)
            {
                case CharacterId.DESMOND:
                    yOffset = 1.2f;
                    break;
                case CharacterId.LIZ:
                    yOffset = 1.1f;
                    break;
                case CharacterId.KAPU:
                    yOffset = 0.8f;
                    break;
                case CharacterId.PAGO:
                    yOffset = 1.4f;
                    break;
            }

            // Raises the effect joint per character. Any other character keeps 0.
            mainJoint_T.localPosition = new Vector3(0, yOffset, 0);

            GameEffects.LoadEffect(GameEffects.instance.skill_Liz_Active, mainJoint_T, false);

            isFire = true;
        }
    }

    void Update()
    {
        if (!isFire)
        {
            return;
        }

        if (owner.characterData.lizShield.isExpired)
        {
            DestroyObject(gameObject);
        }
        else
        {
            Vector3 ownerPos    = new Vector3(owner.playerControl.physicsControl.transform.position.x, owner.playerControl.physicsControl.transform.position.y, owner.playerControl.physicsControl.transform.position.z);

            // Follows at the owner's exact position. The height offset lives on mainJoint_T, not
            // on this object.
            transform.position  = new Vector3(ownerPos.x, ownerPos.y, ownerPos.z);
        }
    }
}
