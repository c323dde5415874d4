/*
 * Shows one fairy model under a joint that can be turned. Refresh swaps the model only when the
 * fairy id changes. The old model shrinks away over 0.15 s while the new one grows from zero scale
 * over 0.25 s, and OnDrag turns the joint from a horizontal drag value.
 */
using UnityEngine;

public class Fairy_FairyPlatformController : UIComponent
{
	public Transform manualRotationJoint_T;	
	private FairyModelController fairyModelController;
	private int currentId = -1;
	
	public void Refresh (Data.Fairy fairyData = null)
	{
		if (fairyData == null) {
			currentId = -1;
			RemoveCurrent (() => {				
			});
			
		} else {
			if (currentId == fairyData.fairyId) {
				return;
			} else {
				currentId = fairyData.fairyId;
				RemoveCurrent (() => {
					fairyModelController = Common.InstantiateAt<FairyModelController> (fairyData.modelPrefab, manualRotationJoint_T);
					fairyModelController.Setup (fairyData.fairyId);
					fairyModelController.transform.localScale = new Vector3 (0f, 0f, 0f);
					Common.iTweenChange (fairyModelController.gameObject, 0.25f, (float offset) => {
						var scale = Easing.EaseInCubic (0f, 1f, offset);
						fairyModelController.transform.localScale = new Vector3 (scale, scale, scale);
					});
				});
			}
		}
	}
	
	private void RemoveCurrent (System.Action onComplete)
	{
		if (fairyModelController == null) {
			onComplete ();
		} else {
			var _currentModel = this.fairyModelController.gameObject;
			// The field is cleared before the shrink starts, so a later Refresh never touches the
			// outgoing model; the tween's completion callback destroys it.
			this.fairyModelController = null;
			iTween.Stop (_currentModel);
			Common.iTweenChange (_currentModel, 0.15f, (float offset) => {
				var scale = Easing.EaseOutCubic (1f, 0f, offset);
				_currentModel.transform.localScale = new Vector3 (scale, scale, scale);
			}, () => {
				Object.DestroyObject (_currentModel);
			});
			// onComplete runs at once rather than after the shrink, so the old and new models
			// overlap briefly.
			onComplete ();
		}
	}
	
	public void OnDrag (float x)
	{
		// For example, x = 0.25 gives a yaw of -90 degrees.
		manualRotationJoint_T.localEulerAngles = new Vector3 (0f, x * -360f, 0f);
		
	}
}
