/*
 * Drives one thrown axe. Fire sets its launch velocity, and FixedUpdate then holds the stored
 * horizontal speed while adding gravity until the axe lands. Trigger contacts with players are
 * passed to the owning BattleAxe_GI. Touching ground or a block while falling plants the model in
 * the stage and destroys the moving object.
 */
using UnityEngine;

public class BattleAxe_Detection : iMono 
{
	public bool isGrounded;
	public BattleAxe_GI gi;
	public SphereCollider collider;
	public AutoRotation ar;

	public GameObject model_GO;

	/// <summary>
	/// Horizontal speed from Fire, reapplied every physics step so x velocity stays constant.
	/// </summary>
	private float forceX;

	void OnTriggerEnter(Collider otherCollider)
	{
		PlayerPhysicsControl temp = otherCollider.GetComponent<PlayerPhysicsControl> ();

		if (temp != null)
		{
			gi.OnHitPlayer(temp.playerControl.player);
		}
	}

	void OnTriggerStay(Collider otherCollider)
	{
		// Landing only counts on the way down, so contacts while rising are ignored.
		if (GetComponent<Rigidbody>().velocity.y >=0) 
		{
			return;
		}
		StageColliderObject sco = otherCollider.GetComponent<StageColliderObject>();
		
		if (sco != null) 
		{
			if (sco.colliderType==GameplayColliderType.GROUND || sco.colliderType == GameplayColliderType.BLOCK) 
			{
				// Only counts once the axe's center lies inside the stage collider's bounds.
				if (otherCollider.bounds.Contains(transform.position)) 
				{
					OnCollisedGround();
				}
			}
		}
	}

	public void Fire(float forceX, float forceY)
	{
		GetComponent<Rigidbody>().velocity = new Vector3 (forceX, forceY, 0);

		this.forceX = forceX;
	}



	void FixedUpdate()
	{
		if (!isGrounded) 
		{
			// Gravity of 17 units/s² is applied by hand; at a 0.02 s fixed step this removes 0.34
			// from y velocity each step.
			GetComponent<Rigidbody>().velocity = new Vector3(forceX,GetComponent<Rigidbody>().velocity.y-17 *Time.deltaTime,GetComponent<Rigidbody>().velocity.z);
		}
	}
	
	public void OnCollisedGround()
	{
		isGrounded = true;

		ar.gameObject.transform.localEulerAngles = new Vector3 (0, 0, -150);

		localY += 0.8f;



		// Reparenting the model first keeps it in the scene when this object is destroyed below.
		model_GO.transform.parent = transform.parent;
		model_GO.layer = 0;
		GameObject temp = GameEffects.LoadEffect (GameEffects.instance.axe_Ground, model_GO.transform);
		temp.transform.localPosition = new Vector3 (0, 0.45f, -0.2f);
		temp.transform.eulerAngles = Vector3.zero;

		DestroyObject(gameObject);
	}
	
	
}
