/*
 * Shows an emotion bubble that pops in, stays about 1 s and pops out before destroying itself. The
 * bubble is either attached beside a player in a match or placed under a UI parent. Setup picks a
 * side and a random jitter, sets the bubble sprite and draw order, then starts WalkIn, followed by
 * a 1 s delay and a 0.5 s WalkOut. OnWalkIn and OnWalkOut animate scale, slide and alpha from the
 * offset the base class passes in.
 */
using UnityEngine;

public class EmotionControl_Base : UIComponent 
{
	public enum PositionType
	{
			LEFT,
			RIGHT,
	}

	public Data.Player owner;

	/// <summary>
	/// Shared by every bubble and raised on each Setup, so newer bubbles draw above older ones.
	/// </summary>
	public static int drawLayer = 50;

	/// <summary>
	/// Bubble at value + 1 and icon at value + 2, so the icon sits over its bubble. The first Setup
	/// sets drawLayer to 51, giving 255, 256 and 257.
	/// </summary>
	public int drawOrder
	{
		set{

			bubble_Sprite.SortingOrder = value + 1;
			icon_Sprite.SortingOrder = value + 2;
		}
	}

	public float alpha
	{
		set{
			bubble_Sprite.color = new Color(1f,1f,1f, value);
			icon_Sprite.color = new Color(1f,1f,1f, value);
		}
	}

	public Transform mainJoint_T;
	public tk2dSprite bubble_Sprite;
	public tk2dSprite icon_Sprite;

	private PositionType positionType;

	private Vector3 positionOffset = Vector3.zero;

	public void Setup(Data.Player owner)
	{
		if (owner == null) 
		{
			DestroyObject(gameObject);
			return;
		}

		Vector2 offsetLV = Random.insideUnitCircle*0.8f;

		owner.playerControl.PlayAudio(SfxIds.EMOTION_POP);

		// The local player's bubble goes on the left, as do those of players whose rank value is
		// lower than the local player's; the rest go on the right.
		if (owner.isMe)
		{
			positionType = PositionType.LEFT;
		}
		else if (Data.Match.GetCurrentMatch().me.playerControl.physicsControl.rank > owner.playerControl.physicsControl.rank )
		{
			positionType = PositionType.LEFT;
		}
		else
		{
			positionType = PositionType.RIGHT;
		}


		if (positionType == PositionType.LEFT) 
		{
			// About 1.2 units to the side and 3 up, jittered within a 0.8 radius.
			positionOffset = new Vector3(-1.2f + offsetLV.x,3f + offsetLV.y, 0);
			bubble_Sprite.SetSprite("EmotionBubble_Left");
		}
		else 
		{
			positionOffset = new Vector3(1.2f + offsetLV.x,3f + offsetLV.y, 0);
			bubble_Sprite.SetSprite("EmotionBubble_Right");
		}

		drawLayer++;
		drawOrder = drawLayer*5;
	
		WalkIn(()=>{
			
			Common.RunDelayAction(()=>
				{
					WalkOut(()=>
						{
							DestroyObject(gameObject);
						}, 0.5f);
				},1.0f);
			
		}, 0.3f);

		transform.parent = owner.playerControl.visableObjectControl.effectContainer;
		transform.localPosition = positionOffset;
	}

	public enum Usage
	{
		PRIVATE_ROOM,
		RESULT,
	}

	public void Setup(Transform parent, Usage usage)
	{
		AudioManager.sfx.Play(SfxIds.EMOTION_POP);

		PositionType[] tempLV = new PositionType[]{PositionType.LEFT, PositionType.RIGHT};
		int valueLV = Random.Range(0, tempLV.Length);
		positionType = tempLV[valueLV];

		// Result screens always use the left side.
		if (usage == Usage.RESULT)
		{
			positionType = PositionType.LEFT;
		}

		Vector2 offsetLV = Vector2.zero;

		if (usage == Usage.PRIVATE_ROOM)
		{
			// Private room jitter spans a radius of 20 with y stretched four times; the result
			// jitter spans 10 with x doubled and y quadrupled.
			offsetLV = Random.insideUnitCircle*20;
				offsetLV = new Vector2(offsetLV.x,offsetLV.y*4f);
		}
		else
		{
			offsetLV = Random.insideUnitCircle*10;
			offsetLV = new Vector2(offsetLV.x*2f,offsetLV.y*4f);
		}

		if (positionType == PositionType.LEFT) 
		{
			positionOffset = new Vector3(-100 + offsetLV.x,offsetLV.y, 0);
			bubble_Sprite.SetSprite("EmotionBubble_Left");
		}
		else 
		{
			positionOffset = new Vector3(100 + offsetLV.x,offsetLV.y, 0);
			bubble_Sprite.SetSprite("EmotionBubble_Right");
		}

		WalkIn(()=>{
			
			Common.RunDelayAction(()=>
				{
					WalkOut(()=>
						{
							DestroyObject(gameObject);
						}, 0.5f);
				},1.0f);
			
		}, 0.3f);

		drawLayer++;
		drawOrder = drawLayer*5;

		transform.parent = parent;
		transform.localPosition = positionOffset;

		if (usage == Usage.PRIVATE_ROOM)
		{
			transform.localScale = new Vector3(70,70,70);
		}
		else
		{
			transform.localScale = new Vector3(60,60,60);
		}



	}

	void Awake () 
	{
		// Starts at zero scale and alpha, so nothing shows before WalkIn runs.
		OnWalkIn(0);
	}

	public override void OnWalkIn (float offset)
	{
		// EaseOutBack overshoots 1 before settling, giving a pop.
		float mainJointScale = Easing.EaseOutBack (0, 1, offset);

		mainJoint_T.localScale = new Vector3 (mainJointScale,mainJointScale,mainJointScale);

		alpha = offset;

		float positionOffset = 0;

		// Left bubbles slide in from +1 on x, right ones from -1.
		if (positionType == PositionType.LEFT) 
		{
			positionOffset = Easing.EaseOutQuint (1.0f, 0f, offset);
		}
		else
		{
			positionOffset = Easing.EaseOutQuint (-1.0f, 0f, offset);
		}

		mainJoint_T.localPosition = new Vector3 (positionOffset, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);

		base.OnWalkIn (offset);
	}

	public override void OnWalkOut (float offset)
	{
		float mainJointScale = Easing.EaseOutQuint (1, 0, offset);


		alpha = 1-offset;


		base.OnWalkOut (offset);
	}
}
