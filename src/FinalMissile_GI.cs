/*
 * Homing missile item that reads its target from the item's param1, rises for launchTime, then
 * follows a stage path placed relative to the target for travelTime and explodes. Status moves
 * from NONE through LAUNCH and TRACKING to BOMBED. FixedUpdate advances a shared duration timer,
 * which Launch and Track reset. After the explosion, the spread collider is active for 0.5 s, each
 * player it touches is reported once, and the object is destroyed 5 s later. Reforge 1 widens the
 * blast; reforge 2 makes the flight three times faster.
 */
using UnityEngine;

public class FinalMissile_GI : GameplayItemBase
{
	public Data.Player targetPlayer;

	public enum Status
	{
		NONE,
		LAUNCH,
		TRACKING,
		BOMBED
	}

	/// <summary>
	/// NONE by default, so FixedUpdate does nothing before _OnFire.
	/// </summary>
	private Status currentStatus;

	public AudioSource engine_AS;
	public AudioSource signal_AS;


	private Vector3 [] missilePaths;
	public Transform projectionJoint_T;
	public Transform modelJoint_T;
	public Transform rotationJoint_T;
	public Transform tailJoint_T;

	private float duration;
	public AnimationCurve missileCurve;
	public AnimationCurve rotationCurve;
	public SphereCollider spreadCollider;

	/// <summary>
	/// Seconds for the climb and for the tracking phase; reforge 2 divides both by 3, to about 0.17
	/// s and 0.83 s.
	/// </summary>
	float launchTime = 0.5f;
	float travelTime = 2.5f;

	public Transform target_T { get { return targetPlayer.playerControl.physicsControl.transform; } }

	public override void _OnFire ()
	{
		int searchKey = 0;

		// param1 must parse as a player search key; an empty or non-numeric value, or an unknown
		// key, destroys the item.
		if (!string.IsNullOrEmpty (itemData.param1) && int.TryParse (itemData.param1, out searchKey)) 
		{
			targetPlayer = match.GetPlayerBySearchKey (searchKey);
		}

		if (targetPlayer == null)
		{
			DestroyObject(gameObject);
			return;
		}

		Vector3 position = itemData.GetFirePosition ();

		switch (owner.currentCharacter.characterId) 
		{
		case CharacterId.DESMOND:
			position = new Vector3(position.x + 0, position.y + 2, position.z);
			break;
		case CharacterId.LIZ:
			position = new Vector3(position.x + 0, position.y + 2, position.z);
			break;
		case CharacterId.KAPU:
			position = new Vector3(position.x + 0, position.y + 1.5f, position.z);
			break;
		case CharacterId.PAGO:
			position = new Vector3(position.x + 0, position.y + 2.5f, position.z);
			break;
		}

		transform.localPosition = position;	


		// Path points are offsets added to the target's position during tracking, so the path
		// moves with the target.
		missilePaths = iTweenPath.GetPath("FinalMissilePath");

		spreadCollider.enabled = false;

			if (itemData.isReforge && itemData.reforge == 2)
			{
				launchTime/=3f;
				travelTime/=3f;
			}
		Launch ();

		if (itemData.isReforge && itemData.reforge == 1)
		{
			GameEffects.LoadEffect (GameEffects.instance.finalMissile_Reforge1_Tail, tailJoint_T, true);
		}
		else
		{
			GameEffects.LoadEffect (GameEffects.instance.finalMissile_Tail, tailJoint_T, true);
		}
	}


	void FixedUpdate()
	{
		duration+=Time.deltaTime;

		switch (currentStatus) 
		{
		case Status.LAUNCH:
		{
            if (duration > launchTime)
            {
                Track();
            }
            else
            {

                float ratio = Mathf.Clamp (duration/launchTime, 0,1);

                // Climbs to 30 units above the item in proportion to elapsed time, facing straight
                // up.
                Vector3 p1 = transform.position + new Vector3 (0, 30 * ratio, 0);
                Vector3 p2 = p1 + new Vector3 (0, 1f, 0);
                
                projectionJoint_T.position = p1;
                projectionJoint_T.LookAt (p2);
            }
	    }
		break;

		case Status.TRACKING:
        {
            if (duration > travelTime)
            {
                Bomb();
            }
            else
            {
                // Curve-mapped progress along the path, clamped to 0..1. The look-at point is 0.1
                // further along, so the missile faces its direction of travel.
                float ratio = Mathf.Clamp(missileCurve.Evaluate(duration / travelTime),0,1);

                Vector3 p1 = iTween.PointOnPath(missilePaths, ratio);
                Vector3 p2 = iTween.PointOnPath(missilePaths, ratio + 0.1f);
                
                projectionJoint_T.position = target_T.position + p1;
                projectionJoint_T.LookAt(target_T.position + p2);
                
                // Spins the body at up to 2000 degrees per second, scaled by the curve.
                rotationJoint_T.Rotate(0, 0, rotationCurve.Evaluate(ratio) * 2000 * Time.deltaTime);
            }
        }
		break;
		
		default:
			return;
		}
	}

	void Launch()
	{
		currentStatus = Status.LAUNCH;

		duration = 0;

		owner.playerControl.PlayAudio (SfxIds.ITEM_FINALMISSILE_LAUNCH);
	}

	void Track()
	{
		currentStatus = Status.TRACKING;

		duration = 0;

		engine_AS.Play ();
	}

	void Bomb()
	{
		// Guard so only a tracking missile explodes, and only once.
		if (currentStatus != Status.TRACKING)
		{
			return;
		}

		currentStatus = Status.BOMBED;


		DestroyObject (modelJoint_T.gameObject);

		// The blast only hits during its first 0.5 s; the object lingers longer for the effect and
		// sound.
		DestroyObject (spreadCollider, 0.5f);
		
		DestroyObject (gameObject, 5);

		spreadCollider.enabled = true;

		if (itemData.isReforge && itemData.reforge == 1) 
		{
            // Blast radius is 5 with reforge 1, otherwise 2.
            spreadCollider.radius = 5;

			GameEffects.LoadEffect (GameEffects.instance.finalMissile_Reforge1_Explosion, projectionJoint_T, false);
		}
		else if (itemData.isReforge && itemData.reforge == 2) 
		{
            spreadCollider.radius = 2;

			GameEffects.LoadEffect (GameEffects.instance.finalMissile_Reforge2_Explosion, projectionJoint_T, false);
		}
		else
		{
            spreadCollider.radius = 2;

			GameEffects.LoadEffect (GameEffects.instance.finalMissile_Explosion, projectionJoint_T, false);
		}

		signal_AS.Stop ();
		engine_AS.Stop ();

		engine_AS.PlayOneShot (AudioManager.GetAudio(SfxIds.ITEM_ROCKET_BOMB));
	}

	public void OnHitPlayer (Data.Player hitPlayer)
	{
		// Before the explosion, trigger contacts with the flying missile are ignored.
		if (currentStatus != Status.BOMBED)
		{
			return;
		}

		if (!ignoredPlayers.Contains(hitPlayer))
		{						
			ignoredPlayers.Add(hitPlayer);
			Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(hitPlayer, itemData);			
		}
	}
}
