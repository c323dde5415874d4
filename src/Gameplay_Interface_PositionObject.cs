/*
 * Animates one rank badge. Setup leaves it transparent at the curve's starting scale, WalkIn grows
 * and fades it in with an overshoot, and WalkOut shrinks, fades and spins it two full turns.
 */
using UnityEngine;

public class Gameplay_Interface_PositionObject : UIComponent
{
	public tk2dSprite mainSprite;

	public void Setup()
	{
		float scale = Easing.EaseOutBack(0, 1, 0);
		mainSprite.scale = new Vector3(scale, scale, scale);
		mainSprite.color = new Color(1, 1, 1, 0);
	}

	public override void OnWalkIn(float offset)
	{
		float scale = Easing.EaseOutBack(0, 1, offset);
		mainSprite.scale = new Vector3(scale, scale, scale);
		mainSprite.color = new Color(1, 1, 1, offset);

		base.OnWalkIn(offset);
	}

	public override void OnWalkOut(float offset)
	{
		float scale = Easing.EaseOutQuint(1, 0, offset);
		mainSprite.scale = new Vector3(scale, scale, scale);
		mainSprite.color = new Color(1, 1, 1, 1 - offset);
		mainSprite.transform.localEulerAngles = new Vector3(0, 0, Easing.Linear(0f, 720f, offset));

		base.OnWalkOut(offset);
	}
}
