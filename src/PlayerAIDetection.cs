/*
 * Trigger on the AI's detection object that forwards slow, block and trap stage colliders to
 * PlayerAIControl.OnDetectedObstruct, which answers each with a jump; other collider types are
 * ignored.
 */
using UnityEngine;

public class PlayerAIDetection : iMono
{
	public PlayerAIControl aiControl;
	
	void OnTriggerEnter(Collider otherCollider)
	{
		StageColliderObject stageColliderObject = otherCollider.GetComponent<StageColliderObject>();
		if (stageColliderObject != null)
		{
			switch (stageColliderObject.colliderType)
			{
			case GameplayColliderType.SLOW:
			case GameplayColliderType.BLOCK:
			case GameplayColliderType.TRAP_HORIZONTAL:
			case GameplayColliderType.TRAP_REVERSE:
			case GameplayColliderType.TRAP_VERTICAL:
				aiControl.OnDetectedObstruct(stageColliderObject);
				break;
			}
		}
	}
}
