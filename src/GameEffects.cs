/*
 * Holds prefab references for visual effects and exposes them through a singleton created on first
 * use by instantiating the "GameEffects" resource. Callers pick a prefab field from instance and
 * pass it to LoadEffect, which instantiates it under a parent with position, rotation and scale
 * reset.
 */
using UnityEngine;

public class GameEffects : MonoBehaviour {

	public GameObject characterTrail;
	public GameObject fairy_BasicTrail;
	public GameObject fairy_ItemGet;
	public GameObject ui_LuckyDraw_EggOpen;
	public GameObject ui_LuckyDraw_FairyOut;
	public GameObject ui_LuckyDraw_OnClick;
	public GameObject ui_LuckyDraw_Shinning;
	public GameObject player_Run;
	public GameObject player_Jump1;
	public GameObject player_Jump2;
	public GameObject player_Landing;
	public GameObject player_Dive;
	public GameObject player_DiveSand;
	public GameObject player_Floating;
	public GameObject player_Respawn;
	public GameObject player_JewelleryGet;
	public GameObject player_ItemGet;
	public GameObject itemBox_Collided;
	public GameObject hit_Physical;
	public GameObject hit_Burn;
	public GameObject goldShield_Active;
	public GameObject shield_Active;
	public GameObject shield_Blocked;
	public GameObject shield_Flash;
	public GameObject magicArrow_Hit;
	public GameObject axe_Hit;
	public GameObject axe_Ground;
	public GameObject bomb_Active;
	public GameObject bomb_Explosion_Air;
	public GameObject bomb_Explosion_Ground;
	public GameObject bomb_Reforge1_Active;
	public GameObject bomb_Reforge1_Explosion;
	public GameObject bomb_Reforge2_Explosion;
	public GameObject fireSpitter_Fire;
	public GameObject fireSpitter_Reforge1_Fire;
	public GameObject speedUpBoots_Fire;
	public GameObject speedUpBoots_Active;
	public GameObject speedUpBoots_Reforge1_Fire;
	public GameObject speedUpBoots_Reforge1_Active;
	public GameObject Lightning_Active;
	public GameObject Lightning_Fire;
	public GameObject Lightning_Hit;
	public GameObject Lightning_Reforge1_Active;
	public GameObject Lightning_Reforge1_Hit;
	public GameObject Lightning_Paralyze;
	public GameObject manEatingFlower_Grounded;
	public GameObject manEatingFlower_StandBy;
	public GameObject manEatingFlower_Growth;
	public GameObject manEatingFlower_Hit;
	public GameObject rocket_Tail;
	public GameObject rocket_Fire;
	public GameObject rocket_Explosion;
	public GameObject rocket_Reforge1_Tail;
	public GameObject rocket_Reforge1_Explosion;
	public GameObject finalMissile_Tail;
	public GameObject finalMissile_Fire;
	public GameObject finalMissile_Explosion;
	public GameObject finalMissile_Hit;
	public GameObject finalMissile_Reforge1_Tail;
	public GameObject finalMissile_Reforge1_Explosion;
	public GameObject finalMissile_Reforge2_Explosion;
	public GameObject octopus_Up;
	public GameObject octopus_Down;
	public GameObject octopus_Hit;
	public GameObject skill_Kapu_Active;
	public GameObject skill_Kapu_Trap;
	public GameObject skill_Liz_Active;
	public GameObject skill_Desmond_Active;
	public GameObject skill_Desmond_Hit;
	public GameObject skill_Pago_Active;
	
	/// <summary>
	/// Cached singleton; Unity's overloaded null check also treats a destroyed instance as null, so
	/// the next access creates a fresh copy.
	/// </summary>
	static GameEffects __instance = null;
	public static GameEffects instance
	{
		get {
			if (__instance == null)
			{
				// A copy is instantiated rather than the loaded asset being used, so the singleton
				// lives in the scene.
				__instance = ((GameObject)Instantiate(Resources.Load("GameEffects"))).GetComponent<GameEffects>();
			}
			return __instance;
		}
	}
	
	/// <summary>
	/// The prefab must carry a T component, or GetComponent returns null and the transform access
	/// throws. With isLocalEulerAngles true the rotation is zeroed relative to the parent; false
	/// zeroes world rotation, so the effect ignores the parent's rotation at spawn.
	/// </summary>
	public static T LoadEffect<T> (GameObject prefab, Transform parentContainer, bool isLocalEulerAngles = false) where T : Component
	{
		T t = ((GameObject)Instantiate(prefab)).GetComponent<T>();
		// Assigning parent keeps the world position, so the local position and scale must be reset
		// after parenting, not before.
		t.transform.parent = parentContainer;
		t.transform.localPosition = Vector3.zero;
		if (isLocalEulerAngles)
			t.transform.localEulerAngles = Vector3.zero;
		else
			t.transform.eulerAngles = Vector3.zero;
		t.transform.localScale = Vector3.one;
		return t;
	}
	
	/// <summary>
	/// Every GameObject has a Transform, so this overload accepts any prefab.
	/// </summary>
	public static GameObject LoadEffect (GameObject prefab, Transform parentContainer, bool isLocalEulerAngles = false)
	{
		return LoadEffect<Transform>(prefab, parentContainer, isLocalEulerAngles).gameObject;
	}
}
