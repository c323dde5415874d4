/*
 * Holds one player's race state: speed derived from level stats, stat bonuses, elapsed
 * acceleration time and active effects, plus MP, coins, extra stats and a main and spare item
 * slot. Speed is recomputed on each read. baseSpeed grows linearly from the network time stored by
 * ResetAccelearation and is capped at maxSpeed. GetStateBouns then scales it by the active
 * effects. Pickups wait in the spare slot and move to the main slot lazily when currentItem is
 * read. GetPackage and SetPackage convert most of this state to and from one colon-separated
 * string, and both rely on the same field order.
 */
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterData {
	private Data.Player player;
	private Data.Character character;

	[HideInInspector]
	public bool isJump1 = false;

	[HideInInspector]
	public bool isJump2 = false;


	/// <summary>
	/// Additive stat deltas kept beside the level stats; the stat properties of CharacterData do
	/// not read them. They round-trip as '#'-separated text.
	/// </summary>
	public class ExtraStat {
		public ObscuredFloat startingSpeed = 0f;
		public ObscuredFloat maxSpeed = 0f;
		public ObscuredFloat acceleration = 0f;
		public ObscuredFloat power = 0f;
		public ObscuredFloat endurance = 0f;

		public ExtraStat() {}

		public void AddStartingSpeed(float startingSpeed) {
			this.startingSpeed = this.startingSpeed + startingSpeed;
		}

		public void AddMaxSpeed(float maxSpeed) {
			this.maxSpeed = this.maxSpeed + maxSpeed;
		}

		public void AddAcceleration(float acceleration) {
			this.acceleration = this.acceleration + acceleration;
		}

		public void AddPower(float power) {
			this.power = this.power + power;
		}

		public void AddEndurance(float endurance) {
			this.endurance = this.endurance + endurance;
		}

		/// <summary>
		/// Input without exactly five parts is ignored. A part that fails to parse becomes 0 rather
		/// than keeping its old value, so "1#x#3#4#5" sets maxSpeed to 0.
		/// </summary>
		public void SetPackage(string package) {
			string[] data = package.Split('#');
			if (data.Length == 5) {
				float[] res = new float[5];
				float.TryParse(data[0], out res[0]);
				float.TryParse(data[1], out res[1]);
				float.TryParse(data[2], out res[2]);
				float.TryParse(data[3], out res[3]);
				float.TryParse(data[4], out res[4]);
				startingSpeed = res[0];
				maxSpeed = res[1];
				acceleration = res[2];
				power = res[3];
				endurance = res[4];
			}
		}

		public string GetPackage() {
			return startingSpeed.ToString() + '#' +
				   maxSpeed.ToString() + '#' +
				   acceleration.ToString() + '#' +
				   power.ToString() + '#' +
				   endurance.ToString();
		}
	}
	public ExtraStat extraStat = new ExtraStat();

	private ObscuredFloat _currentMp = 0f;
	/// <summary>
	/// Starts at double.MaxValue, so the elapsed time is hugely negative. With a positive
	/// acceleration, speed stays at startingSpeed until ResetAccelearation or MaxAccelearation
	/// stores a real network time.
	/// </summary>
	private ObscuredDouble accelearateStartTime = 1.7976931348623157E+308;
	public ObscuredBool isGoldShield = false;

	public CrowdControl_Base lizShield = new CrowdControl_Base();
	public CrowdControl_Base kapuSpeedUp = new CrowdControl_Base();
	public CrowdControl_Base kapuSpeedDown = new CrowdControl_Base();
	public CrowdControl_Base pagoSpeedUp = new CrowdControl_Base();
	public CrowdControl_Base itemShield = new CrowdControl_Base();
	public CrowdControl_Base itemBoots = new CrowdControl_Base();
	public CrowdControl_Base obstructSlow = new CrowdControl_Base();
	public CrowdControl_Base obstructFast = new CrowdControl_Base();
	public CrowdControl_Base trapImmunity = new CrowdControl_Base();
	public CrowdControl_Base slowImmunity = new CrowdControl_Base();
	public CrowdControl_Base fireSpitter = new CrowdControl_Base();
	public CrowdControl_Base invincible = new CrowdControl_Base();
	public CrowdControl_Base jumpt2Restrict = new CrowdControl_Base();
	public CrowdControl_Base knockDown = new CrowdControl_Base();
	public CrowdControl_Base knockBack = new CrowdControl_Base();

	public ObscuredInt collectedCoins = 0;
	/// <summary>
	/// The character is captured once here; later stat reads use this reference, not
	/// player.currentCharacter at read time.
	/// </summary>
	public CharacterData (Data.Player player) {
		this.player = player;
		this.character = player.currentCharacter;
	}

	/// <summary>
	/// Each stat is the character's level value plus an additive StatBonusManager bonus for this
	/// player.
	/// </summary>
	public float startingSpeed {
		get {
			return character.levelSetting.startSpeed + StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_STARTSPEED, player);
		}
	}

	public float acceleration {
		get {
			return character.levelSetting.acceleration + StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_ACCELERATION, player);
		}
	}

	public float maxSpeed {
		get {
			return character.levelSetting.maxSpeed + StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_MAXSPEED, player);
		}
	}

	/// <summary>
	/// Jump force is the configured base times one plus the bonus; a bonus of 0.1 gives 110%.
	/// </summary>
	public float jumpUpForce1 {
		get {
			return (float)Game.Config.playerJump1Upforce * (1 + StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_JUMP_FORCE, player));
		}
	}

	public float jumpUpForce2 {
		get {
			return (float)Game.Config.playerJump2Upforce * (1 + StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_JUMP_FORCE, player));
		}
	}

	public float flatPower {
		get {
			return character.levelSetting.power;
		}
	}

	public float flatEndurance {
		get {
			return character.levelSetting.endurance;
		}
	}

	public float currentPower {
		get {
			return this.flatPower +  StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_POWER, player);
		}
	}

	public float currentEndurance {
		get {
			return this.flatEndurance +  StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_ENDURANCE, player);
		}
	}

	public float trapImmunityTime {
		get {
			return (float)Game.Config.trapImmunityTime + StatBonusManager.GetStateBouns(StatBonusManager.Type.CHARACTER_BONUS_TRAP_IMMUNITY, player);
		}
	}

	/// <summary>
	/// Reads clamp to [0, maxMp]. AddMp and SetPackage write _currentMp directly, so the stored
	/// value can exceed maxMp while reads still report maxMp.
	/// </summary>
	public float currentMp {
		get {
			return Mathf.Clamp(_currentMp, 0, character.maxMp);
		}
		private set {
			_currentMp = Mathf.Clamp(value, 0, character.maxMp);
		}
	}

	public float currentMpRatio {
		get {
			return currentMp / character.maxMp;
		}
	}

	/// <summary>
	/// Exact equality works because currentMp is clamped: any stored value at or above maxMp reads
	/// back as exactly maxMp.
	/// </summary>
	public bool isMpMax {
		get {
			return currentMp == character.maxMp;
		}
	}

	public bool isMpHalf {
		get {
			return currentMp / character.maxMp >= 0.5f;
		}
	}

	/// <summary>
	/// Example: startingSpeed 5, acceleration 2, 3 seconds since reset gives 5 + 6 = 11, capped to
	/// maxSpeed 10. With obstructSlow active and no slowImmunity, the multiplier 0.5 gives 5.
	/// </summary>
	public float currentSpeed {
		get {
			return (float)(baseSpeed * this.GetStateBouns());
		}
	}

	/// <summary>
	/// Max stops a negative elapsed time from pulling speed below startingSpeed; Min caps it at
	/// maxSpeed.
	/// </summary>
	private double baseSpeed {
		get {
			return System.Math.Min(this.startingSpeed + System.Math.Max(0.0, this.acceleration * (double)this.accelearateDuration), (double)this.maxSpeed);
		}
	}

	public float speedRatio {
		get {
			return this.currentSpeed / this.maxSpeed;
		}
	}

	private ObscuredDouble accelearateDuration {
		get {
			return PhotonNetwork.time - accelearateStartTime;
		}
	}

	public void ResetAccelearation()
	{
		accelearateStartTime = PhotonNetwork.time;
	}

	/// <summary>
	/// Backdates the start by 50 seconds, giving startingSpeed + 50 × acceleration, capped at
	/// maxSpeed.
	/// </summary>
	public void MaxAccelearation()
	{
		accelearateStartTime = PhotonNetwork.time - 50;
	}

	/// <summary>
	/// Expires only active item, obstruction, fire and skill-speed effects. Shields, immunities,
	/// invincibility, jump restriction and knock effects keep running.
	/// </summary>
	public void ResetCC()
	{
		if (itemShield.isActivated) {
			itemShield.Expire();
		}
		if (itemBoots.isActivated) {
			itemBoots.Expire();
		}
		if (fireSpitter.isActivated) {
			fireSpitter.Expire();
		}
		if (obstructFast.isActivated) {
			obstructFast.Expire();
		}
		if (obstructSlow.isActivated) {
			obstructSlow.Expire();
		}

		if (kapuSpeedUp.isActivated) {
			kapuSpeedUp.Expire();
		}
		
		if (kapuSpeedDown.isActivated) {
			kapuSpeedDown.Expire();
		}
		
		if (pagoSpeedUp.isActivated) {
			pagoSpeedUp.Expire();
		}
	}

	public bool haveItem {
		get {
			return currentItem != null;
		}
	}

	public bool canUseSkill {
		get {
			if (!this.isMpMax) {
				return false;
			}
			switch (player.playerControl.currentActionManagerType) {
			case ActionManager.Type.RUNNING:
			case ActionManager.Type.JUMP:
			case ActionManager.Type.JUMP2:
			case ActionManager.Type.FREEFALL:
				return true;
			default:
				return false;
			}
		}
	}

	/// <summary>
	/// currentItem is dereferenced before any null check, so an item must be present; the read may
	/// also promote the spare.
	/// </summary>
	public bool canFireItem {
		get {
			if (!currentItem.isItemReady) {
				return false;
			}


			if (player == null) {
				return false;
			}
			switch (this.player.playerControl.currentActionManagerType) {
			case ActionManager.Type.RUNNING:
			case ActionManager.Type.JUMP:
			case ActionManager.Type.JUMP2:
			case ActionManager.Type.FREEFALL:
				return true;
			default:
				return false;
			}
		}
	}
	
	private Data.UserItemData _spareItem;
	private Data.UserItemData _mainItem;
	/// <summary>
	/// When main is empty and a spare exists, this getter moves the spare into main and clears the
	/// spare, so reading it changes state.
	/// </summary>
	public Data.UserItemData currentItem {
		get {
			if (_mainItem != null) {
				return _mainItem;
			}
			else if(_spareItem != null) {
				_mainItem = _spareItem;
				_spareItem = null;
				return _mainItem;
			}
			return null;
		}
	}

	public Data.UserItemData spareItem {
		get {
			return _spareItem;
		}
	}

	public float slowAndFastDuration {
		get {
			return Mathf.Max(0.1f, (float)Game.Config.baseSlowAndFastDuration);
		}
	}

	public float knockDownDuration {
		get {
			return Mathf.Max(0.1f, knockDown.timeLeft);
		}
	}
	
	public float knockBackDuration {
		get {
			return Mathf.Max(0.1f, knockBack.timeLeft);
		}
	}
	
	public float diveDuration {
		get {
			float dur = (float)Game.Config.baseDiveDuration;
			if (player.currentFairyId == 21) {
				dur *= player.currentFairy.value1;
			}
			return Mathf.Max(0.1f, dur);
		}
	}

	public bool canPlayerHitByItem {
		get {
			if (isGoldShield) {
				return false;
			}
			if (lizShield.isActivated) {
				return false;
			}
			if (invincible.isActivated) {
				return false;
			}
			if (itemShield.isActivated) {
				return false;
			}
			return true;
		}
	}

	public void ReleaseMp() {
		_currentMp = 0f;
	}

	/// <summary>
	/// Gem and diamond MP is the configured amount times the MP_FROM_COINS bonus. Coins grow by the
	/// rounded base amount regardless of the bonus: mpFromGem 2 with bonus 1.5 adds 3 MP and 2
	/// coins. TALENT_24 adds MP only when learnt and counts no coins.
	/// </summary>
	public void AddMp(MpResourceType mpType) {
		switch (mpType) {
		case MpResourceType.GEM:
			_currentMp += (float)Game.Config.mpFromGem * StatBonusManager.GetStateBouns(StatBonusManager.Type.MP_FROM_COINS, player);
			this.collectedCoins += Mathf.RoundToInt((float)Game.Config.mpFromGem);
			break;
		case MpResourceType.DIAMOND:
			_currentMp += (float)Game.Config.mpFromDiamond * StatBonusManager.GetStateBouns(StatBonusManager.Type.MP_FROM_COINS, player);
			this.collectedCoins += Mathf.RoundToInt((float)Game.Config.mpFromDiamond);
			break;
		case MpResourceType.TALENT_24:
			if (player.userTalentManager.talentDataDict [24].isLearnt) {
				_currentMp += player.userTalentManager.talentDataDict [24].currentLevelSetting.value1;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Additive multiplier starting at 1. slowImmunity blocks both obstructSlow and kapuSpeedDown.
	/// Example: obstructSlow plus itemBoots gives 1 − 0.5 + 0.4 = 0.9.
	/// </summary>
	double GetStateBouns() {
		double bonus = 1;
		if (obstructSlow.isActivated && !slowImmunity.isActivated) {
			bonus -= 0.5;
		}
		if (obstructFast.isActivated) {
			bonus += 0.5;
		}
		if (itemBoots.isActivated) {
			bonus += 0.4f;
		}
		if (fireSpitter.isActivated) {
			bonus += 0.2f;
		}
		
		
		if (kapuSpeedDown.isActivated && !slowImmunity.isActivated) {
			bonus += RSProductionData.Get().skillPresetDict[CharacterId.KAPU].value1;
		}
		if (kapuSpeedUp.isActivated) {
			bonus += RSProductionData.Get().skillPresetDict[CharacterId.KAPU].value2;
		}

		if (pagoSpeedUp.isActivated) {
			bonus += RSProductionData.Get().skillPresetDict[CharacterId.PAGO].value2;
		}

		return bonus;
	}

	/// <summary>
	/// SetPackage reads this order by index: 0 acceleration start, 1 clamped MP, 2 extraStat, 3–4
	/// item ids ("0" when empty), 5–17 the thirteen effect packages. knockDown and knockBack are
	/// not included.
	/// </summary>
	public string GetPackage() {
        string[] data = {
			accelearateStartTime.ToString(),
			currentMp.ToString(),
            extraStat.GetPackage(),

			_mainItem == null ? "0" : _mainItem.itemId.ToString(),
			_spareItem == null ? "0" : _spareItem.itemId.ToString(),

            itemShield.GetPackage(),
			itemBoots.GetPackage(),
			obstructSlow.GetPackage(),
			obstructFast.GetPackage(),
			trapImmunity.GetPackage(),
			fireSpitter.GetPackage(),
			jumpt2Restrict.GetPackage(),
            slowImmunity.GetPackage(),
			invincible.GetPackage(),
			lizShield.GetPackage(),

			kapuSpeedUp.GetPackage(),
			kapuSpeedDown.GetPackage(),
			pagoSpeedUp.GetPackage()
		};
		return string.Join(":", data);
	}

	/// <summary>
	/// Input without exactly 18 fields is ignored. An unparsable start time or MP keeps its
	/// previous value.
	/// </summary>
	public void SetPackage(string package) {
		string[] data = package.Split(':');

		if (data.Length == 18) {
			double res1 = 0;
			float res2 = 0;
			if (double.TryParse(data[0], out res1)) {
				accelearateStartTime = res1;
			}
			if (float.TryParse(data[1], out res2)) {
				_currentMp = res2;
			}

			extraStat.SetPackage(data[2]);
			
			// Effects are replaced with new instances; anything holding the previous objects keeps
			// the old ones.
			itemShield = new CrowdControl_Base(data[5]);
			itemBoots = new CrowdControl_Base(data[6]);
			obstructSlow = new CrowdControl_Base(data[7]);
			obstructFast = new CrowdControl_Base(data[8]);
			trapImmunity = new CrowdControl_Base(data[9]);
			fireSpitter = new CrowdControl_Base(data[10]);
			jumpt2Restrict = new CrowdControl_Base(data[11]);
			slowImmunity = new CrowdControl_Base(data[12]);
			invincible = new CrowdControl_Base(data[13]);
			lizShield = new CrowdControl_Base(data[14]);
			kapuSpeedUp = new CrowdControl_Base(data[15]);
			kapuSpeedDown = new CrowdControl_Base(data[16]);
			pagoSpeedUp = new CrowdControl_Base(data[17]);

			// int.TryParse writes 0 on failure, so an unparsable id clears the slot like "0".
			int mainItemId = -1;
			int spareItemId = -1;
			int.TryParse(data[3], out mainItemId);
			int.TryParse(data[4], out spareItemId);

			// An existing item with the same id is kept with its state; only a changed id creates
			// a new one.
			if (mainItemId > 0) {
				if (_mainItem == null || (_mainItem != null && _mainItem.itemId != mainItemId)) {
					_mainItem = new Data.UserItemData(this.player, mainItemId);
				}
			} else {
				_mainItem = null;
			}

			if (spareItemId > 0) {
				if (_spareItem == null || (_spareItem != null && _spareItem.itemId != spareItemId)) {
					_spareItem = new Data.UserItemData(this.player, spareItemId);
				}
			} else {
				_spareItem = null;
			}
		}
	}

	/// <summary>
	/// Acts only on an occupied main slot; it reads _mainItem directly, so a waiting spare is not
	/// promoted first.
	/// </summary>
	public void ReplaceCurrentItem(Data.UserItemData userItem) {
		if (_mainItem != null) {
			_mainItem = userItem;
		}
	}

	/// <summary>
	/// Each pickup overwrites any existing spare. It also adds talent 7's power bonus to extraStat
	/// and talent 24's MP when learnt.
	/// </summary>
	public Data.UserItemData GetItem(int itemId) {
		_spareItem = new Data.UserItemData(this.player, itemId);
		if (player.userTalentManager.talentDataDict [7].isLearnt) {
						extraStat.AddPower (player.userTalentManager.talentDataDict [7].currentLevelSetting.value1);
				}
		AddMp (MpResourceType.TALENT_24);
		return _spareItem;
	}

	/// <summary>
	/// Clearing main lets the next currentItem read promote the spare; both drops the spare too.
	/// </summary>
	public void RemoveItem(bool both = false) {
		_mainItem = null;
		if (both) {
			_spareItem = null;
		}
	}
}
