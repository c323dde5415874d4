/*
 * Drives a race camera rig each frame by easing a chain of joint transforms toward targets taken
 * from the player's physics state. Setup must run first: it stores the player and stage, picks the
 * background sprite by theme and sets up the stage camera, and until a player is set LateUpdate
 * returns at once. While racing, the root follows the player's x, the X joint follows a rank-based
 * offset, the Y joint follows a ground-relative height and the Z joint follows a depth chosen by
 * the current section's zoom type. After the player finishes, the position targets switch to the
 * stage's track end point, and a speed-line particle effect and a fading dark overlay add to the
 * view.
 */
using UnityEngine;

public class GamePlayerCameraControl : MonoBehaviour 
{
	public PlayerControl playerControl;
	public StageCamera stageCamera;
	public tk2dSprite backgroundSprite;

	public Transform transformXJoint;
	public Transform transformYJoint;
	public Transform transformZJoint;
	public Transform rotationJoint;

	/// <summary>
	/// Vertical gap between the player and the ground under them, recorded while the player is
	/// within 4.5 units of that ground and reused while airborne or higher, so the camera keeps the
	/// same offset.
	/// </summary>
	private float lastGroundedOffsetY;

	private Stage stage;

	public float dampingX = 1.0f;
	public float dampingY = 1.0f;
	public float dampingZ = 1.0f;
	public float dampingR = 1.0f;

	/// <summary>
	/// The transform the root follows on x; without a player or its physics object it falls back to
	/// this object's own transform.
	/// </summary>
	private Transform targetTransform
	{
		get
		{
			if(playerControl == null)
				return transform;
			if(playerControl.physicsControl == null)
				return transform;

			return playerControl.physicsControl.transform;
		}
	}

	#region cameraEffects
	public Transform cameraEffectContainer_T;
	
	/// <summary>
	/// Pitch in degrees put on the rotation joint each racing frame; yOffset is added to the
	/// camera's target height.
	/// </summary>
	public float rotationOffset = 0;
	public float yOffset = 0;
	
	public ParticleSystem speedLine_PS;

	public tk2dSprite darkenSprite;

	#endregion cameraEffects

	/// <summary>
	/// Theme ids other than 1 and 2 leave the background sprite as it is.
	/// </summary>
	public void Setup(PlayerControl mainPlayerControl, Stage stage)
	{
		this.playerControl = mainPlayerControl;
		this.stage = stage;

		if(stage.themeId==1)
			backgroundSprite.SetSprite("Theme01Background");
		else if(stage.themeId==2)
			backgroundSprite.SetSprite("Theme02Background");

		stageCamera.Setup();
	}

	/// <summary>
	/// Maps rank to an x target for the X joint: rank 1 gives -2, rank 2 gives 0, rank 3 gives 3,
	/// and any other rank, including 0 or above 3, gives 5.
	/// </summary>
	public float xOffset
	{
		get
		{
			int rank = playerControl.physicsControl.rank;
			if(rank==1)
				return -2;
			else if(rank==2)
				return 0;
			else if(rank==3)
				return 3;
			else
				return 5;
		}
	}

	void LateUpdate ()
	{
		if(playerControl==null)
			return;
		{
			//set camera z

			if(playerControl.physicsControl.overGroundObject!=null && playerControl.physicsControl.overGroundObject.parentPattern!=null)
			{
				// Depth -23 holds for any zoom type but FAR (-26) and NEAR (-20); the Z joint
				// eases toward it with t = Time.deltaTime, so at 60 fps it closes about 1/60 of
				// the gap per frame.
				float phaseZ = -23;
				switch(playerControl.physicsControl.overGroundObject.parentPattern.parentSection.sectionPreset.zoomType)
				{
					case GamePlayZoomType.FAR:
						phaseZ = -26;
						break;
					case GamePlayZoomType.NEAR:
						phaseZ = -20;
						break;
					default:
						break;
				}
				// Once the player has finished, the finished branch below drives the Z joint
				// instead.
				if(!playerControl.physicsControl.isFinished)
					transformZJoint.localPosition = new Vector3(0,0, Mathf.Lerp(transformZJoint.localPosition.z, phaseZ, 1f * Time.deltaTime));
			}
		}
		float localY = playerControl.physicsControl.localY;

		float camLocalY = 0;

		// While diving, the target height is the player's height plus 3, ignoring the ground.
		if(playerControl.currentActionManagerType==ActionManager.Type.DIVE)
		{
			camLocalY = localY + 3f;
		}
		else
		if(playerControl.physicsControl.isOverGround)
		{
			// Ground height in the player's frame: the collider's slope height at the player's x
			// plus the vertical gap between the collider object and the player object.
			float relativeY = playerControl.physicsControl.overGroundObject.GetRelativeY(playerControl) 
				+ (playerControl.physicsControl.overGroundObject.transform.position.y - playerControl.transform.position.y);
			float differ = localY - relativeY;
			// Within 4.5 units above the ground the camera targets the ground and stores the gap;
			// higher up it reuses the stored gap. Example: localY 7 and relativeY 1 give differ 6,
			// so with a stored gap of 2 the target is 5.
			if(differ <= 4.5f)
			{
				camLocalY = relativeY;
				lastGroundedOffsetY = differ;
			}
			else
			{
				camLocalY = localY - lastGroundedOffsetY;
			}
		}
		else
		{
			camLocalY = localY - lastGroundedOffsetY;
		}

		camLocalY += yOffset;

		// The root and Y joint ease at maxSpeed * 0.65 per second of frame time, so faster
		// characters get a tighter follow; once that product times deltaTime reaches 1, Lerp
		// clamps and the joint snaps onto its target.
		if(!playerControl.physicsControl.isFinished)
		{
			//set main control postion
			transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, targetTransform.localPosition.x, playerControl.player.characterData.maxSpeed * 0.65f * Time.deltaTime), 0,0);
					
