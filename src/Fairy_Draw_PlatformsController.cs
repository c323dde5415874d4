/*
 * Drives the two egg platforms of the draw screen. Setup builds one Preset per egg type, each
 * holding a container, an instantiated platform and three poses: off-screen, idle and selected.
 * WalkIn, WalkOut and SelectedEggs only choose which pose each Preset tweens to. Every tween
 * starts from the container's current pose, so a new call can interrupt one in progress. A tap on
 * a platform becomes onFairySelect(0) for the coin egg or onFairySelect(1) for the diamond egg.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Fairy_Draw_PlatformsController : UIComponent
{

	public GameObject fairyPlatfromCoin_Prefab;
	public GameObject fairyPlatfromDiamond_Prefab;
	public Transform character01Container_T;
	public Transform character02Container_T;

	System.Action<int> onFairySelect;

	/// <summary>
	/// Key 0 is the coin platform on the left and key 1 the diamond platform on the right. The
	/// other methods index these two keys directly, so they rely on Setup having run.
	/// </summary>
	public Dictionary<int, Preset> presetDict = new Dictionary<int, Preset>();

	public void Setup (System.Action<int> onFairySelect)
	{
		presetDict = new Dictionary<int, Preset>();
		// Left preset: off-screen one canvas width to the left, idle a fifth of the width left of
		// centre, selected at centre. Its Y turn shrinks from -25° to -10° to 0° on the way in.
		presetDict.Add (0, new Preset () {
			typeId = 0,
			container_T = character01Container_T,
			containerPosition_Out = new Vector3(-canvasWidth * 1f, -200f, 0f),
			containerPosition_In = new Vector3(-canvasWidth / 5f, -200f, 0f),
			containerPosition_Selected = new Vector3(0f, -200f, 0f),
			containerEulerAngles_Out = new Vector3(-10f, -25f, 0f),
			containerEulerAngles_In = new Vector3(-10f, -10f, 0f),
			containerEulerAngles_Selected = new Vector3(-10f, 0f, 0f),
		});
		presetDict.Add(1, new Preset () {
			typeId = 1,
			container_T = character02Container_T,
			containerPosition_Out = new Vector3(canvasWidth * 1f, -200f, 0f),
			containerPosition_In = new Vector3(canvasWidth / 5f, -200f, 0f),
			containerPosition_Selected = new Vector3(0f, -200f, 0f),
			containerEulerAngles_Out = new Vector3(-10f, 25f, 0f),
			containerEulerAngles_In = new Vector3(-10f, 10f, 0f),
			containerEulerAngles_Selected = new Vector3(-10f, 0f, 0f),
		});
		presetDict[0].Setup (fairyPlatfromCoin_Prefab);
		presetDict[1].Setup (fairyPlatfromDiamond_Prefab);
	
		this.onFairySelect = onFairySelect;
	}

	public override void WalkIn (Action onComplete, float time = 0.5f)
	{
		presetDict[0].WalkIn(()=>{});
		presetDict[1].WalkIn(()=>{});
	}
	public override void WalkOut (Action onComplete, float time = 0.5f)
	{
		presetDict[0].WalkOut(()=>{});
		presetDict[1].WalkOut(()=>{});
	}
	public void SelectedEggs (int typeId)
	{
		// Values 0 and 1 bring that platform to centre and send the other away; 3 brings both back
		// to idle; -1 sends both away; any other value leaves both as they are.
		switch(typeId) {
		case 0:
			presetDict[0].Selected(()=>{});
			presetDict[1].WalkOut(()=>{});
			break;
		case 1:
			presetDict[1].Selected(()=>{});
			presetDict[0].WalkOut(()=>{});
			break;
		case 3:
			presetDict[0].WalkIn(()=>{});
			presetDict[1].WalkIn(()=>{});
			break;
		case -1:
			presetDict[0].WalkOut(()=>{});
			presetDict[1].WalkOut(()=>{});
			break;
		}
	}

	public override void OnButtonTap (Button button)
	{
		if (button == presetDict[0].fairyPlatform) {
			onFairySelect (0);
		} else if (button == presetDict[1].fairyPlatform) {
			onFairySelect (1);
		}
		base.OnButtonTap (button);
	}




	/// <summary>
	/// Holds one platform's container and its three target poses; all three tween methods run on
	/// the platform's own GameObject.
	/// </summary>
	public class Preset
	{
		public int typeId;
		public Transform container_T;
		public Fairy_Platform fairyPlatform;

		public Vector3 containerPosition_Out;
		public Vector3 containerPosition_In;
		public Vector3 containerPosition_Selected;
		public Vector3 containerEulerAngles_Out;
		public Vector3 containerEulerAngles_In;
		public Vector3 containerEulerAngles_Selected;

		public void Setup (GameObject fairyPlatformPrefab)
		{
			fairyPlatform = Common.InstantiateAt<Fairy_Platform> (fairyPlatformPrefab, container_T);
			fairyPlatform.Setup ();
			fairyPlatform.transform.localScale = new Vector3 (50f, 50f, 50f);

			// The container starts at the off-screen pose, so the first WalkIn slides it in from
			// the side.
			container_T.transform.localPosition = containerPosition_Out;
			container_T.transform.localEulerAngles = containerEulerAngles_Out;

			fairyPlatform.isEnable = false;
		}

		public void WalkIn (Action onComplete)
		{
			Vector3 positionFrom = new Vector3(container_T.localPosition.x, container_T.localPosition.y, container_T.localPosition.z);
			// localEulerAngles reads back in 0–360, so angles above 180 are mapped to negative
			// values before lerping. For example, an Out Y of -25° reads back as 335; mapped to
			// -25, the lerp to -10 turns 15° instead of sweeping 345° the other way.
			Vector3 eulerAnglesFrom = new Vector3(
				container_T.localEulerAngles.x > 180f ? container_T.localEulerAngles.x - 360f : container_T.localEulerAngles.x, 
				container_T.localEulerAngles.y > 180f ? container_T.localEulerAngles.y - 360f : container_T.localEulerAngles.y, 
				container_T.localEulerAngles.z > 180f ? container_T.localEulerAngles.z - 360f : container_T.localEulerAngles.z);
			
			// Stopping any tween still running on the platform lets the new pose change take over
			// from wherever the container is, instead of two tweens writing the same transform.
			iTween.Stop(fairyPlatform.gameObject);
			Common.iTweenChange (fairyPlatform.gameObject, 0.5f, (float offset)=>{
				container_T.localPosition = Vector3.Lerp(positionFrom, containerPosition_In, offset);
				container_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, containerEulerAngles_In, offset);
			}, ()=> {
				onComplete.Invoke();
				// The platform is re-enabled only after it reaches the idle pose. WalkOut and
				// Selected clear the flag at their start, so a platform that is moving away or
				// centred is left disabled.
				fairyPlatform.isEnable = true;
			});
		}

		public void WalkOut (Action onComplete)
		{
			fairyPlatform.isEnable = false;
			Vector3 positionFrom = new Vector3(container_T.localPosition.x, container_T.localPosition.y, container_T.localPosition.z);
			Vector3 eulerAnglesFrom = new Vector3(
				container_T.localEulerAngles.x > 180f ? container_T.localEulerAngles.x - 360f : container_T.localEulerAngles.x, 
				container_T.localEulerAngles.y > 180f ? container_T.localEulerAngles.y - 360f : container_T.localEulerAngles.y, 
				container_T.localEulerAngles.z > 180f ? container_T.localEulerAngles.z - 360f : container_T.localEulerAngles.z);
			
			iTween.Stop(fairyPlatform.gameObject);
			Common.iTweenChange (fairyPlatform.gameObject, 0.5f, (float offset)=>{
				container_T.localPosition = Vector3.Lerp(positionFrom, containerPosition_Out, offset);
				container_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, containerEulerAngles_Out, offset);
			}, onComplete);
		}
		public void Selected (Action onComplete)
		{
			fairyPlatform.isEnable = false;
			Vector3 positionFrom = new Vector3(container_T.localPosition.x, container_T.localPosition.y, container_T.localPosition.z);
			Vector3 eulerAnglesFrom = new Vector3(
				container_T.localEulerAngles.x > 180f ? container_T.localEulerAngles.x - 360f : container_T.localEulerAngles.x, 
				container_T.localEulerAngles.y > 180f ? container_T.localEulerAngles.y - 360f : container_T.localEulerAngles.y, 
				container_T.localEulerAngles.z > 180f ? container_T.localEulerAngles.z - 360f : container_T.localEulerAngles.z);

			iTween.Stop(fairyPlatform.gameObject);
			Common.iTweenChange (fairyPlatform.gameObject, 0.5f, (float offset)=>{
				container_T.localPosition = Vector3.Lerp(positionFrom, containerPosition_Selected, offset);
				container_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, containerEulerAngles_Selected, offset);
			}, onComplete);
		}

	}
}
