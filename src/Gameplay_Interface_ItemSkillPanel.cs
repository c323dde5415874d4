/*
 * Runs the local player's item-and-skill panel. Create loads it from the pool, links it to the
 * parent Gameplay_Interface and the button callbacks, and then Setup sets sorting orders, particle
 * scales and the dimmed starting skill icon. Refresh is meant to run every frame. It redraws the
 * MP bar, shows or hides the main and spare item icons, switches the skill icon when MP fills or
 * drains, and every rollingInterval seconds calls rolling to cycle random icons while an item is
 * not ready. Item state lives on the player's characterData, and the panel clears or sets flags
 * there so each one-shot effect plays only once.
 */
using UnityEngine;

public class Gameplay_Interface_ItemSkillPanel : UIComponent
{
	[HideInInspector]
	public Gameplay_Interface gameplayInterface;

	public System.Action onSkillButtonClicked;
	public System.Action onItemButtonClicked;

	/// <summary>
	/// These pass-through properties read gameplayInterface, so none of them works until Create has
	/// assigned it.
	/// </summary>
	public PlaygroundControl playgroundControl
	{
		get {
			return gameplayInterface.playgroundControl;
		}
	}

	public Data.Match match
	{
		get {
			return gameplayInterface.match;
		}
	}

	public PlayerControl myPlayerControl
	{
		get {
			return gameplayInterface.myPlayerControl;
		}
	}

	public Data.Player me
	{
		get {
			return gameplayInterface.me;
		}
	}

	public AudioSource itemRolling_AS;
	public AudioClip itemRollDone_Clip;

	public ParticleSystem mainItemSmokePS;
	public ParticleSystem spareItemSmokePS;
	public ParticleSystem mainItemRollingCiclePS;
	public ParticleSystem mainItemRollingSparkPS;
	public ParticleSystem spareItemRollingCiclePS;
	public ParticleSystem spareItemRollingSparkPS;

	public tk2dSprite panelSprite;
	public tk2dSprite panelBaseSprite;
	public Renderer mpBar_R;


	public Button itemButton;
	public Button skillButton;

	public tk2dSprite mainItemSprite;
	public tk2dSprite spareItemSprite;
	public tk2dSprite skillItemSprite;

	public static Gameplay_Interface_ItemSkillPanel Create(Gameplay_Interface gameplayInterface, System.Action onItemButtonClicked, System.Action onSkillButtonClicked)
	{
		var itemSkillPanel = UIComponentPool.Load<Gameplay_Interface_ItemSkillPanel>(PrefabID.Gameplay_Interface_ItemSkillPanel_Prefab, gameplayInterface.mainJoint_T);

		itemSkillPanel.gameplayInterface = gameplayInterface;
		itemSkillPanel.onSkillButtonClicked = onSkillButtonClicked;
		itemSkillPanel.onItemButtonClicked = onItemButtonClicked;
		// Setup runs last because it reads me through gameplayInterface, which must already be
		// set.
		itemSkillPanel.Setup();

		return itemSkillPanel;
	}

	private void Setup()
	{
		localX = 0;
		localY = -gameplayInterface.canvasHeight;

		// The orders are base 48, MP bar 49 and panel 50, with the bar on the panel's sorting
		// layer, so the bar is drawn between the base and the panel frame.
		panelBaseSprite.SortingOrder = 48;
		panelSprite.SortingOrder = 50;
		mpBar_R.sortingLayerName = panelSprite.GetComponent<Renderer>().sortingLayerName;
		mpBar_R.sortingOrder = 49;

		// Item icons start fully transparent; Refresh and rolling make them opaque once there is
		// something to show.
		mainItemSprite.color = new Color(1, 1, 1, 0);
		spareItemSprite.color = new Color(1, 1, 1, 0);
		skillItemSprite.SetSprite(me.currentCharacter.skillPreset.iconSpriteName);
		SkillOff();

		// All six particle systems draw at order 100 on their icon's layer, and the spare slot's
		// particles are scaled to half of the main slot's.
		SetParticle(mainItemSmokePS, mainItemSprite.GetComponent<Renderer>().sortingLayerName, 100, mainItemSmokePS.gameObject.transform.lossyScale.x);
		SetParticle(mainItemRollingCiclePS, mainItemSprite.GetComponent<Renderer>().sortingLayerName, 100, mainItemRollingCiclePS.gameObject.transform.lossyScale.x);
		SetParticle(mainItemRollingSparkPS, mainItemSprite.GetComponent<Renderer>().sortingLayerName, 100, mainItemRollingSparkPS.gameObject.transform.lossyScale.x);
		SetParticle(spareItemSmokePS, spareItemSprite.GetComponent<Renderer>().sortingLayerName, 100, spareItemSmokePS.gameObject.transform.lossyScale.x * 0.5f);
		SetParticle(spareItemRollingCiclePS, spareItemSprite.GetComponent<Renderer>().sortingLayerName, 100, spareItemRollingCiclePS.gameObject.transform.lossyScale.x * 0.5f);
		SetParticle(spareItemRollingSparkPS, spareItemSprite.GetComponent<Renderer>().sortingLayerName, 100, spareItemRollingSparkPS.gameObject.transform.lossyScale.x * 0.5f);

		itemRolling_AS.mute = !PPs.baseData.playerSetting_IsAudioOn;
	}

