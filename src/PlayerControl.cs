/*
 * Per-racer controller that owns the current movement state object, applies networked gameplay
 * events, and turns stage collisions into effects. Local decisions such as item pickups and trap
 * hits are sent as RPCs through match.gamePlayHandler, and the matching event types are applied in
 * AddEventPackage, which grants items, sets knock-down or knock-back states and snaps positions.
 * SetActionManage swaps the ActionManager that ActionFire forwards input to. Nearly every entry
 * point does nothing once the match is disconnected, and Setup must assign match and player before
 * the rest is used.
 */
using UnityEngine;
using Data;

public class PlayerControl : iMono
{
	private Rigidbody rigidbody;
	private ConstantForce constantForce;
	public PlayerPhysicsControl physicsControl;
	public PlayerVisableObjectControl visableObjectControl;
	public PlayerFaiyControl fairyControl;
	public GameObject[] characterDataTemplates;
	public Player player;
	public Match match;
	public tk2dSprite myArrowSprite;
	
	public PlaygroundControl playgroundControl
	{
		get
		{
			return Game.GetActivity().playgroundControl;
		}
	}
	
	public GameplayItemController itemControl
	{
		get
		{
			return Game.GetActivity().playgroundControl.itemController;
		}
	}
	
	public ASH ash;
	public ActionManager.Type currentActionManagerType;
	public ActionManager.Type lastActionManagerType;
	/// <summary>
	/// State object that receives ActionFire; every SetActionManage call other than NONE calls
	/// OnEnd on it and replaces it.
	/// </summary>
	public ActionManager currentAction;
	
	void PlayAudio(AudioClip audioClip)
	{
		visableObjectControl.speaker.PlayOneShot(audioClip);
	}
	
	public void PlayAudio(SfxIds sfxIds)
	{
		PlayAudio(AudioManager.GetAudio(sfxIds));
	}
	
	public Effect_OctopusHit octopusOnHit;
	
	public void Setup(Match match, Player player)
	{
		this.player = player;
		this.match = match;
		
		if (player.isMe)
		{
			myArrowSprite.gameObject.SetActive(true);
			iTween.ValueTo(
				myArrowSprite.gameObject,
				iTween.Hash(
					"looptype", iTween.LoopType.pingPong,
					"from", 0f,
					"to", 1f,
					"time", 1f,
					"onupdate", (System.Action<System.Object>)(
					(newVal) =>
					{
						// Bobs the local player's arrow between local y 1.0 and 1.35 in a 1 s
						// ping-pong loop.
						myArrowSprite.transform.localPosition = new Vector3(0.15f, (float)newVal * 0.35f + 1f, 0);
					}
				)));
			ash.enabled = (bool)Game.runtimeData.advanceBattle;
		}
		else
		{
			ash.enabled = false;
			myArrowSprite.gameObject.SetActive(false);
		}

		physicsControl.Setup(this);
		visableObjectControl.Setup(this);
		fairyControl.Setup(this);

		visableObjectControl.speaker.mute = !PPs.baseData.playerSetting_IsAudioOn;

		// Runs after match is assigned, because SetActionManage reads match.isDisconnected; every
		// racer starts in STANDBY.
		SetActionManage(ActionManager.Type.STANDBY);
	}
	
