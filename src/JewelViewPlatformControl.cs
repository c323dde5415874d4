/*
 * Slides and turns a 3D platform in and out of view with 0.2-second tweens on the main joint, and
 * spins a separate horizontal joint from drag input so the two motions don't overwrite each other.
 * Show and Leave each stop the running tween first.
 */
using UnityEngine;

public class JewelViewPlatformControl : UIComponent
{
	public Transform mainJoint_T;
	public Transform horizontalJoint_T;
	public Transform modelContainer_T;

	float contentWidth = 720f;

	float platformWidth { get { return canvasWidth - contentWidth; } }
	/// <summary>
	/// Simplifies to canvasWidth/2 - platformWidth/2: with canvasWidth 1280 the platform is 560
	/// wide and the offset is 640 - 280 = 360, so Show moves to x = -360.
	/// </summary>
	float platformXOffet { get { return canvasWidth / 2f - platformWidth + platformWidth / 2f; } }

	/// <summary>建立物件時做初始化用</summary>
	public void Setup()
	{
		mainJoint_T.localScale = new Vector3(200f, 200f, 200f);

		mainJoint_T.localPosition = new Vector3(-2000f, -220f, 0f);
		mainJoint_T.localEulerAngles = Vector3.zero;
	}

	public void Show()
	{
		Vector3 fromPosition = new Vector3(mainJoint_T.localPosition.x, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);
		Vector3 toPosition = new Vector3(-platformXOffet, -220f, 0f);
		Vector3 fromEulerAngles = new Vector3(mainJoint_T.localEulerAngles.x, mainJoint_T.localEulerAngles.y, mainJoint_T.localEulerAngles.z);
		Vector3 toEulerAngles = new Vector3(0f, -40f, 0f);
		// localEulerAngles reports 0 to 360, so a yaw of 320 becomes -40, letting the Lerp take
		// the short path instead of sweeping around.
		if (fromEulerAngles.y > 180)
		{
			fromEulerAngles = new Vector3(fromEulerAngles.x, -360 + fromEulerAngles.y, fromEulerAngles.z);
		}

		iTween.Stop(mainJoint_T.gameObject);
		Common.iTweenChange(mainJoint_T.gameObject, 0.2f, offset => {
			mainJoint_T.localPosition = Vector3.Lerp(fromPosition, toPosition, offset);
			mainJoint_T.localEulerAngles = Vector3.Lerp(fromEulerAngles, toEulerAngles, offset);
		}, () => {});
	}

	public void Leave()
	{
		Vector3 fromPosition = new Vector3(mainJoint_T.localPosition.x, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);
		Vector3 toPosition = new Vector3(-2000f, -220f, 0f);
		Vector3 fromEulerAngles = new Vector3(mainJoint_T.localEulerAngles.x, mainJoint_T.localEulerAngles.y, mainJoint_T.localEulerAngles.z);
		Vector3 toEulerAngles = new Vector3(0f, -70f, 0f);
		if (fromEulerAngles.y > 180)
		{
			fromEulerAngles = new Vector3(fromEulerAngles.x, -360 + fromEulerAngles.y, fromEulerAngles.z);
		}

		iTween.Stop(mainJoint_T.gameObject);
		Common.iTweenChange(mainJoint_T.gameObject, 0.2f, offset => {
			mainJoint_T.localPosition = Vector3.Lerp(fromPosition, toPosition, offset);
			mainJoint_T.localEulerAngles = Vector3.Lerp(fromEulerAngles, toEulerAngles, offset);
		}, () => {});
	}

	public void OnDrag(float x)
	{
		// x is a fraction of a full turn, negated: 0.25 gives a yaw of -90.
		horizontalJoint_T.localEulerAngles = new Vector3(0, x * -360f, 0);
	}
}
