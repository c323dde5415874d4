/*
 * Runs a one-shot item skill. It reads a target player's search key and an item code from the
 * skill parameters. If both parse, the target exists and the item code has a preset, the owner
 * gets that item flagged as coming from this skill. If the target also holds an item, that item is
 * replaced with item 1001. Any failure to parse or resolve shows the same activation effect with
 * no item instead. The object destroys itself after one firing. The effect height comes from the
 * owner's character, and any other character keeps the previous yOffset.
 */
using UnityEngine;

public class DesmondSkill_SI : GameplaySkillBase
{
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

        int targetSearchKey     = -1;
        int targetItemCode      = -1;

        // The second parse runs only if the first one succeeds. The activation sound plays
        // whenever both parse, even if the target or preset lookup then fails.
        if(int.TryParse(playerSkillData.param1, out targetSearchKey) && int.TryParse(playerSkillData.param2, out targetItemCode) )
        {
            owner.playerControl.PlayAudio(SfxIds.SKILL_DESMOND_ACTIVE);

            Data.Player targetPlayer= match.GetPlayerBySearchKey(targetSearchKey);

            if (targetPlayer != null && RSProductionData.Get().itemPresetDict.ContainsKey(targetItemCode))
            {
                // Both flags are set on the item data returned for the owner, before the effect is
                // set up with it.
                Data.UserItemData newItemData    = owner.characterData.GetItem(targetItemCode);

                newItemData.isDesmondSkill  = true;
                newItemData.isWaitTimeNeed  = false;

                Effect_DesmondSkillActive effect = GameEffects.LoadEffect<Effect_DesmondSkillActive>(GameEffects.instance.skill_Desmond_Active, owner.playerControl.visableObjectControl.effectContainer, false);
                effect.Setup(newItemData);

                effect.localY = yOffset;

                // A target with no item is left alone, but the owner still keeps the new item.
                if(targetPlayer.characterData.haveItem)
                {
                    targetPlayer.playerControl.PlayAudio(SfxIds.SKILL_DESMOND_HIT);

                    // The hit effect's height also comes from the owner's character, not the
                    // target's. Unknown characters get 0 from this default.
                    float targetYOffset = 0;
                    switch (owner.currentCharacter.characterId)
                    {
                        case CharacterId.DESMOND:
                            targetYOffset = 3.5f;
                            break;
                        case CharacterId.LIZ:
                            targetYOffset = 3.5f;
                            break;
                        case CharacterId.KAPU:
                            targetYOffset = 3.0f;
                            break;
                        case CharacterId.PAGO:
                            targetYOffset = 4.0f;
                            break;
                        default:
                            break;
                    }

                    Effect_DesmondSkillHit targetEffect = GameEffects.LoadEffect<Effect_DesmondSkillHit>(GameEffects.instance.skill_Desmond_Hit, targetPlayer.playerControl.visableObjectControl.effectContainer, false);
                    // The hit effect is set up with the target's current item before
                    // ReplaceCurrentItem runs, so it shows the item being taken.
                    targetEffect.Setup(targetPlayer.characterData.currentItem);

                    targetEffect.localY = targetYOffset;

                    Data.UserItemData replacedItemData    = new Data.UserItemData(targetPlayer, 1001);

                    replacedItemData.isDesmondSkill = true;
                    replacedItemData.isWaitTimeNeed = false;

                    targetPlayer.characterData.ReplaceCurrentItem(replacedItemData);

                    
                }
            }
            else
            {
                GetItemFail();
            }
        }
        else
        {
            GetItemFail();
        }

        // Reached on every path, success or failure, so each instance fires once and goes away.
        DestroyObject(gameObject);
    }

    /// <summary>
    /// A null Setup marks the failure case. It reuses the yOffset chosen at the start of _OnFire,
    /// so it must only run after that switch.
    /// </summary>
    public void GetItemFail()
    {
        Effect_DesmondSkillActive effect = GameEffects.LoadEffect<Effect_DesmondSkillActive>(GameEffects.instance.skill_Desmond_Active, owner.playerControl.visableObjectControl.effectContainer, false);
        effect.Setup(null);

        effect.localY = yOffset;
    }
}
