/*
 * Drives a menu stage whose character model, with optional fairy, slides between left, middle and
 * right slots, sinks out of view and spins under drag. It can also switch to a trail preview,
 * where the model runs far away with a platform camera following. Setup() must run first, since it
 * creates characterObject and parks mainJoint_T at y −1300. SetPosition tweens mainJoint_T over
 * 0.3 seconds unless forced. The Setup overloads switch between normal display and trail preview,
 * undoing the preview's camera and motion when leaving it.
 */
using UnityEngine;

public class CharacterPlatformControl : UIComponent {
	public enum Position {
		NONE = 0,
		LEFT = 1,
		MIDDLE = 2,
		RIGHT = 3,
		UNSET = 4,
		TRAIL_PREVIEW = 5
	}

	public Canvas mainCanvas;
	
	public Transform mainJoint_T;
	public Transform horizontalJoint_T;
	public Transform characterContainer_T;
	public Transform fairyJoint_T;
	public CharacterObject characterObject;
	private FairyModelController fairyModelController;
	
	public tk2dSprite shadowSprite;

	public GameObject trailEffect;

	private float contentWidth = 720f;
	private float platformWidth {
		get {
			return canvasWidth - contentWidth;
		}
	}
	/// <summary>
	/// Centre of the side strip beyond the 720-unit content: canvasWidth/2 − platformWidth/2. For
	/// canvasWidth 1080, platformWidth is 360 and the offset is 540 − 180 = 360.
	/// </summary>
	private float platformXOffet {
		get {
			return (canvasWidth / 2.0f) - platformWidth + (platformWidth / 2.0f);
		}
	}

	public void Setup()
	{
		mainCanvas.worldCamera = Game.GetActivityCamera().GetComponent<Camera>();
		transform.localScale = new Vector3(Game.GetActivityCamera ().ratio, Game.GetActivityCamera ().ratio, Game.GetActivityCamera ().ratio);
		mainJoint_T.localScale = new Vector3 (200, 200, 200);

		characterObject = PrefabLoader.Load<CharacterObject>(PrefabID.CharacterObject_Prefab, characterContainer_T);

		mainJoint_T.localPosition = new Vector3 (0, -1300, 0);
		mainJoint_T.localEulerAngles = Vector3.zero;
	}

	private Position currentPosition = Position.UNSET;