	/// <summary>
	/// Multiplies the system's start size and speed in place, so calling it twice on the same
	/// system compounds the scale.
	/// </summary>
	private void SetParticle(ParticleSystem ps, string sortingLayerName, int sortingOrder, float scale = 1.0f)
	{
		ps.startSize *= scale;
		ps.startSpeed *= scale;
		ps.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		ps.GetComponent<Renderer>().sortingOrder = sortingOrder;
	}


	/// <summary>
	/// The value -1 means no real item icon is drawn for the slot; rolling also sets it to -1 so
	/// that Refresh draws the real item once it becomes ready.
	/// </summary>
	private int currentMainItemId = -1;
	private int currentSpareItemId = -1;
	public void Refresh()
	{
		// The cutoff is 1 minus the MP ratio, clamped to 0.02..0.98. For example, a ratio of 0.25
		// gives 0.75, and a full bar with ratio 1 gives 0.02.
		mpBar_R.material.SetFloat("_Cutoff", Mathf.Clamp(1 - myPlayerControl.player.characterData.currentMpRatio, 0.02f, 0.98f));

		if(me.characterData.haveItem == false)
		{
			if(currentMainItemId >= 0)
			{
				currentMainItemId = -1;
				mainItemSprite.color = new Color(1, 1, 1, 0);
			}
		}
		else
		{
			// Comparing against the shown id redraws the sprite only when a different ready item
			// appears, not on every frame.
			if(me.characterData.currentItem.isItemReady && me.characterData.currentItem.itemId != currentMainItemId)
			{
				currentMainItemId = me.characterData.currentItem.itemId;
				mainItemSprite.color = new Color(1, 1, 1, 1);
				mainItemSprite.SetSprite(me.characterData.currentItem.spriteName);
			}
		}

		if(currentSpareItemId >= 0)
		{
			// A shown spare icon is hidden when the spare disappears or changes id, and the else
			// branch then picks up a new ready spare on a later call.
			if((me.characterData.spareItem == null || me.characterData.spareItem.itemId != currentSpareItemId))
			{
				currentSpareItemId = -1;
				spareItemSprite.color = new Color(1, 1, 1, 0);
			}
		}
		else
		{
			if(me.characterData.spareItem != null && me.characterData.spareItem.isItemReady)
			{
				currentSpareItemId = me.characterData.spareItem.itemId;
				spareItemSprite.color = new Color(1, 1, 1, 1);
				spareItemSprite.SetSprite(me.characterData.spareItem.spriteName);
			}
		}
		
		// Only the transitions call SkillOn or SkillOff, so the icon colour changes exactly when
		// isMpMax flips.
		if(isSkillOn)
		{
			if(me.characterData.isMpMax == false)
			{
				SkillOff();
			}
		}
		else
		{
			if(me.characterData.isMpMax)
			{
				SkillOn();
			}
		}

		// With rollingInterval at 0.08 s, rolling runs about 12 times a second regardless of frame
		// rate. Any overshoot past the interval is dropped when the counter resets to 0.
		rollingCounter += Time.deltaTime;
		if(rollingCounter >= rollingInterval)
		{
			rolling();
			rollingCounter = 0;
		}


		// Setting isRollEffect here stops the roll-completed burst below from also firing for this
		// item.
		if(me.characterData.currentItem != null && me.characterData.currentItem.isDesmondSkill)
		{
			mainItemSmokePS.Emit(15);
			me.characterData.currentItem.isDesmondSkill = false;
			me.characterData.currentItem.isRollEffect = true;
		}

		if(me.characterData.spareItem != null && me.characterData.spareItem.isDesmondSkill)
		{
			spareItemSmokePS.Emit(15);
			me.characterData.spareItem.isDesmondSkill = false;
			me.characterData.spareItem.isRollEffect = true;
		}

		// Plays the roll-completed burst, sound and player effect once per item, because setting
		// isRollEffect keeps later calls from repeating it.
		if(me.characterData.currentItem != null && me.characterData.currentItem.isItemReady && me.characterData.currentItem.isRollEffect == false)
		{
			mainItemRollingCiclePS.Emit(1);
			mainItemRollingSparkPS.Emit(20);
			me.characterData.currentItem.isRollEffect = true;
			itemRolling_AS.PlayOneShot(itemRollDone_Clip);

			me.playerControl.visableObjectControl.PlayEffect_ItemRollCompleted();
		}

		if(me.characterData.spareItem != null && me.characterData.spareItem.isItemReady && me.characterData.spareItem.isRollEffect == false)
		{
			spareItemRollingCiclePS.Emit(1);
			spareItemRollingSparkPS.Emit(15);
			me.characterData.spareItem.isRollEffect = true;
			itemRolling_AS.PlayOneShot(itemRollDone_Clip);

			me.playerControl.visableObjectControl.PlayEffect_ItemRollCompleted();
		}
	}

