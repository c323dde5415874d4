/// <summary>
/// Computes a player's value for one bonus Type by summing a base stat, learned talents looked up
/// by fixed numeric ids, the equipped fairy's value1 when its id matches, and flat jewel bonuses.
/// Several talents apply only in a live state, such as being airborne (FREEFALL, JUMP, JUMP2),
/// ranked first or last, or having isMpHalf set, so a result holds only for the moment it is read.
/// GetStateBouns is the single public entry and dispatches to one private helper per Type.
/// </summary>
public class StatBonusManager
{
    /// <summary>
    /// Every value listed has a case in GetStateBouns; any other value cast to Type yields 0.
    /// </summary>
    public enum Type
    {
        CAST_BONUS_POWER=0,
        DEFENSE_BONUS_ENDURANCE=1,
        
        CHARACTER_BONUS_STARTSPEED=2,
        CHARACTER_BONUS_MAXSPEED=3,
        CHARACTER_BONUS_ACCELERATION=4,

        CHARACTER_BONUS_POWER=5,
        CHARACTER_BONUS_ENDURANCE=6,
        CHARACTER_BONUS_TRAP_IMMUNITY = 7,
        CHARACTER_BONUS_JUMP_FORCE =8,
        MP_FROM_COINS = 9


    }
    /// <summary>
    /// userItemData is read only for CAST_BONUS_POWER and DEFENSE_BONUS_ENDURANCE, and only when
    /// their talent is learned; passing null in that case fails on userItemData.type.
    /// </summary>
    public static float  GetStateBouns(Type type, Data.Player player, Data.UserItemData userItemData = null)
    {
        switch(type)
        {
            case Type.CHARACTER_BONUS_STARTSPEED:
                return GetStateBouns_CharStartSpeed(player);                
            case Type.CHARACTER_BONUS_MAXSPEED:
                return GetStateBouns_CharMaxSpeed(player);
            case Type.CHARACTER_BONUS_ACCELERATION:
                return GetStateBouns_CharAcceleration(player);              
            case Type.CHARACTER_BONUS_POWER:
                return GetStateBouns_CharPower(player);                
            case Type.CHARACTER_BONUS_ENDURANCE:
                return GetStateBouns_CharEndurance(player);
            case Type.CAST_BONUS_POWER:
                return GetCastBouns_Power(player, userItemData);
            case Type.DEFENSE_BONUS_ENDURANCE:
                return GetDefenseBouns_Endurance(player, userItemData);
            case Type.MP_FROM_COINS:
                return GetStatBouns_MpFromCoins(player);
            case Type.CHARACTER_BONUS_TRAP_IMMUNITY:
                return GetStateBouns_TrapImmunity(player);
            case Type.CHARACTER_BONUS_JUMP_FORCE:
                return GetStateBouns_JumpForce(player);
        }
        return 0f;
    }

    /// <summary>
    /// Unlike the other helpers, this starts at 1 as a multiplier base: with talent 10 at 0.2 and
    /// talent 18 at 0.1 while airborne, the result is 1.3, plus fairy 19's value1 when that fairy
    /// is equipped.
    /// </summary>
    static float GetStatBouns_MpFromCoins(Data.Player player)
    {
        float boutns = 1f;
        if (player.userTalentManager.talentDataDict[10].isLearnt)
        {
            boutns += player.userTalentManager.talentDataDict[10].currentLevelSetting.value1;;
        }
        if (player.userTalentManager.talentDataDict[18].isLearnt)
        {          
            // The airborne check covers FREEFALL, JUMP and JUMP2 only; the same three states gate
            // talents 6 and 20.
            if (player.playerControl.currentActionManagerType == ActionManager.Type.FREEFALL
                || player.playerControl.currentActionManagerType == ActionManager.Type.JUMP
                || player.playerControl.currentActionManagerType == ActionManager.Type.JUMP2
                )
            {
                boutns += player.userTalentManager.talentDataDict[18].currentLevelSetting.value1;
            }
        }
        if (player.currentFairyId == 19)
        {

            boutns += player.currentFairy.value1;
        }
        return boutns;
    }
    /// <summary>
    /// Everything here sits behind talent 9, so without it every item gives 0. Bomb and
    /// ManEatingFlower add the talent's value, while BattleAxe adds a fixed 0.5 only when reforged
    /// with reforge 2 and logs a warning each time.
    /// </summary>
    static float GetCastBouns_Power(Data.Player player, Data.UserItemData userItemData)
    {
        float boutns = 0f;
        if (player.userTalentManager.talentDataDict[9].isLearnt)
        {
            switch (userItemData.type)
            {
                case ItemType.Bomb:
                case ItemType.ManEatingFlower:
                    boutns += player.userTalentManager.talentDataDict[9].currentLevelSetting.value1;
                    break;
                case ItemType.BattleAxe:
                if (userItemData.isReforge && userItemData.reforge == 2)
                   {
                    UnityEngine.Debug.LogWarning("bouns: " + boutns + " -> " + (boutns + 0.5f));
                    boutns += 0.5f;
                   }
                    break;
            }
        }
        return boutns;
    }
    /// <summary>
    /// Same gate pattern as the cast bonus but on talent 22, and only Bomb and ManEatingFlower
    /// count.
    /// </summary>
    static float GetDefenseBouns_Endurance(Data.Player player, Data.UserItemData userItemData)
    {
        float boutns = 0f;
        if (player.userTalentManager.talentDataDict[22].isLearnt)
        {
            switch (userItemData.type)
            {
                case ItemType.Bomb:
                case ItemType.ManEatingFlower:
                    boutns += player.userTalentManager.talentDataDict[22].currentLevelSetting.value1;
                    break;
            }
        }
        return boutns;
    }
    /// <summary>
    /// Returns 0 for every player.
    /// </summary>
    static float GetStateBouns_TrapImmunity(Data.Player player)
    {
        float immunity = 0f;

        return immunity;
    }

