/*
 * Tags a stage collider as ground or another gameplay type. Ground colliders give the slope height
 * under a player, and other types report each physics-controlled player staying in their trigger
 * to that player's control.
 */
using UnityEngine;

public class StageColliderObject : iMono 
{
	public RaycastHit storedRayHit;

	private BoxCollider _boxCollider;
	private BoxCollider boxCollider
	{
		get
		{
			if(_boxCollider == null)
				_boxCollider = GetComponent<BoxCollider>();
			return _boxCollider;
		}
	}

	public GameplayColliderType colliderType;
	[HideInInspector]
	public StagePattern parentPattern;

	/// <summary>
	/// Clamps the player's x distance from this origin to the collider width on x (size.x times
	/// cosine of the z angle) and multiplies it by the tangent of that angle. Example: 30 degrees,
	/// size.x 10, player 4 along gives about 2.31.
	/// </summary>
	public float GetRelativeY(PlayerControl playerControl)
	{
		if(colliderType==GameplayColliderType.GROUND)
		{
			float relativeX = playerControl.physicsControl.transform.position.x - transform.position.x;
			relativeX = Mathf.Clamp(relativeX, 0, boxCollider.size.x * Mathf.Cos(Mathf.PI*transform.eulerAngles.z/180f));
			return relativeX * Mathf.Tan(Mathf.PI*transform.eulerAngles.z/180f);
		}
		else
		{
			return 0;
		}
	}

	public void OnTriggerStay(Collider collider)
	{
		if(colliderType!=GameplayColliderType.GROUND)
		{
			PlayerPhysicsControl playerPhysicsControl = collider.GetComponent<PlayerPhysicsControl>();
			if(playerPhysicsControl!=null)
			{
				playerPhysicsControl.playerControl.StayInObstruct(this);
			}
		}
	}
}