	/// <summary>
	/// Only the three slots count; UNSET, NONE and TRAIL_PREVIEW do not.
	/// </summary>
	public bool isOnStage {
		get {
			if (currentPosition == Position.LEFT || currentPosition == Position.MIDDLE || currentPosition == Position.RIGHT) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Requesting the current position returns at once, even with force set.
	/// </summary>
	public CharacterPlatformControl SetPosition(Position position, bool force = false)
	{
		if (currentPosition == position) {
			return this;
		}

		if (position == Position.NONE) {
			Leave ();
		} else {
			Vector3 fromPosition = new Vector3(mainJoint_T.localPosition.x, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);
			Vector3 fromEulerAngles = new Vector3(mainJoint_T.localEulerAngles.x, mainJoint_T.localEulerAngles.y, mainJoint_T.localEulerAngles.z);

			// Rising from NONE starts directly below the target slot, so the model moves straight
			// up instead of sliding sideways.
			if (currentPosition == Position.NONE) {
				switch (position) {
				case Position.MIDDLE:
					fromPosition = new Vector3(0, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);
					break;
				case Position.LEFT:
					fromPosition = new Vector3(-platformXOffet, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);
					break;
				case Position.RIGHT:
					fromPosition = new Vector3(platformXOffet, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);
					break;
				}
			}

			// Positions without a case below, such as UNSET, keep x and go to y −1300.
			Vector3 toPosition = new Vector3(fromPosition.x, -1300f, 0f);
			Vector3 toEulerAngles = new Vector3(0f, 0f, 0f);
			switch (position) {
			case Position.MIDDLE:
				toPosition = new Vector3(0, -220, 0);
				toEulerAngles = new Vector3(0f, 0f, 0f);
				break;
			case Position.LEFT:
				toPosition = new Vector3(-platformXOffet, -220, 0);
				toEulerAngles = new Vector3(0f, -40f, 0f);
				break;
			case Position.RIGHT:
				toPosition = new Vector3(platformXOffet, -220, 0);
				toEulerAngles = new Vector3(0f, 40f, 0f);
				break;
			case Position.TRAIL_PREVIEW:
				toPosition = new Vector3(0, -50000, 0);
				toEulerAngles = Vector3.zero;
				break;
			}

			// localEulerAngles reports y in 0–360, so 320 becomes −40. Lerping −40 to 40 then
			// turns 80° through zero instead of 280°.
			if (fromEulerAngles.y > 180f) {
				fromEulerAngles = new Vector3(fromEulerAngles.x, -360f + fromEulerAngles.y, fromEulerAngles.z);
			}

			iTween.Stop(mainJoint_T.gameObject);
			if (!force) {
				Common.iTweenChange (mainJoint_T.gameObject, 0.3f, delegate(float offset) {
					mainJoint_T.localPosition = Vector3.Lerp (fromPosition, toPosition, offset);
					mainJoint_T.localEulerAngles = Vector3.Lerp(fromEulerAngles, toEulerAngles, offset);
				}, delegate() {
					// Nothing to do
				});
			} else {
				mainJoint_T.localPosition = toPosition;
				mainJoint_T.localEulerAngles = toEulerAngles;
			}
		}
		
		// Set as soon as the move starts, so a repeated call during the tween returns early.
		currentPosition = position;
		
		return this;
	}

	/// <summary>
	/// Drops the stage to y −1300 over 0.3 seconds, keeping x; tilt and model spin are cleared only
	/// when the slide finishes.
	/// </summary>
	private void Leave()
	{
		Vector3 fromPosition = new Vector3(mainJoint_T.localPosition.x, mainJoint_T.localPosition.y, mainJoint_T.localPosition.z);

		Vector3 toPosition = new Vector3(fromPosition.x, -1300f, 0f);

		iTween.Stop(mainJoint_T.gameObject);
		Common.iTweenChange (mainJoint_T.gameObject, 0.3f, delegate(float offset) {
			mainJoint_T.localPosition = Vector3.Lerp(fromPosition, toPosition, offset);
		}, delegate() {
			mainJoint_T.localEulerAngles = Vector3.zero;
			ForceReset();
		});
	}

	/// <summary>
	/// If the trail preview was active, this restores the activity camera, hides the platform
	/// camera, stops the long drift tween and snaps to LEFT.
	/// </summary>
	public CharacterPlatformControl Setup(Data.OutlookSet outlookSet, int fairyId = 0) {
		characterObject.Setup(outlookSet, AnimationType.NORMAL);
		float newScale = RSProductionData.Get().characterSettingPresetDict[outlookSet.characterId].interfaceScale;
		characterObject.transform.localScale = new Vector3(newScale, newScale, newScale);
		
		SetupFairy(fairyId);

		RemoveTrailEffect();
		isInTrailPreview = false;
		if (currentPosition == Position.TRAIL_PREVIEW) {
			mainCanvas.worldCamera = Game.GetActivityCamera().GetComponent<Camera>();
			Game.GetPlatformCamera().gameObject.SetActive(false);
			iTween.Stop (mainJoint_T.gameObject);
			SetPosition(Position.LEFT, true);
		}

		return this;
	}

	private bool isInTrailPreview;
	/// <summary>
	/// Outlooks without an effect fall back to normal display. Otherwise the model runs sideways at
	/// yaw 270 with the trail at a per-character height. The stage snaps to TRAIL_PREVIEW before
	/// the camera is attached.
	/// </summary>
	public CharacterPlatformControl SetupWithTrailEffect(Data.OutlookSet outlookSet, int fairyId = 0) {
		if (outlookSet.effect == null) {
			Setup(outlookSet, fairyId);
		} else {
			characterObject.Setup(outlookSet, AnimationType.RUN);
			float newScale = RSProductionData.Get().characterSettingPresetDict[outlookSet.characterId].interfaceScale;
			characterObject.transform.localScale = new Vector3(newScale, newScale, newScale);
			
			horizontalJoint_T.localEulerAngles = new Vector3 (0, 270, 0);
			SetupFairy(fairyId);
			RemoveTrailEffect();
			SetupTrailEffect(outlookSet.characterId, outlookSet.effect);
			isInTrailPreview = true;
			SetPosition(Position.TRAIL_PREVIEW, true);
			SetupPlatformCamera ();
		}

		return this;
	}

	private void SetupFairy(int fairyId) {
		Data.Fairy fairyData = new Data.Fairy(fairyId);
		if (fairyModelController != null) {
			GameObject.DestroyObject(fairyModelController.gameObject);
		}
		if (fairyData.fairyId > 0) {
			fairyModelController = Common.InstantiateAt<FairyModelController>(fairyData.modelPrefab, fairyJoint_T);
			fairyModelController.Setup(fairyData.fairyId);
		}
	}

	private void SetupTrailEffect(CharacterId characterId, OutlookData.PartsData effect) {
		// After parenting, localPosition sets the height above the container; characters not
		// listed get 0.
		trailEffect = ModelLoader.Load(effect.GetModelPrefabPath(CharacterId.NONE));
		trailEffect.transform.parent = characterContainer_T;
		float offset = 0;
		switch (characterId) {
		case CharacterId.DESMOND:
			offset = 1.2f;
			break;
		case CharacterId.LIZ:
			offset = 1.1f;
			break;
		case CharacterId.KAPU:
			offset = 0.8f;
			break;
		case CharacterId.PAGO:
			offset = 1.4f;
			break;
		}
		trailEffect.transform.localPosition = new Vector3(0, offset, 0);
	}

	/// <summary>
	/// Parenting the camera to mainJoint_T makes it follow the stage. The linear move covers
	/// 1,200,000 local x units in 600 seconds, 2000 units per second.
	/// </summary>
	private void SetupPlatformCamera() {
		Game.GetPlatformCamera().transform.parent = mainJoint_T;
		Game.GetPlatformCamera().transform.localPosition = new Vector3(-0f + 2.8f, 4.6f - 2.1f, -20);
		Game.GetPlatformCamera().transform.eulerAngles = Vector3.zero;
		Game.GetPlatformCamera().gameObject.SetActive(true);
		Game.GetPlatformCamera().GetComponent<Camera>().depth = 30;
		iTween.MoveTo(mainJoint_T.gameObject, iTween.Hash("x", 1200000f, "time", 600f, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	private void RemoveTrailEffect() {
		if (trailEffect != null) {
			GameObject.Destroy(trailEffect);
		}
	}

	/// <summary>
	/// x is a fraction of a full turn, negated: x 0.25 sets yaw −90°. Ignored during trail preview.
	/// </summary>
	public void OnDrag(float x)
	{
		if (!isInTrailPreview) {
			horizontalJoint_T.localEulerAngles = new Vector3(0f, x * -360f, 0f);
		}
	}

	/// <summary>
	/// Unwraps yaw above 180 first, so 300 becomes −60 and the 0.2-second tween turns back 60°
	/// rather than 300°.
	/// </summary>
	public void Reset()
	{
		Vector3 eulerAnglesFrom = new Vector3(0f, horizontalJoint_T.localEulerAngles.y > 180f ? horizontalJoint_T.localEulerAngles.y - 360f : horizontalJoint_T.localEulerAngles.y, 0f);
		iTween.Stop(horizontalJoint_T.gameObject);
		Common.iTweenChange (horizontalJoint_T.gameObject, 0.2f, delegate (float offset) {
			horizontalJoint_T.localEulerAngles = Vector3.Lerp(eulerAnglesFrom, new Vector3(0f, 0f, 0f), offset);
		}, null);
	}

	public void ForceReset()
	{
		iTween.Stop (horizontalJoint_T.gameObject);
		horizontalJoint_T.localEulerAngles = Vector3.zero;
	}
}