    /// <summary>
    /// Base starting speed plus talent 23; no fairy or jewel bonus applies to this stat.
    /// </summary>
    static float GetStateBouns_CharStartSpeed(Data.Player player)
    {
        float result = (float)player.characterData.extraStat.startingSpeed;

        if (player.userTalentManager.talentDataDict[23].isLearnt)
        {
            result += player.userTalentManager.talentDataDict[23].currentLevelSetting.value1;
        }

        return result;
    }
    /// <summary>
    /// Worked example: base 5, talent 16 at 0.5, talent 19 skipped because the player isn't last,
    /// talent 25 unlearned, fairy 1 with value1 0.3, and one flat-speed jewel of 0.2 give 6.0.
    /// </summary>
    static float GetStateBouns_CharMaxSpeed(Data.Player player)
    {
        float result = (float)player.characterData.extraStat.maxSpeed;

        if (player.userTalentManager.talentDataDict[16].isLearnt)
        {
            result += player.userTalentManager.talentDataDict[16].currentLevelSetting.value1;
        }

        if (player.userTalentManager.talentDataDict[19].isLearnt)
        {
            if(player.playerControl.physicsControl.isRankLast == true)
            {
                result += player.userTalentManager.talentDataDict[19].currentLevelSetting.value1;
            }            
        }
        // Talent 25 also feeds acceleration, so learning it raises both stats.
        if (player.userTalentManager.talentDataDict[25].isLearnt)
        {
            
            result += player.userTalentManager.talentDataDict[25].currentLevelSetting.value1;
        }


        // Fairy 5 appears here and in acceleration, adding the same value1 to both.
        switch (player.currentFairyId)
        {
            case 1:
            case 5:
                result += player.currentFairy.value1;
                break;
        }

        // Sums Value1 over every matching flat bonus on the current character's jewels; an empty
        // set adds nothing.
        foreach (CharacterStatsBonus bonus in player.GetTargetCharacterStatsBonusFromCurrentCharacterJewel(CharacterStatsBonus.Type.STATS_SPEED_FLAT))
        {
            result += bonus.Value1;
        }
        
        return result;
    }
    static float GetStateBouns_CharAcceleration(Data.Player player)
    {
        float result = (float)player.characterData.extraStat.acceleration;

        if (player.userTalentManager.talentDataDict[17].isLearnt)
        {
            result += player.userTalentManager.talentDataDict[17].currentLevelSetting.value1;
        }
        if (player.userTalentManager.talentDataDict[25].isLearnt)
        {

            result += player.userTalentManager.talentDataDict[25].currentLevelSetting.value1;
        }
        // Talent 27 counts only while characterData.isMpHalf is true, so the result changes as
        // that flag flips.
        if (player.userTalentManager.talentDataDict[27].isLearnt)
        {
            if(player.characterData.isMpHalf == true)
            {
                result += player.userTalentManager.talentDataDict[27].currentLevelSetting.value1;
            }
            
        }
        switch (player.currentFairyId)
        {
            case 2:
            case 5:
                result += player.currentFairy.value1;
                break;
        }


        foreach (CharacterStatsBonus bonus in player.GetTargetCharacterStatsBonusFromCurrentCharacterJewel(CharacterStatsBonus.Type.STATS_ACCELERATION_FLAT))
        {
            result += bonus.Value1;
        }
        
        return result;
    }
    /// <summary>
    /// Talent 5 needs the player ranked first, talent 20 needs an airborne state, and talents 3 and
    /// 11 apply unconditionally; talent 11 also adds to power.
    /// </summary>
    static float GetStateBouns_CharEndurance(Data.Player player)
    {
        float result = (float)player.characterData.extraStat.endurance;

        if (player.userTalentManager.talentDataDict[3].isLearnt)
        {
            result += player.userTalentManager.talentDataDict[3].currentLevelSetting.value1;
        }
        if (player.userTalentManager.talentDataDict[5].isLearnt)
        {
            if(player.playerControl.physicsControl.isRankFirst
                == true)
            {
                result += player.userTalentManager.talentDataDict[5].currentLevelSetting.value1;
            }            
        }
        if (player.userTalentManager.talentDataDict[11].isLearnt)
        {
            
            result += player.userTalentManager.talentDataDict[11].currentLevelSetting.value1;
        }
        if (player.userTalentManager.talentDataDict[20].isLearnt)
        {
            if (player.playerControl.currentActionManagerType == ActionManager.Type.FREEFALL
                || player.playerControl.currentActionManagerType == ActionManager.Type.JUMP
                || player.playerControl.currentActionManagerType == ActionManager.Type.JUMP2
                )
            {
            
                result += player.userTalentManager.talentDataDict[20].currentLevelSetting.value1;
            }
        }

        // Fairy 6 adds its value1 here and to power as well.
        switch (player.currentFairyId)
        {
            case 4:
            case 6:
                result += player.currentFairy.value1;
                break;
        }

        foreach (CharacterStatsBonus bonus in player.GetTargetCharacterStatsBonusFromCurrentCharacterJewel(CharacterStatsBonus.Type.STATS_ENDURANCE_FLAT))
        {
            result += bonus.Value1;
        }
        
        return result;
    }
    /// <summary>
    /// Mirrors endurance: talent 6 is the airborne one, talent 13 needs isMpHalf as talent 27 does
    /// for acceleration, and fairies 3 and 6 add value1.
    /// </summary>
    static float GetStateBouns_CharPower(Data.Player player)
    {
        float result = player.characterData.extraStat.power;

        if (player.userTalentManager.talentDataDict[2].isLearnt)
        {
            result += player.userTalentManager.talentDataDict[2].currentLevelSetting.value1;
        }
        if (player.userTalentManager.talentDataDict[6].isLearnt)
        {
            if (player.playerControl.currentActionManagerType == ActionManager.Type.FREEFALL
                || player.playerControl.currentActionManagerType == ActionManager.Type.JUMP
                || player.playerControl.currentActionManagerType == ActionManager.Type.JUMP2
                )
            {

                result += player.userTalentManager.talentDataDict[6].currentLevelSetting.value1;
            }
        }
        if (player.userTalentManager.talentDataDict[11].isLearnt)
        {
            result += player.userTalentManager.talentDataDict[11].currentLevelSetting.value1;
        }

        if (player.userTalentManager.talentDataDict[13].isLearnt)
        {
            if (player.characterData.isMpHalf == true)
            {
                result += player.userTalentManager.talentDataDict[13].currentLevelSetting.value1;
            }
        }

        switch (player.currentFairyId)
        {
            case 3:
            case 6:
                result += player.currentFairy.value1;
                break;
        }

        foreach (CharacterStatsBonus bonus in player.GetTargetCharacterStatsBonusFromCurrentCharacterJewel(CharacterStatsBonus.Type.STATS_POWER_FLAT))
        {
            result += bonus.Value1;
        }
        
        return result;
    }
    /// <summary>
    /// No base stat: the force is talent 15's value, or 0 if that talent isn't learned.
    /// </summary>
    static float GetStateBouns_JumpForce(Data.Player player)
    {
        float jumpForce = 0f;
        if (player.userTalentManager.talentDataDict[15].isLearnt)
        {
            jumpForce += player.userTalentManager.talentDataDict[15].currentLevelSetting.value1;
        }
        
        return jumpForce;
    }
}