			//set joints position
			transformXJoint.localPosition = new Vector3(Mathf.Lerp(transformXJoint.localPosition.x, xOffset, 0.65f * Time.deltaTime),0,0);
			transformYJoint.localPosition = new Vector3(0, Mathf.Lerp(transformYJoint.localPosition.y, camLocalY, playerControl.player.characterData.maxSpeed * 0.65f * Time.deltaTime),0);
			// Rotation is only reapplied while racing; after the finish the last rotation stays.
			rotationJoint.localRotation = Quaternion.Euler(new Vector3(rotationOffset,0,0));
		}
		else
		{
			//set main control position
			transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, stage.trackEndPoint.x, 5f * Time.deltaTime), 0,0);
			
			//set joints position
			transformXJoint.localPosition = new Vector3(Mathf.Lerp(transformXJoint.localPosition.x, 2f, 0.65f * Time.deltaTime),0,0);
			// After the finish the rig settles on the track end point: the root x eases to it at
			// rate 5, the X joint to 2, the Y joint to 4 above the end point and the Z joint to
			// depth -15.
			transformYJoint.localPosition = new Vector3(0, Mathf.Lerp(transformYJoint.localPosition.y, stage.trackEndPoint.y+4f, playerControl.player.characterData.maxSpeed * 0.65f * Time.deltaTime),0);
			transformZJoint.localPosition = new Vector3(0,0, Mathf.Lerp(transformZJoint.localPosition.z, -15f, 1f * Time.deltaTime));
		}

		// Speed lines show only at a speedRatio of 1.1 or more and outside dive, knock back, knock
		// down, respawn and standby; otherwise live particles are cleared and emission stops.
		if(playerControl.player.characterData.speedRatio>=1.1f
		    && playerControl.currentActionManagerType!=ActionManager.Type.DIVE
			&& playerControl.currentActionManagerType!=ActionManager.Type.KNOCK_BACK 
			&& playerControl.currentActionManagerType!=ActionManager.Type.KNOCK_DOWN
			&& playerControl.currentActionManagerType!=ActionManager.Type.RESPAWN
			&& playerControl.currentActionManagerType!=ActionManager.Type.STANDBY)
		{
			speedLine_PS.emissionRate = 30f;
			speedLine_PS.startSpeed = 25f;
		}
		else
		{
			speedLine_PS.Clear();
			speedLine_PS.emissionRate = 0;
		}
	}

	/// <summary>
	/// Shows the black overlay and tweens its alpha from fromRate to toRate over duration along an
	/// ease-in-out cubic curve of the offset passed to the update callback; onComplete, when given,
	/// runs in the end callback.
	/// </summary>
	public void DarkenChange(float fromRate, float toRate,float duration, System.Action onComplete=null)
	{
		darkenSprite.GetComponent<Renderer>().enabled = true;

		darkenSprite.color = new Color(0,0,0,fromRate);

		Common.iTweenChange(gameObject, duration, (offset)=>{
			
			darkenSprite.color = new Color(0,0,0,Easing.EaseInOutCubic(fromRate, toRate, offset));
			
		}, ()=>{
			// Hides the overlay renderer at the end when the fade ends fully transparent.
			if(toRate<=0)
				darkenSprite.GetComponent<Renderer>().enabled = false;
			if(onComplete!=null)
				onComplete();
		});
	}
}