	/// <summary>
	/// For the local player only: logs the BattleCheatingDetected analytics event and, if the race
	/// has started, sends a battle log request and disconnects from multiplayer.
	/// </summary>
	public void Kick()
	{
		if (player.isMe)
		{
			Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BattleCheatingDetected);
			if (match.isRaceStarted)
			{
				new API.Battle.Log().Request(false);
				MultiplayController.Disconnect();
			}
		}
	}
	
	public SyncPackage GetSyncPackage()
	{
		return new SyncPackage(this);
	}
	
	public void ApplySyncPackage(SyncPackage syncPackage)
	{
		if (match.isDisconnected)
		{
			return;
		}
		// Only the character data package is taken from a sync package.
		player.characterData.SetPackage(syncPackage.characterDataPackage);
	}
	
	public void ActionFire()
	{
		if (match.isDisconnected)
		{
			return;
		}
		if (currentAction != null)
		{
			// With no current action, the input is dropped.
			currentAction.OnActionFire();
		}
	}
	
	public void ItemFire()
	{
		if (match.isDisconnected)
		{
			return;
		}
		if (player.characterData.haveItem && player.characterData.canFireItem)
		{
			itemControl.RpcPlayerFireItem(player);
		}
	}
	
	public void UseSkill()
	{
		if (match.isDisconnected)
		{
			return;
		}
		if (player.characterData.canUseSkill)
		{
			itemControl.RpcPlayerUseSkill(player);
		}
	}
	
	/// <summary>
	/// Records the previous type, ends the old action, then builds the new one with the previous
	/// type passed in. NONE is ignored and leaves the current state untouched; a type with no case
	/// below leaves currentAction null, so ActionFire does nothing until the next change.
	/// </summary>
	public void SetActionManage(ActionManager.Type actionManageType, float duration = 0)
	{
		if (match.isDisconnected)
		{
			return;
		}
		if (actionManageType == ActionManager.Type.NONE)
		{
			return;
		}
		lastActionManagerType = currentActionManagerType;
		currentActionManagerType = actionManageType;
		
		if (currentAction != null)
		{
			currentAction.OnEnd();
		}
		
		currentAction = null;

		switch (currentActionManagerType)
		{
		case ActionManager.Type.STANDBY:
			currentAction = new StandBy_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.RUNNING:
			currentAction = new Run_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.JUMP:
			currentAction = new Jump_AM(this, lastActionManagerType);
			// Records on physicsControl the height the jump starts from.
			physicsControl.jumpStartY = physicsControl.localY;
			break;
		case ActionManager.Type.JUMP2:
			currentAction = new Jump2_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.FREEFALL:
			currentAction = new FreeFall_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.KNOCK_DOWN:
			// Knock states extend their timer by the given duration before the action object is
			// made.
			player.characterData.knockDown.ExtendTime(duration, true);
			currentAction = new KnockDown_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.KNOCK_BACK:
			player.characterData.knockBack.ExtendTime(duration, true);
			currentAction = new KnockBack_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.RESPAWN:
			currentAction = new Respawn_AM(this, lastActionManagerType);
			break;
		case ActionManager.Type.DIVE:
			currentAction = new Dive_AM(this, lastActionManagerType);
			break;
		}
	}
	
	public void StayInKapuSlow(KapuSlowTrap kapuSlowTrap)
	{
		if (match.isDisconnected)
		{
			return;
		}
		
		if (player.characterData.trapImmunity.isActivated)
        {
			return;
		}

		player.characterData.kapuSpeedDown.ExtendTime(player.characterData.slowAndFastDuration, true);
	}
	
	public void StayInObstruct(StageColliderObject stageColliderObject)
	{
		if (match.isDisconnected)
		{
			return;
		}
		// Slow and fast zones act on every racer locally. Trap hits are raised only by the client
		// that owns the racer: the local player itself, or an AI when this client is master
		// client. Other clients receive them as events.
		switch (stageColliderObject.colliderType)
		{
			case GameplayColliderType.SLOW:
		
				if (player.characterData.trapImmunity.isActivated)
		        {
					return;
				}

				player.characterData.obstructSlow.ExtendTime(player.characterData.slowAndFastDuration, true);
			break;
			
			case GameplayColliderType.FAST:
			player.characterData.obstructFast.ExtendTime(player.characterData.slowAndFastDuration, true);
			break;
			
			case GameplayColliderType.TRAP_HORIZONTAL:
			if (player.isMe || (player.isAI && match.me.isMasterClient))
			{
				
				if (player.characterData.trapImmunity.isActivated)
                {
					return;
				}

				// if the player is going up, it should not be affect by trap
				if (player.playerControl.physicsControl.GetComponent<Rigidbody>().velocity.y > 0)
				{
					return;
				}
				match.gamePlayHandler.RpcSimplePlayerEvent(player, EventPackageType.ONHIT_HOR_TRAP);
			}
			break;
			
			case GameplayColliderType.TRAP_REVERSE:
			if (player.isMe || (player.isAI && match.me.isMasterClient))
			{
				
				if (player.characterData.trapImmunity.isActivated)
                {
					return;
				}

				// Mirror of the horizontal trap: a falling racer is unaffected here, and a hit
				// raises the same ONHIT_HOR_TRAP event, which becomes a knock-down.
				if (player.playerControl.physicsControl.GetComponent<Rigidbody>().velocity.y < 0)
				{
					return;
				}
				match.gamePlayHandler.RpcSimplePlayerEvent(player, EventPackageType.ONHIT_HOR_TRAP);
			}
			break;
			
			case GameplayColliderType.TRAP_VERTICAL:
			if (player.isMe || (player.isAI && match.me.isMasterClient))
			{
				
				if (player.characterData.trapImmunity.isActivated)
                {
					return;
				}

				// Vertical traps apply whatever the velocity and lead to a knock-back.
				match.gamePlayHandler.RpcSimplePlayerEvent(player, EventPackageType.ONHIT_VER_TRAP);
			}
			break;
			
			case GameplayColliderType.DEAD:
			// Checking for DIVE first keeps repeated calls from restarting the dive or posting
			// another minimap event.
			if (player.playerControl.currentActionManagerType != ActionManager.Type.DIVE)
			{
				player.playerControl.SetActionManage(ActionManager.Type.DIVE);
				if (playgroundControl.match.gameplayInterface != null)
				{
					// post the event to the minimap
					playgroundControl.match.gameplayInterface.AddMiniMapEvent(player, MiniMapEvent.DEAD);
				}
			}
			break;
			
			case GameplayColliderType.THE_BOX:
			// Boxes and gems are collected only by the local player; AI racers get boxes through
			// the position checks in PlayerAIControl.
			if (!player.isMe)
			{
				return;
			}
			StageColliderObject_TheBox theBox = stageColliderObject.GetComponent<StageColliderObject_TheBox>();
			theBox.Collided();
			player.playerControl.PlayAudio(SfxIds.FX_ITEMBOX_GET);
			GetItem();
			break;
			
			case GameplayColliderType.GEM_01:
			if (!player.isMe)
			{
				return;
			}
			StageColliderObject_Gem gem01 = stageColliderObject.GetComponent<StageColliderObject_Gem>();
			gem01.Collided();
			player.playerControl.PlayAudio(SfxIds.FX_GEM_GET);
			player.characterData.AddMp(MpResourceType.GEM);
			break;

			case GameplayColliderType.GEM_02:
			if (!player.isMe)
			{
				return;
			}
			StageColliderObject_Gem gem02 = stageColliderObject.GetComponent<StageColliderObject_Gem>();
			gem02.Collided();
			player.playerControl.PlayAudio(SfxIds.FX_GEM_GET);
			player.characterData.AddMp(MpResourceType.DIAMOND);
			break;
		}
	}
	
	/// <summary>
	/// Rolls an item id from the racer's rank and broadcasts an ITEM_GET event; the item itself is
	/// only granted when that event is applied in AddEventPackage.
	/// </summary>
	public void GetItem()
	{
		if (match.isDisconnected)
		{
			return;
		}
		if (player.isMe || player.isAI)
		{
			int itemId = RaceItem.pickRaceItem(physicsControl.rank, false);
			UserItemData userItemData = new UserItemData(player, itemId);
			EventPackage eventPackage = new EventPackage(player, EventPackageType.ITEM_GET);
			eventPackage.userItemData = userItemData;
			match.gamePlayHandler.RpcFullPlayerEvent(eventPackage);
		}
	}

	/// <summary>
	/// Same as GetItem() but uses the given item id instead of a rank-based roll.
	/// </summary>
	public void GetItem(int ItemId)
	{
		if (match.isDisconnected)
		{
			return;
		}
		if (player.isMe || player.isAI)
		{
			int itemId = ItemId;
			UserItemData userItemData = new UserItemData(player, itemId);
			EventPackage eventPackage = new EventPackage(player, EventPackageType.ITEM_GET);
			eventPackage.userItemData = userItemData;
			match.gamePlayHandler.RpcFullPlayerEvent(eventPackage);
		}
	}
	
	public void AddEventPackage(EventPackage eventPackage)
	{
		if (match.isDisconnected)
		{
			return;
		}
		// Invalid packages are dropped without effect.
		if (eventPackage.isValid)
		{
			switch (eventPackage.eventType)
			{
			case EventPackageType.START_RUN:
				playgroundControl.RaceStart();
				break;
			case EventPackageType.ITEM_GET:
				player.characterData.GetItem(eventPackage.userItemData.itemId);
				break;
			case EventPackageType.ITEM_FIRE:
				itemControl.PlayerFireItem(eventPackage.playerItemData);
				
				// For remote racers that still hold an item, the fire animation plays and the item
				// is removed here; the local player's item is not touched on this path.
				if (player.characterData.haveItem && !player.isMe)
				{
					visableObjectControl.characterObject.PlayFireItemAnimation(eventPackage.playerItemData);
					player.characterData.RemoveItem(false);
				}
				break;
			case EventPackageType.ONHIT_ITEM:
				// double check the position for safety
				physicsControl.transform.localPosition = eventPackage.position;
				player.OnAfterHitByItem(eventPackage.playerItemData);
				break;
			case EventPackageType.JUMP:
				// Jump events snap the racer to the position carried in the event before changing
				// state.
				physicsControl.transform.localPosition = eventPackage.position;
				SetActionManage(ActionManager.Type.JUMP);
				break;
			case EventPackageType.JUMP2:
				physicsControl.transform.localPosition = eventPackage.position;
				SetActionManage(ActionManager.Type.JUMP2);
				break;
			case EventPackageType.ONHIT_HOR_TRAP:
				// When talent entry 12 is learnt, its current level's value1 is added as endurance
				// before the knock-down.
				if (player.userTalentManager.talentDataDict[12].isLearnt)
				{
					player.characterData.extraStat.AddEndurance(player.userTalentManager.talentDataDict[12].currentLevelSetting.value1);
				}
				SetActionManage(ActionManager.Type.KNOCK_DOWN, (float)Game.Config.baseKnockDownDuration);
				if (playgroundControl.match.gameplayInterface != null)
				{
					// post the event to the minimap
					playgroundControl.match.gameplayInterface.AddMiniMapEvent(player, MiniMapEvent.TRAP);
				}
				break;
			case EventPackageType.ONHIT_VER_TRAP:
				if (player.userTalentManager.talentDataDict[12].isLearnt)
				{
					player.characterData.extraStat.AddEndurance(player.userTalentManager.talentDataDict[12].currentLevelSetting.value1);
				}
				SetActionManage(ActionManager.Type.KNOCK_BACK, (float)Game.Config.baseKnockBackDuration);
				if (playgroundControl.match.gameplayInterface != null)
				{
					// post the event to the minimap
					playgroundControl.match.gameplayInterface.AddMiniMapEvent(player, MiniMapEvent.TRAP);
				}
				break;
			case EventPackageType.RESPAWN:
				// ExtendTimeTo is given the event's packageTime plus 3, an end time, rather than a
				// duration.
				player.characterData.trapImmunity.ExtendTimeTo(eventPackage.packageTime + 3);
				SetActionManage(ActionManager.Type.RESPAWN);
				break;
			case EventPackageType.EMOTION:
				// Unknown emotion ids are ignored.
				if (RSProductionData.Get().emotionPresetDict.ContainsKey(eventPackage.emotionId))
				{
					Instantiate(RSProductionData.Get().emotionPresetDict[eventPackage.emotionId].gameplayPrefab).GetComponent<EmotionControl_Base>().Setup(player);
				}
				break;
			case EventPackageType.CHARACTER_SKILL:
				itemControl.PlayerUseSkill(eventPackage.playerSkillData);
				break;
			case EventPackageType.ONHIT_SKILL:
				physicsControl.transform.localPosition = eventPackage.position;
				player.OnAfterHitBySkill(eventPackage.playerSkillData);
				break;
			}
		}
	}

	public void AffectedByOctopus(PlayerItemData playerItemData)
	{
		// ignore if this is not me
		if (!player.isMe)
			return;
		if (playerItemData.type != ItemType.Octopus)
			return;
		// Only the local player gets the camera effect; any existing octopus effect is expired
		// before a new one replaces it.
		if (octopusOnHit != null)
		{
			octopusOnHit.Expire();
		}
		
		octopusOnHit = GameEffects.LoadEffect<Effect_OctopusHit>(GameEffects.instance.octopus_Hit, Game.GetActivity().playgroundControl.gamePlayerCameraControl.cameraEffectContainer_T, false);

		// Reforge 1 also restricts the second jump for the stun duration; reforge 2 resets
		// acceleration instead.
		if (playerItemData.reforge == 1)
		{
			player.characterData.jumpt2Restrict.ExtendTime(playerItemData.GetStunDuration(player), true);	
		}
		else if (playerItemData.reforge == 2)
		{
			player.characterData.ResetAccelearation();	
		}
		octopusOnHit.Fire(player, playerItemData.GetStunDuration(player));
	}
}
