/*
 * Drives the visible side of a player: the loaded character model, its smoothing toward the
 * physics body, and the effects and sounds attached to it. Setup loads the model, builds the
 * held-item container and adds any outfit trail. Update follows the physics body, snapping for the
 * local player and easing for others. FixedUpdate polls the character data each step to spawn or
 * remove shield, gold shield, boots and footstep effects and to set the invincibility rim. The
 * PlayEffect methods play a sound and spawn an effect through LoadAndPlaySelfEffect, which parents
 * it under effectContainer at a height chosen per character.
 */
using Data;
using UnityEngine;

public class PlayerVisableObjectControl : iMono
{
    public AudioSource speaker;

    public PlayerControl playerControl;

    [HideInInspector]
    public Transform gameplayItemContainer_T;

    [HideInInspector]
    public CharacterObject characterObject;

    public Transform effectContainer;

    public PlayerFaiyControl faiyControl;

    /// <summary>
    /// Lerp speed for remote players: the per-frame factor is damping times deltaTime, clamped to
    /// 1.
    /// </summary>
    private float damping = 60f;
    private ShieldPS goldSheildPS;
    private ShieldPS shieldPS;
    private GameObject speedUpPS;
    public GameObject trailEffect;
    private FootStep footStepController;
    /// <summary>
    /// Starts at the step interval so the very first run fires a footstep at once.
    /// </summary>
    private float lastFootStepTime = 0.15f;

    public void Setup(PlayerControl playerControl)
    {
        this.characterObject = CharacterLoader.Load(playerControl, this.transform, AnimationType.IN_GAME);
        this.characterObject.transform.localEulerAngles = new Vector3(0, 90, 0f);

        HoldItemContainer.Create(playerControl, this.characterObject.characterLower.itemContainer);

        if (this.characterObject.lastOutlookSet.effect != null)
        {
            this.AddTrailEffect(this.characterObject.lastOutlookSet.effect);
        }
    }

    private GameEffects gameEffects
    {
        get
        {
            return GameEffects.instance;
        }
    }

    private void Update()
    {
        if (this.characterObject == null)
        {
            return;
        }

        if (this.playerControl.player == null)
        {
            return;
        }

        // The local player's model copies the physics position exactly each frame; only remote
        // players are eased.
        if (this.playerControl.player.isMe)
        {
            this.transform.position = playerControl.physicsControl.transform.position;
        }
        else
        {
            var t = Time.deltaTime;
            var position = this.transform.position;
            var pos = this.playerControl.physicsControl.transform.position;

            // Player damping by multiple players latency
            var lerp = Mathf.Clamp(this.damping * t, 0, 1); 

            position = new Vector3(
                Mathf.Lerp(position.x, pos.x, lerp),
                Mathf.Lerp(position.y, pos.y, lerp),
                Mathf.Lerp(position.z, pos.z, lerp)
            );

            this.transform.position = position;
        }
    }

    private void FixedUpdate()
    {
        if (this.characterObject == null)
        {
            return;
        }

        if (this.playerControl.player == null)
        {
            return;
        }

        this.CheckShield();
        this.CheckInvincible();
        this.CheckSpeedUp();
        this.CheckFootStep();
    }

