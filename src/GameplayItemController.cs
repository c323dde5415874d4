/*
 * Queues fired items and used skills, spawns their prefabs on the physics tick, and routes hits
 * from those spawned objects into shield checks, hit events and after-hit effects.
 * RpcPlayerFireItem and RpcPlayerUseSkill build the data, choose targets and broadcast it through
 * the match's gameplay handler. PlayerFireItem and PlayerUseSkill put data into two queues, and
 * FixedUpdate instantiates each entry once its fire time has passed. Spawned objects report hits
 * back through OnPlayerHitByItem or OnPlayerHitBySkill, which either show a shield block or send a
 * hit event. The OnPlayerAfter methods then apply knockdown, talents and interface events.
 */
using System.Collections.Generic;
using Data;

#region

using UnityEngine;

#endregion

public class GameplayItemController : iMono
{
    public PlaygroundControl playgroundControl;

    /// <summary>
    /// Pending fire requests; an entry stays here across ticks until its isAfterFireTime turns
    /// true, then FixedUpdate spawns it and drops it.
    /// </summary>
    public List<PlayerItemData> playerItemDatas = new List<PlayerItemData>();
    public List<PlayerSkillData> playerSkillDatas = new List<PlayerSkillData>();

    /// <summary>
    /// Only queues the data; nothing is spawned until a FixedUpdate finds that its fire time has
    /// passed.
    /// </summary>
    public void PlayerFireItem(PlayerItemData playerItemData)
    {
        playerItemDatas.Add(playerItemData);
    }

    public void PlayerUseSkill(PlayerSkillData playerSkillData)
    {
        playerSkillDatas.Add(playerSkillData);
    }

    private void FixedUpdate()
    {
        // Entries not yet due are skipped and left in the list for a later tick.
        foreach (var playerItemData in playerItemDatas)
        {
            if (playerItemData.isAfterFireTime)
            {
                // Marked before the prefab is spawned, so the entry is removed at the end of this
                // tick even when no object ends up firing.
                playerItemData.isFired = true;

                //Fire item

                //Instantiate prefab
                var itemObject = (GameObject) Instantiate(playerItemData.fireItemPrefab);
                GameplayItemBase itemBase = null;
                if (itemObject != null )
                {
                    // Parenting under this controller and resetting scale and rotation gives every
                    // spawned object unit scale and no rotation relative to the controller.
                    itemObject.transform.parent = transform;
                    itemObject.transform.localScale = new Vector3(1f, 1f, 1f); //Reset Scale
                    //Reset
                    itemObject.transform.localEulerAngles = Vector3.zero;

                    itemBase = itemObject.GetComponent<GameplayItemBase>();
                    // A prefab without a GameplayItemBase cannot take the data, so its instance is
                    // destroyed instead of being left in the scene.
                    if (itemBase == null)
                    {
                        DestroyObject(itemObject.gameObject);
                    }
                    else
                    {
                        itemBase.OnFire(playerItemData);
                    }
                }
            }
        }
        // The skill queue goes through the same steps as the item queue, using the skill prefab
        // and GameplaySkillBase.
        foreach (var playerSkillData in playerSkillDatas)
        {
            if (playerSkillData.isAfterFireTime)
            {
                playerSkillData.isFired = true;

                //Fire item

                //Instantiate prefab
                var itemObject = (GameObject) Instantiate(playerSkillData.firePrefab);
                GameplaySkillBase itemBase = null;
                if (itemObject != null)
                {
                    itemObject.transform.parent = transform;
                    itemObject.transform.localScale = new Vector3(1f, 1f, 1f); //Reset Scale
                    //Reset
                    itemObject.transform.localEulerAngles = Vector3.zero;

                    itemBase = itemObject.GetComponent<GameplaySkillBase>();
                    if (itemBase == null)
                    {
                        DestroyObject(itemObject.gameObject);
                    }
                    else
                    {
                        itemBase.OnFire(playerSkillData);
                    }
                }
            }
        }

        // Fired entries are removed only after both loops, because removing from a List while
        // foreach walks it throws an InvalidOperationException.
        playerItemDatas.RemoveAll(s => s.isFired == true);
        playerSkillDatas.RemoveAll(s => s.isFired == true);
    }

