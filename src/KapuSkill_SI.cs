/*
 * Runs the Kapu speed skill. It extends the owner's speed-up by value3, then follows the owner
 * each frame at a character-based height. It drops a slow trap on the stage each time the owner
 * has covered 2.5 units of path. The object destroys itself once the speed-up expires.
 */
using UnityEngine;

public class KapuSkill_SI : GameplaySkillBase
{
    public Transform mainJoint_T;

    private bool isFire;

    private float yOffset;

    public override void _OnFire()
    {
        switch (owner.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                yOffset = 3.5f;
                break;
            case CharacterId.LIZ:
                yOffset = 3.5f;
                break;
            case CharacterId.KAPU:
                yOffset = 3.0f;
                break;
            case CharacterId.PAGO:
                yOffset = 4.0f;
                break;
        }

        // The true flag's meaning lies in ExtendTime. Update stops this object from the same
        // timer's isExpired.
        owner.characterData.kapuSpeedUp.ExtendTime(playerSkillData.value3, true);        

        lastPosition = new Vector3(owner.playerControl.physicsControl.transform.position.x, owner.playerControl.physicsControl.transform.position.y, owner.playerControl.physicsControl.transform.position.z);

        // Update does nothing until this is set, so no traps or following happen before firing.
        isFire = true;

        owner.playerControl.PlayAudio(SfxIds.SKILL_KAPU_ACTIVE);

        GameEffects.LoadEffect(GameEffects.instance.skill_Kapu_Active, mainJoint_T, false);
    }

    private Vector3 lastPosition = Vector3.zero;
    /// <summary>
    /// Starting at 999 means the first Update drops a trap right away. Moving 1 unit per frame, the
    /// next one comes three frames later: 1, 2, then 3 ≥ 2.5.
    /// </summary>
    private float movedOffset = 999f;
    private float createInterval = 2.5f;
    public GameObject kapuSlowTrap_Prefab;
    void Update()
    {
        if (!isFire)
        {
            return;
        }

        if (owner.characterData.kapuSpeedUp.isExpired)
        {
            DestroyObject(gameObject);
        }
        else
        {
            Vector3 currentPosition = new Vector3(owner.playerControl.physicsControl.transform.position.x, owner.playerControl.physicsControl.transform.position.y, owner.playerControl.physicsControl.transform.position.z);

            transform.position = new Vector3(currentPosition.x, currentPosition.y + yOffset, currentPosition.z);

            // Adds up the path length walked, not the straight-line distance from the last trap.
            movedOffset += Vector3.Distance(currentPosition, lastPosition);
            lastPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z);

            if (movedOffset >= createInterval)
            {
                // Reset to zero rather than subtracting the interval, so any distance past 2.5 is
                // dropped.
                movedOffset = 0f;

                KapuSlowTrap trap = Common.InstantiateAt<KapuSlowTrap>(kapuSlowTrap_Prefab, Game.GetActivity().playgroundControl.stage.transform);
                trap.transform.position = lastPosition;
                trap.Setup(owner);
            }
        }
    }
}