    private void CheckShield()
    {
        // Each effect reference doubles as state: null means nothing is shown. The shield effect
        // is spawned once on activation, and on expiry the reference is cleared so a later
        // activation spawns a new one.
        if (this.shieldPS == null)
        {
            if (this.playerControl.player.characterData.itemShield.isActivated == true)
            {
                this.shieldPS = this.LoadAndPlaySelfEffect<ShieldPS>(this.gameEffects.shield_Active);

                // Entry 10 of itemDataDict with reforge 2 hands the shield effect a freshly built
                // PlayerItemData through OnFire before it is activated.
                if (this.playerControl.player.itemDataDict[10].isReforge && this.playerControl.player.itemDataDict[10].reforge == 2)
                {
                    var match = Data.Match.GetCurrentMatch();

                    var itemData = new Data.PlayerItemData(match, this.playerControl.player, 10);
                    this.shieldPS.OnFire(itemData);
                }

                this.shieldPS.Activate();
            }
        }
        else
        {
            if (this.playerControl.player.characterData.itemShield.isExpired == true)
            {
                this.shieldPS.Deactive(true);
                this.shieldPS = null;
            }
        }

        if (goldSheildPS == null)
        {
            // The gold shield follows the isGoldShield flag directly: it appears when the flag
            // turns true and is removed when it turns false.
            if ((bool)this.playerControl.player.characterData.isGoldShield == true)
            {
                goldSheildPS = this.LoadAndPlaySelfEffect<ShieldPS>(this.gameEffects.goldShield_Active);
                goldSheildPS.Activate();
            }
        }
        else
        {
            if ((bool)this.playerControl.player.characterData.isGoldShield == false)
            {
                goldSheildPS.Deactive(true);
                goldSheildPS = null;
            }
        }
    }

    public void ExplodeShield()
    {
        if (this.shieldPS != null)
        {
            this.shieldPS.Explode();
        }
    }

    private void CheckInvincible()
    {
        // The rim colour is written on every fixed step, so it returns to black as soon as
        // invincibility ends.
        if (playerControl.player.characterData.invincible.isActivated == true)
        {
            this.characterObject.SetRim(new Color(1.0f, 0.95f, 0f));
        }
        else
        {
            this.characterObject.SetRim(new Color(0f, 0f, 0f));
        }
    }

    private void CheckSpeedUp()
    {
        if (this.speedUpPS == null)
        {
            if (this.playerControl.player.characterData.itemBoots.isActivated == true)
            {
                // Entry 7 of itemDataDict with reforge 1 selects the reforged boots effect; any
                // other state uses the plain one.
                if (this.playerControl.player.itemDataDict[7].isReforge && this.playerControl.player.itemDataDict[7].reforge == 1)
                {
                    this.speedUpPS = this.LoadAndPlaySelfEffect(this.gameEffects.speedUpBoots_Reforge1_Active);
                }
                else
                {
                    this.speedUpPS = this.LoadAndPlaySelfEffect(this.gameEffects.speedUpBoots_Active);
                }
            }
        }
        else
        {
            if (this.playerControl.player.characterData.itemBoots.isExpired == true)
            {
                // Unity's overloaded equality makes a destroyed object compare equal to null,
                // which lets the null branch above spawn a fresh effect when boots activate again.
                DestroyObject(this.speedUpPS);
            }
        }
    }

    private void CheckFootStep()
    {
        if (footStepController == null)
        {
            // Loaded once at the root position and reused for every footstep.
            footStepController = this.LoadAndPlaySelfEffect<FootStep>(gameEffects.player_Run, true);
        }

        // Footsteps play only while running at 95% or more of full speed, one every 0.15 s of
        // fixed steps. Any other state resets the timer, so a resumed run waits one interval
        // before its first step.
        if(playerControl.currentActionManagerType == ActionManager.Type.RUNNING && playerControl.player.characterData.speedRatio >= 0.95f)
        {
            if(lastFootStepTime >= 0.15f)
            {
                lastFootStepTime = 0;
                footStepController.Fire();
            }

            lastFootStepTime += Time.deltaTime;
        }
        else
        {
            lastFootStepTime = 0f;
        }
    }

    public void AddTrailEffect(OutlookData.PartsData effect)
    {
        if (effect != null)
        {
            // The trail model is loaded without a character id and placed at the
            // character-specific height through SetEffect.
            trailEffect = ModelLoader.Load(effect.GetModelPrefabPath(CharacterId.NONE));
            SetEffect(trailEffect.transform);
        }
    }

    public void RemoveTrailEffect()
    {
        if (this.trailEffect != null)
        {
            Destroy(this.trailEffect);
        }
    }