    /// <summary>
    /// When the player cannot be hit, at most one shield is spent, checked in the order item
    /// shield, lizShield, gold shield. If canPlayerHitByItem is false and none of the three is
    /// active, the hit is dropped with no effect and no event.
    /// </summary>
    public void OnPlayerHitBySkill(Player player, PlayerSkillData playerSkillData)
    {
        if (!player.characterData.canPlayerHitByItem)
        {
            // The item shield only plays the block effect here; unlike lizShield and the gold
            // shield, this method does not expire or clear it.
            if (player.characterData.itemShield.isActivated)
            {
                //Shield Blocked
                player.playerControl.visableObjectControl.PlayEffect_ShieldBlocked();
            }
            else if (player.characterData.lizShield.isActivated)
            {
                //Shield Blocked
                player.playerControl.visableObjectControl.PlayEffect_ShieldBlocked();
                player.characterData.lizShield.Expire();
            }
            else if ((bool)player.characterData.isGoldShield)
            {
                //Shield Blocked
                player.playerControl.visableObjectControl.PlayEffect_ShieldBlocked();
                player.characterData.isGoldShield = false;
            }
        }
        else if (player.isMe ||
                 player.isAI)//Only calculate when it is me or playerAI, 因為判定跟其他人沒關係 狀態會同步 反而會重複扣
        {
            // Hits on other remote players never reach this point, so each hit event is raised
            // only by the client that controls the local player or runs the AI.
            var eventPackage = new EventPackage(player, EventPackageType.ONHIT_SKILL);
            eventPackage.playerSkillData = playerSkillData;
            Match.GetCurrentMatch().gamePlayHandler.RpcFullPlayerEvent(eventPackage);
        }
    }

    /// <summary>
    /// Uses the same shield order as OnPlayerHitBySkill, with two differences: an active item
    /// shield also explodes when the player's item 10 has reforge 2, and a gold shield is cleared
    /// without playing the block effect.
    /// </summary>
    public void OnPlayerHitByItem(Player player, PlayerItemData playerItemData)
    {
        if (!player.characterData.canPlayerHitByItem)
        {
            if (player.characterData.itemShield.isActivated)
            {
                //Shield Blocked
                player.playerControl.visableObjectControl.PlayEffect_ShieldBlocked();

                // The dictionary indexer throws KeyNotFoundException if the player has no entry
                // for key 10.
                if (player.itemDataDict[10].reforge == 2)
                {
                    //Reforge2 exploding shield
                    player.playerControl.visableObjectControl.ExplodeShield();
                }
            }
            else if (player.characterData.lizShield.isActivated)
            {
                //Shield Blocked
                player.playerControl.visableObjectControl.PlayEffect_ShieldBlocked();
                player.characterData.lizShield.Expire();
            }
            else if ((bool)player.characterData.isGoldShield)
            {
                player.characterData.isGoldShield = false;
            }
        }
        else if (player.isMe ||
                 player.isAI)//Only calculate when it is me or playerAI, 因為判定跟其他人沒關係 狀態會同步 反而會重複扣
        {
            
            //Send event
            var eventPackage = new EventPackage(player, EventPackageType.ONHIT_ITEM);
            eventPackage.playerItemData = playerItemData;
            Match.GetCurrentMatch().gamePlayHandler.RpcFullPlayerEvent(eventPackage);
        }
    }

    /// <summary>
    /// Applies the result of a skill hit. Only skills whose preset has character id PAGO have any
    /// effect; any other id falls through both switches and changes nothing.
    /// </summary>
    public void OnPlayerAfterHitBySkill(Player player, PlayerSkillData playerSkillData)
    {
        switch (playerSkillData.currentSkillPreset.characterId)
        {
            case CharacterId.PAGO:
                player.playerControl.visableObjectControl.PlayEffect_HitByAxe();
                // The knockdown length comes from the skill data for this victim, and the same
                // value is reused below for the invincibility extension.
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerSkillData.GetStunDuration(player));
                playgroundControl.match.gameplayInterface.AddMiniMapEvent(player,MiniMapEvent.HIT_BY_ITEM);
                break;

        }