	private float rollingCounter;
	private bool isSkillOn;
	public void SkillOn()
	{
		isSkillOn = true;
		skillItemSprite.color = new Color(1, 1, 1, 1);
	}

	public void SkillOff()
	{
		isSkillOn = false;
		skillItemSprite.color = new Color(0.3f, 0.3f, 0.3f, 1);
	}

	/// <summary>
	/// The rolling flags record whether a slot is currently cycling random icons. lastRolling keeps
	/// the last random id so that consecutive picks differ.
	/// </summary>
	private bool isRollingMainItem;
	private bool isRollingSpareItem;
	private int lastRolling;
	private float rollingInterval = 0.08f;
	public void rolling()
	{
		if(me.characterData.currentItem != null)
		{
			// Once the item is ready the slot stops rolling, and Refresh then draws the real
			// sprite because currentMainItemId was left at -1.
			if(me.characterData.currentItem.isItemReady)
			{
				if(isRollingMainItem)
				{
					isRollingMainItem = false;
				}
			}
			else
			{
				isRollingMainItem = true;
				currentMainItemId = -1;
				mainItemSprite.color = new Color(1, 1, 1, 1);
				Data.ItemData itemData = new Data.ItemData(RaceItem.pickRaceItem(myPlayerControl.physicsControl.rank, false), 1);
				mainItemSprite.SetSprite(GetRandomItem().spriteName);
			}
		}
		else
		{
			if(isRollingMainItem)
			{
				isRollingMainItem = false;
				// The value 0 lets Refresh's no-item branch hide the icon on its next call while
				// haveItem is false.
				currentMainItemId = 0;
			}
		}

		if(me.characterData.spareItem != null)
		{
			if(me.characterData.spareItem.isItemReady)
			{
				if(isRollingSpareItem)
				{
					isRollingSpareItem = false;
				}
			}
			else
			{
				isRollingSpareItem = true;
				currentSpareItemId = -1;
				spareItemSprite.color = new Color(1, 1, 1, 1);
				spareItemSprite.SetSprite(GetRandomItem().spriteName);
			}
		}
		else
		{
			if(isRollingSpareItem)
			{
				isRollingSpareItem = false;
				// The value 0 no longer matches a missing spare, so Refresh hides the spare icon
				// on its next call.
				currentSpareItemId = 0;
			}
		}

		// The looping sound plays while either slot rolls. Turning loop off, instead of stopping
		// the source, lets the current play of the clip finish.
		if(isRollingMainItem || isRollingSpareItem)
		{
			if(itemRolling_AS.isPlaying == false)
			{
				itemRolling_AS.Play();
				itemRolling_AS.loop = true;
			}
		}
		else
		{
			itemRolling_AS.loop = false;
		}
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so ids run from 1 to 10. An id
	/// equal to lastRolling is redrawn, so two consecutive icons always differ, and the first pick
	/// is always accepted because lastRolling starts at 0.
	/// </summary>
	private Data.ItemData GetRandomItem()
	{
		while(true)
		{
			int itemId = Random.Range(1, 11);
			if(itemId != lastRolling)
			{
				lastRolling = itemId;
				return new Data.ItemData(itemId, 1);
			}
		}
	}

	/// <summary>
	/// Both callbacks are invoked without a null check, so Create must be given non-null actions
	/// for any button that can be touched.
	/// </summary>
	public void OnTouchDown(Button button)
	{
		if(button == itemButton)
		{
			onItemButtonClicked();
		}
		else if(button == skillButton)
		{
			onSkillButtonClicked();
		}
	}
}