    public void PlayEffect_SpeedUpBootsActive(Data.ItemData itemData)
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_BOOTS_SPEEDUP);

        if (itemData.isReforge && itemData.reforge == 1)
        {
            this.LoadAndPlaySelfEffect(this.gameEffects.speedUpBoots_Reforge1_Fire, true);
        }
        else
        {
            this.LoadAndPlaySelfEffect(this.gameEffects.speedUpBoots_Fire, true);
        }
    }

    public void PlayEffect_ShieldBlocked()
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_SHIELD_BLOCK);
        this.LoadAndPlaySelfEffect(this.gameEffects.shield_Blocked);
    }

    public void PlayEffect_HitByArrow()
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_MAGICARROW_HIT);
        this.LoadAndPlaySelfEffect(this.gameEffects.magicArrow_Hit);
    }

    public void PlayEffect_HitByAxe()
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_AXE_HIT);
        this.LoadAndPlaySelfEffect(this.gameEffects.axe_Hit);
    }

    public void PlayEffect_HitByBomb()
    {
        this.LoadAndPlaySelfEffect(this.gameEffects.hit_Burn);
    }

    public void PlayEffect_HitByFireSpitter()
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_FIRESPITTER_HIT);
        this.LoadAndPlaySelfEffect(this.gameEffects.hit_Burn);
    }

    public void PlayEffect_HitByFireSpitterReforge01()
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_FIRESPITTER_HIT);
        this.LoadAndPlaySelfEffect(this.gameEffects.finalMissile_Hit);
    }

    public void PlayEffect_HitByLighten(Data.ItemData itemData)
    {
        // Reforge 1 replaces the hit effect, reforge 2 adds a paralyze effect to the normal hit,
        // and any other value uses the plain hit.
        if (itemData.isReforge && itemData.reforge == 1)
        {
            this.LoadAndPlaySelfEffect(this.gameEffects.Lightning_Reforge1_Hit);
        }
        else if (itemData.isReforge && itemData.reforge == 2)
        {
            this.LoadAndPlaySelfEffect(this.gameEffects.Lightning_Hit);
            this.LoadAndPlaySelfEffect(this.gameEffects.Lightning_Paralyze);
        }
        else
        {
            this.LoadAndPlaySelfEffect(this.gameEffects.Lightning_Hit);
        }
    }

    public void PlayEffect_FireByLighten()
    {
        this.LoadAndPlaySelfEffect(this.gameEffects.Lightning_Fire, true);
    }

    public void PlayEffect_HitByManEatingFlower()
    {
        this.playerControl.PlayAudio(SfxIds.ITEM_FLOWER_HIT);
        this.LoadAndPlaySelfEffect(this.gameEffects.manEatingFlower_Hit, true);
    }

    public void PlayEffect_HitByRocket()
    {
        this.LoadAndPlaySelfEffect(this.gameEffects.hit_Burn);
    }

    public void PlayEffect_HitByFinalMissile()
    {
        this.LoadAndPlaySelfEffect(this.gameEffects.finalMissile_Hit);
    }
    
    public void PlayEffect_OctopusFire()
    {
        float offsetY = 0;
        // Sets the height of the octopus effect above the body for each character; any other
        // character uses 0.
        switch (this.playerControl.player.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                offsetY = 4;
                break;
            case CharacterId.LIZ:
                offsetY = 4;
                break;
            case CharacterId.KAPU:
                offsetY = 3.5f;
                break;
            case CharacterId.PAGO:
                offsetY = 4.5f;
                break;
        }
        var spawned_shield = LoadAndPlaySelfEffect<Effect_OctopusUp>(gameEffects.octopus_Up);
        spawned_shield.transform.localPosition = new Vector3(0, offsetY, 0);
        spawned_shield.Fire(playerControl.player);
    }

    public void PlayEffect_OctopusRecieve()
    {
        float offsetY = 0;
        switch (this.playerControl.player.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                offsetY = 4;
                break;
            case CharacterId.LIZ:
                offsetY = 4;
                break;
            case CharacterId.KAPU:
                offsetY = 3.5f;
                break;
            case CharacterId.PAGO:
                offsetY = 4.5f;
                break;
        }
        var spawned_shield = LoadAndPlaySelfEffect<Effect_OctopusDown>(gameEffects.octopus_Down);
        spawned_shield.transform.localPosition = new Vector3(0 , offsetY, 0 );
        spawned_shield.Fire(playerControl.player);
    }

    public void PlayEffect_Jump(bool isSecond = false)
    {
        // The jump sound plays only for the local player, while the effect is shown for every
        // player; the second jump has its own sound and effect.
        if(!isSecond)
        {
            if(playerControl.player.isMe)
            {
                playerControl.PlayAudio(SfxIds.FX_JUMP_01);
            }
            
            LoadAndPlaySelfEffect(gameEffects.player_Jump1, true);
        }
        else
        {
            if(playerControl.player.isMe)
            {
                playerControl.PlayAudio(SfxIds.FX_JUMP_02);
            }

            LoadAndPlaySelfEffect(gameEffects.player_Jump2, true);
        }
    }

    public void PlayEffect_Land()
    {
        // As with jumping, only the local player hears the landing sound, but every player shows
        // the landing effect at the root.
        if(playerControl.player.isMe)
        {
            playerControl.PlayAudio(SfxIds.FX_LAND_01);
        }

        LoadAndPlaySelfEffect(gameEffects.player_Landing, true);
    }

    public void PlayEffect_Dive()
    {
        LoadAndPlaySelfEffect(gameEffects.player_Dive, true);
    }

    public void PlayEffect_DiveSand()
    {
        LoadAndPlaySelfEffect(gameEffects.player_DiveSand, true);
    }

    public void PlayEffect_ItemRollCompleted()
    {
        LoadAndPlaySelfEffect(gameEffects.player_ItemGet);
    }

    /// <summary>
    /// Spawns the prefab under effectContainer and returns its component T. Non-root effects sit at
    /// a character-specific height, such as 1.2 for DESMOND, 0.8 for KAPU and 0 for unlisted
    /// characters. Root effects sit at the container origin.
    /// </summary>
    private T LoadAndPlaySelfEffect<T>(GameObject prefab, bool rootEffect = false) where T : Component
    {
        var effect = GameEffects.LoadEffect<T>(prefab, this.effectContainer, false);

        float offsetY = 0;
        switch (this.playerControl.player.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                offsetY = 1.2f;
                break;
            case CharacterId.LIZ:
                offsetY = 1.1f;
                break;
            case CharacterId.KAPU:
                offsetY = .8f;
                break;
            case CharacterId.PAGO:
                offsetY = 1.4f;
                break;
        }

        effect.transform.localPosition = rootEffect ? Vector3.zero : new Vector3(0f, offsetY, 0f);

        return effect;
    }

    /// <summary>
    /// Non-generic form that uses Transform as the component type and returns its GameObject.
    /// </summary>
    private GameObject LoadAndPlaySelfEffect(GameObject prefab, bool rootEffect = false)
    {
        return this.LoadAndPlaySelfEffect<Transform>(prefab, rootEffect).gameObject;
    }

    /// <summary>
    /// Reparents an already loaded effect under effectContainer and applies the same per-character
    /// heights as LoadAndPlaySelfEffect.
    /// </summary>
    private void SetEffect(Transform effect_T, bool rootEffect = false)
    {
        effect_T.parent = this.effectContainer;

        float offsetY = 0;
        switch (this.playerControl.player.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                offsetY = 1.2f;
                break;
            case CharacterId.LIZ:
                offsetY = 1.1f;
                break;
            case CharacterId.KAPU:
                offsetY = .8f;
                break;
            case CharacterId.PAGO:
                offsetY = 1.4f;
                break;
        }

        effect_T.localPosition = rootEffect ? Vector3.zero : new Vector3(0, offsetY, 0);
    }
}
