/*
 * Drives a computer-controlled racer on a throttled fixed-step tick: it picks up item boxes by
 * position, fires held items after a random wait, and jumps when slow, free-falling, or when its
 * detection trigger meets an obstacle. The detection object is moved onto the racer's physics body
 * every step so its trigger travels with it, and obstacle hits arrive through OnDetectedObstruct.
 * Init runs once, on the first active tick, and fills the box list and item timer before any check
 * uses them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAIControl : iMono
{
	public PlayerAIDetection playerAIDetection;
	
	public PlayerControl playerControl;
	
	private static int counter = 0;
	
	public Data.Player player
	{
		get
		{
			return playerControl.player;
		}
	}
	
	public bool isInit = false;
	
	float refreshCounter = 0;
	
	/// <summary>
	/// With a 0.02 s fixed step, the checks below run about once every five steps rather than every
	/// step.
	/// </summary>
	private float refreshInterval = 0.1f;
	
	/// <summary>
	/// X positions of boxes still ahead, kept in the stage's box point order; CheckTheBox only ever
	/// reads and removes the first entry.
	/// </summary>
	public List<float> theBoxPositionXs = new List<float>();
	
	private float nextItemWaitTime;
	private float nextItemWaitTimeTotal;
	
	public bool isAIActive
	{
		get
		{
			return player.isAI;
		}
	}
	
	void FixedUpdate()
	{
		if (!Game.runtimeData.isAiEnable)
		{
			return;
		}
		if (playerControl.match.isDisconnected)
		{
			return;
		}
		if (!playerControl.match.me.isOnTrack)
		{
			return;
		}
		
		refreshCounter += Time.deltaTime;
		if (refreshCounter >= refreshInterval)
		{
			if (isAIActive)
			{
				if (!isInit)
				{
					Init();
				}
				else if (isInit)
				{
					CheckTheBox();
					// refreshCounter is about 0.1 here, so a 1 to 2 s item wait takes roughly 10
					// to 20 refresh ticks to run out.
					CheckItem(refreshCounter);
					CheckVelocity();
					CheckCurrentAction();
				}
			}
			refreshCounter = 0;
		}

		// update the detection postion
		if (isInit)
		{
			playerAIDetection.transform.position = playerControl.physicsControl.transform.position;
		}
	}
	
	void Init()
	{
		isInit = true;
		nextItemWaitTime = Random.Range(1f, 2f);
		foreach (Vector3 boxPoint in Game.GetActivity().playgroundControl.stage.theBoxPoints)
		{
			// add the follow x coordinate into theBoxPositionXs
			if (boxPoint.x > playerControl.physicsControl.localX)
			{
				theBoxPositionXs.Add(boxPoint.x);
			}
		}
	}
	
	void CheckTheBox()
	{
		if (!player.isOnTrack)
		{
			return;
		}
		// we have the box in next section
		if (theBoxPositionXs.Count > 0)
		{
			// when his position x exceed the first box that will be collected in theBoxPositionXs
			if (playerControl.physicsControl.localX > theBoxPositionXs[0])
			{
				playerControl.GetItem();
				// remove first point x
				theBoxPositionXs.RemoveAt(0);
			}
		}
	}
	
	void CheckItem(float deltaTime)
	{
		if (!player.isOnTrack)
		{
			return;
		}
		if (player.characterData.haveItem)
		{
			if (player.characterData.currentItem.isItemReady && !player.characterData.currentItem.isUsed)
			{
				nextItemWaitTimeTotal += deltaTime;
				if (nextItemWaitTimeTotal >= nextItemWaitTime)
				{
					if (player.characterData.canFireItem)
					{
						// reset
						nextItemWaitTime = Random.Range(1f, 2f);
						nextItemWaitTimeTotal = 0;
						
						playerControl.ItemFire();
					}
				}
			}
		}
	}
	
	void CheckVelocity()
	{
		if (player.playerControl.match.isRaceStarted && player.playerControl.match.raceStartTime.GetSecondFromNow() > 3f)
		{
			if (playerControl.physicsControl.GetComponent<Rigidbody>().velocity.x < 3f && playerControl.currentActionManagerType == ActionManager.Type.RUNNING)
			{
				Jump();
			}
		}
	}
	
	void CheckCurrentAction()
	{
		if (!player.isOnTrack)
		{
			return;
		}
		if (playerControl.currentActionManagerType == ActionManager.Type.FREEFALL)
		{
			Jump();
		}
	}
	
	public void OnDetectedObstruct(StageColliderObject stageColliderObject)
	{
		switch (stageColliderObject.colliderType)
		{
		case GameplayColliderType.TRAP_VERTICAL:
		case GameplayColliderType.TRAP_HORIZONTAL:
		case GameplayColliderType.TRAP_REVERSE:
		case GameplayColliderType.BLOCK:
		case GameplayColliderType.SLOW:
			Jump();
			break;
		}
	}
	
	public void Jump()
	{
		if (!player.isOnTrack)
		{
			return;
		}
		playerControl.ActionFire();
		// double jump
		Common.RunDelayAction(
			()=>
			{
				if (gameObject == null)
				{
					return;
				}
				playerControl.ActionFire();
			},
			0.6f
		);
	}
}