        switch (playerSkillData.currentSkillPreset.characterId)
        {
            case CharacterId.PAGO:
                // With talent 8 learnt, the victim's invincibility is extended by exactly the stun
                // duration just applied as knockdown.
                if (player.userTalentManager.talentDataDict[8].isLearnt)
                {
                    player.characterData.invincible.ExtendTime(playerSkillData.GetStunDuration(player));
                }
                break;
        }
    }

    /// <summary>
    /// The first switch picks the hit effect and the action: KNOCK_BACK for Bomb and
    /// ManEatingFlower, KNOCK_DOWN for the other types, and Octopus passed to PlayerControl. After
    /// that, talents of the victim and of the item's owner are applied.
    /// </summary>
    public void OnPlayerAfterHitByItem(Player player, PlayerItemData playerItemData)
    {
        switch (playerItemData.type)
        {
            case ItemType.MagicArrow:
                player.playerControl.visableObjectControl.PlayEffect_HitByArrow();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                break;

            case ItemType.BattleAxe:
                player.playerControl.visableObjectControl.PlayEffect_HitByAxe();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                break;

            case ItemType.Bomb:
                player.playerControl.visableObjectControl.PlayEffect_HitByBomb();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_BACK, playerItemData.GetStunDuration(player));
                break;

            case ItemType.FireSpitter:
                player.playerControl.visableObjectControl.PlayEffect_HitByAxe();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                break;

            case ItemType.Lightning:
                player.playerControl.visableObjectControl.PlayEffect_HitByLighten(playerItemData);
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                // Reforge 2 lightning also extends the victim's obstructSlow by 3.5 on top of the
                // knockdown.
                if (playerItemData.isReforge && playerItemData.reforge == 2)
                {
                    player.characterData.obstructSlow.ExtendTime(3.5f, true);
                }
                break;

            case ItemType.ManEatingFlower:
                player.playerControl.visableObjectControl.PlayEffect_HitByManEatingFlower();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_BACK, playerItemData.GetStunDuration(player));
                break;

            case ItemType.Rocket:
                player.playerControl.visableObjectControl.PlayEffect_HitByRocket();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                break;

            case ItemType.FinalMissile:
                player.playerControl.visableObjectControl.PlayEffect_HitByFinalMissile();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                break;

            case ItemType.Octopus:
                //Octopus 需要特別運作
                player.playerControl.AffectedByOctopus(playerItemData);
                break;

            case ItemType.Shield:
                player.playerControl.visableObjectControl.PlayEffect_HitByAxe();
                player.playerControl.SetActionManage(ActionManager.Type.KNOCK_DOWN, playerItemData.GetStunDuration(player));
                break;
        }

        // Invincibility after a hit is granted only for these eight types; Octopus and Shield hits
        // get none.
        switch (playerItemData.type)
        {
            case ItemType.FinalMissile:
            case ItemType.MagicArrow:
            case ItemType.Rocket:
            case ItemType.FireSpitter:
            case ItemType.Lightning:
            case ItemType.BattleAxe:
            case ItemType.Bomb:
            case ItemType.ManEatingFlower:
                if (player.userTalentManager.talentDataDict[8].isLearnt)
                {
                    player.characterData.invincible.ExtendTime(playerItemData.GetStunDuration(player));
                }
                break;
        }

        // Talent 12 belongs to the victim and adds endurance on every item hit, whatever the type.
        if (player.userTalentManager.talentDataDict[12].isLearnt)
        {
            player.characterData.extraStat.AddEndurance(player.userTalentManager.talentDataDict[12].currentLevelSetting.value1);
        }

        // Talent 26 belongs to the item's owner and pays out only while isHit is still false, and
        // the line below sets it. When several hits are applied with the same PlayerItemData
        // object, only the first gives the owner the max-speed bonus.
        if (playerItemData.owner.userTalentManager.talentDataDict[26].isLearnt && !playerItemData.isHit)
        {
            playerItemData.owner.characterData.extraStat.AddMaxSpeed(playerItemData.owner.userTalentManager.talentDataDict[26].currentLevelSetting.value1);
        }

        playerItemData.isHit = true;

        // Announcer and minimap events are added only when the gameplay interface exists.
        if (playgroundControl.match.gameplayInterface != null)
        {
            playgroundControl.match.gameplayInterface.AddAnnouncerEvent(playerItemData, player);
            playgroundControl.match.gameplayInterface.AddMiniMapEvent(player, MiniMapEvent.HIT_BY_ITEM);
        }

    }


    #region RPC Methods (RPC funtions do not see local parameter, only see RPC parameter)

    /// <summary>
    /// Does nothing unless the player holds an item not yet marked used. Setting isUsed after
    /// sending keeps a repeated call from firing the same item twice.
    /// </summary>
    public void RpcPlayerFireItem(Player player)
    {
        if (player.characterData.haveItem && !player.characterData.currentItem.isUsed)
        {
            var match = Match.GetCurrentMatch();
            var playerItemData = new PlayerItemData(match, player);

            switch (playerItemData.type)
            {
                case ItemType.Rocket:
                    // The Rocket target is the player that the physics control reports as the
                    // faster one; when there is none, param1 carries an empty key.
                    if (player.playerControl.physicsControl.playerFasterOne == null)
                    {
                        playerItemData.param1 = string.Empty;
                    }
                    else
                    {
                        playerItemData.param1 =
                            player.playerControl.physicsControl.playerFasterOne.searchKey.ToString();
                    }

                    break;

                case ItemType.FinalMissile:
                    // FinalMissile targets the on-track player with the greatest localX, because
                    // the sort compares y to x and so orders descending. Example: localX values
                    // 12, 30 and 21 sort to 30, 21, 12, and the player at 30 is chosen. With
                    // nobody on track, the local player is the target.
                    var onTrackPlayers = match.players.FindAll(x => x.isOnTrack == true);
                    if (onTrackPlayers.Count > 0)
                    {
                        onTrackPlayers.Sort((x, y) => y.playerControl.physicsControl.localX.CompareTo(x.playerControl.physicsControl.localX));
                        playerItemData.param1 =
                            onTrackPlayers[0].searchKey.ToString();
                    }
                    else
                    {
                        playerItemData.param1 =
                            match.me.searchKey.ToString();
                    }
                    break;
            }

            var eventPackage = new EventPackage(player, EventPackageType.ITEM_FIRE);
            eventPackage.playerItemData = playerItemData;
            match.gamePlayHandler.RpcFullPlayerEvent(eventPackage);
            player.characterData.currentItem.isUsed = true;
            // Only the local player plays the throw animation and removes the item here; for other
            // players only isUsed is set.
            if (player.isMe)
            {
                player.playerControl.visableObjectControl.characterObject.PlayFireItemAnimation(playerItemData);

                player.characterData.RemoveItem(false);
            }
        }
    }

    /// <summary>
    /// Builds and broadcasts skill data only when canUseSkill is true, and calls ReleaseMp after
    /// the event has been sent.
    /// </summary>
    public void RpcPlayerUseSkill(Player player)
    {
        if (player.characterData.canUseSkill)
        {
            var playerSkillData = new PlayerSkillData(Match.GetCurrentMatch(), player);

            switch (playerSkillData.currentSkillPreset.characterId)
            {
                case CharacterId.DESMOND:
                    // A DESMOND skill records another player's searchKey and held item id as
                    // strings. If nobody qualifies, both params keep whatever PlayerSkillData set.
                    var theOtherPlayer = FindPlayerHaveItem(player);
                    if (theOtherPlayer != null)
                    {
                        playerSkillData.param1 = theOtherPlayer.searchKey.ToString();
                        playerSkillData.param2 = ((int) theOtherPlayer.characterData.currentItem.itemId).ToString();
                    }

                    break;
            }

            var eventPackage = new EventPackage(player, EventPackageType.CHARACTER_SKILL);
            eventPackage.playerSkillData = playerSkillData;
            Match.GetCurrentMatch().gamePlayHandler.RpcFullPlayerEvent(eventPackage);
            player.characterData.ReleaseMp();
        }
    }

    #endregion

    #region Private General Methods

    /// <summary>
    /// Returns the first player in orderedPlayers, other than ignorePlayer, who holds an item whose
    /// type is not Receipt, or null if there is none. Players are compared by searchKey, and list
    /// order decides who is picked when several qualify.
    /// </summary>
    private Player FindPlayerHaveItem(Player ignorePlayer)
    {
        foreach (var targetPlayer in Match.GetCurrentMatch().orderedPlayers)
        {
            if (targetPlayer.searchKey != ignorePlayer.searchKey && targetPlayer.characterData.haveItem && targetPlayer.characterData.currentItem.type != ItemType.Receipt)
            {
                return targetPlayer;
            }
        }

        return null;
    }

    #endregion
}
