/*
 * Plays a scripted sequence of guide steps from a GroundySetting over a full-screen mask. Each
 * step places the bobbing character at the top, middle or bottom, can cut a lit hole in the mask
 * over a tappable target, and then either types out a line of dialog or points at the target.
 * Create loads the prefab and lays it out, and Show moves to the first step and fades in. After
 * that, taps drive OnButtonTap, TriggerNext, SetNext and ShowContent, and isBusy blocks advancing
 * until the current step is fully shown. After the last step it fades out, runs completeAction and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GroundyTemplate : UIComponent 
{
	public GroundySetting groundySetting;
	
	public Vector2 groundySize = new Vector2 (256, 256);
	
	public tk2dSlicedSprite mask_Sprite;
	public BoxCollider maskCollider;

	public Transform actionPressJoint_T; 
	
	public Transform mainJoint_T;
	public Button targetButton;
	public Transform groundyJoint_T;
	
	public Transform dialogJoint_T;
	public Transform dialogInnerJoint_T;
	public tk2dSlicedSprite dialogBackgroundSprite;
	public Transform dialogPressJoint_T;
	public Button touchDetection;

	/// <summary>
	/// Index of the current step in groundySetting.scripts. It is -1 before Show and equals the
	/// script count once the sequence has run out.
	/// </summary>
	public int currentPointer = -1;
	
	#region local

	Label _titleLabel;
	Label _scriptLabel;
	/// <summary>
	/// Starts true, so taps during the fade-in from Show cannot advance. It is cleared only when
	/// ShowContent has finished a step.
	/// </summary>
	bool isBusy = true;
	/// <summary>
	/// Set by a tap while text is typing, which makes ShowText jump to the full string.
	/// </summary>
	bool isShowAll;

	Color titleLabelColor = Common.HexToColor("#45362b");
	Color scriptLabelColor = Common.HexToColor("#897d74");

	IBorder dialogBorder = new IBorder (30f, 20f, 80f, 30f);

	BoxCollider targerButtonCollider { get { return targetButton.boxCollider; } }
	/// <summary>
	/// Gap from the canvas edge: 3% of the width and 5% of the height, e.g. 28.8 by 32 on a 960 by
	/// 640 canvas.
	/// </summary>
	Vector2 margin
	{
		get
		{
			return new Vector2 (canvasWidth * 0.03f, canvasHeight * 0.05f);
		}
	}

	/// <summary>
	/// Created on first access under dialogInnerJoint_T. Draw order 1010 keeps both labels above
	/// the 1000 that Setup gives the sprites.
	/// </summary>
	Label titleLabel
	{
		get
		{
			if (_titleLabel == null)
			{
				_titleLabel = AddLabel(dialogInnerJoint_T)
						.SetText(Translate.T("Tutorial.tutor.name") + " :")
						.SetSize(11f)
						.SetTextAnchor(TextAnchor.UpperLeft)
						.SetColor(titleLabelColor)
						.SetDrawOrder(1010, DrawLayerIds.DEFAULT);
				_titleLabel.Commit();
			}
			return _titleLabel;
		}
	}

	Label scriptLabel
	{
		get
		{
			if (_scriptLabel == null)
			{
				_scriptLabel = AddLabel(dialogInnerJoint_T)
						.SetText(string.Empty)
						.SetSize(9f)
						.SetTextAnchor(TextAnchor.UpperLeft)
						.SetColor(scriptLabelColor)
						.SetDrawOrder(1010, DrawLayerIds.DEFAULT);
				_scriptLabel.Commit();
			}
			return _scriptLabel;
		}
	}

	#endregion

	#region Inheritance

	public static GroundyTemplate Create(Transform parent, GroundySetting groundySetting)
	{
		var o = PrefabLoader.Load<GroundyTemplate>(PrefabID.GroundyTemplate_Prefab, parent);
		o.groundySetting = groundySetting;
		o.Setup();
		return o;
	}

	void Setup ()
	{
		mask_Sprite.dimensions = new Vector2(canvasWidth, canvasHeight);
		
		maskCollider.size = new Vector3(canvasWidth * 1.5f, canvasHeight * 1.5f, 0);
		// The collider is 1.5 times the canvas and centred on it (y grows negative downward), so
		// it catches touches anywhere behind the dialog.
		maskCollider.center = new Vector3(canvasWidth / 2f, canvasHeight / -2f, 0);
		
		// The dialog fills the width to the right of the character, less both margins: 960 - 256 -
		// 2*28.8 = 646.4 on a 960-wide canvas.
		dialogBackgroundSprite.dimensions
			= new Vector2(canvasWidth - groundySize.x - margin.x - margin.x,
			              groundySize.y);
		// The dialog joint sits 3/4 of the way down the character, and the inner joint cancels
		// that offset. The content stays level with the character's top while walkInOut scales the
		// dialog from the lower point.
		dialogJoint_T.localPosition = new Vector3(groundySize.x, -groundySize.y * 0.75f, 0);
		dialogInnerJoint_T.localPosition = new Vector3(0, -dialogJoint_T.localPosition.y, 0);
		drawOrder = 1000;
		
		titleLabel.localX = dialogBorder.left;
		titleLabel.localY = -dialogBorder.top;

		dialogPressJoint_T.localPosition = new Vector3(dialogBackgroundSprite.dimensions.x - dialogBorder.right - 10f,
		                                               -dialogBackgroundSprite.dimensions.y + dialogBorder.bottom, 0);
		
		scriptLabel.SetWordWarp(dialogBackgroundSprite.dimensions.x - dialogBorder.left - dialogBorder.right)
				   .Commit();
		scriptLabel.localX = dialogBorder.left;
		// Placed under the title using the height measured now, while the text is still empty. It
		// is not moved again as text is typed.
		scriptLabel.localY = titleLabel.localY - scriptLabel.height - 20f;
		
		// Bobs the character between y 1 and y 21, taking one second each way, for as long as the
		// object lives.
		iTween.ValueTo (gameObject, iTween.Hash (
			"looptype", iTween.LoopType.pingPong,
			"from", 0f,
			"to", 1f,
			"time", 1f,
			"onupdate", new System.Action<object> (newVal => 
			{
				groundyJoint_T.localPosition
					= new Vector3(0, (float)newVal * 20f + 1f, 0);
			})
		));
		
		actionPressJoint_T.gameObject.SetActive (false);

		// Starts fully transparent, with the dialog scaled to zero, until Show fades it in.
		walkInOut = 0;
	}
	
	/// <summary>
	/// Advances currentPointer and lays out that step. Returns false once the pointer passes the
	/// last script, leaving the pointer equal to the count.
	/// </summary>
	bool SetNext()
	{
		currentPointer += 1;
		if (groundySetting.scripts.Count > currentPointer)
		{
			GroundyScript script = groundySetting.scripts[currentPointer];
			switch (script.groundyPosition) 
			{
			case GroundyScript.GroundyPosition.TOP:
				mainJoint_T.localPosition = new Vector3(margin.x, -margin.y);
				break;
			case GroundyScript.GroundyPosition.MIDDLE:
				// Centres the character vertically, e.g. -(640/2) + 256/2 = -192.
				mainJoint_T.localPosition = new Vector3(margin.x, -(canvasHeight/2) + groundySize.y/2, 0);
				break;
			case GroundyScript.GroundyPosition.BOTTOM:
				mainJoint_T.localPosition = new Vector3(margin.x, margin.y - canvasHeight + groundySize.y);
				break;
			}

			if (script.isShownLightBox)
			{
				mask_Sprite.SetBorder(script.lightBoxBorder.left/2, script.lightBoxBorder.bottom/2,
				                      script.lightBoxBorder.right/2, script.lightBoxBorder.top/2);
				// lightBoxPosition is measured down from the top-left. A collider of size
				// (200,100) at position (50,30) is first centred at (100,-50), then moved to
				// (150,-80).
				targerButtonCollider.size = new Vector3(script.lightBoxSize.x, script.lightBoxSize.y, 0);
				targerButtonCollider.center = new Vector3(targerButtonCollider.size.x/2, targerButtonCollider.size.y/-2, 0);
				targerButtonCollider.center = new Vector3(targerButtonCollider.center.x + script.lightBoxPosition.x,
				                                          targerButtonCollider.center.y - script.lightBoxPosition.y, 0);
			}
			
			mask_Sprite.BorderOnly = script.isShownLightBox;
			if (groundySetting.noMask)
				mask_Sprite.GetComponent<Renderer>().enabled = false;
			
			scriptLabel.SetText(string.Empty).Commit();
			// Button steps hide the character and the dialog, so only the mask and the target
			// show.
			mainJoint_T.gameObject.SetActive(!script.isButton);
			dialogPressJoint_T.gameObject.SetActive(false);
			return true;
		}
		return false;
	}
	
	void ShowContent()
	{
		// Text steps type out the script and become ready when typing ends. Button steps are ready
		// at once, with the pointer placed 15 above the centre of the target collider.
		if (!groundySetting.scripts[currentPointer].isButton)
		{
			StartCoroutine (ShowText (groundySetting.scripts[currentPointer].script, () =>
			{
				dialogPressJoint_T.gameObject.SetActive(true);
				isBusy = false;
			}));
			actionPressJoint_T.gameObject.SetActive(false);
		}
		else
		{
			actionPressJoint_T.localPosition = new Vector3(targerButtonCollider.center.x, targerButtonCollider.center.y + 15, targerButtonCollider.center.z);
			actionPressJoint_T.gameObject.SetActive(true);
			dialogPressJoint_T.gameObject.SetActive(true);
			isBusy = false;
		}
	}
	
	/// <summary>
	/// Shows one more character on each pass, from empty up to the full text; the 0.001 s wait
	/// yields at least one frame each time. When isShowAll is set, the pointer jumps to the end, so
	/// the whole string shows and the loop exits on the next check.
	/// </summary>
	IEnumerator ShowText (string text, System.Action onComplete)
	{
		int pointer = 0;
		isShowAll = false;
		while (pointer <= text.Length)
		{
			if (isShowAll) pointer = text.Length;
			scriptLabel.SetText (text.Substring(0, pointer)).Commit();
			++pointer;
			yield return new WaitForSeconds (0.001f);
		}
		yield return null;
		
		onComplete();
	}
	
	/// <summary>
	/// A tap while typing only sets isShowAll. Once the step is no longer busy, a tap on
	/// touchDetection advances text steps and a tap on targetButton advances button steps.
	/// </summary>
	public override void OnButtonTap(Button button)
	{
		if (groundySetting.scripts == null || currentPointer >= groundySetting.scripts.Count)
			return;

		if (!isShowAll && isBusy)
		{
			if (button == touchDetection && !groundySetting.scripts[currentPointer].isButton)
				isShowAll = true;
		}
		
		if (!isBusy)
		{
			if (button == touchDetection && !groundySetting.scripts[currentPointer].isButton)
				TriggerNext();
			else if (button == targetButton && groundySetting.scripts[currentPointer].isButton) 
				TriggerNext();
		}
		
		base.OnButtonTap (button);
	}

	/// <summary>
	/// isBusy is set first, so repeat taps are ignored until ShowContent clears it. After the last
	/// step it stays set while the fade-out runs.
	/// </summary>
	void TriggerNext()
	{
		isBusy = true;
		AudioManager.sfx.Play(SfxIds.UI_TAP);
		bool isNext = SetNext();
		if (isNext) 
		{
			ShowContent();
		}
		else
		{
			Common.iTweenChange (gameObject, 0.2f, 
			                     offset => walkInOut = 1 - offset,
			                     () => 
			                     {
				groundySetting.completeAction();
				DestroyObject (gameObject);
			});
		}
	}
	#endregion

	public void Show()
	{
		// Moves currentPointer from -1 to 0. The content appears only after the 0.2 s fade-in.
		SetNext();
		AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);

		Common.iTweenChange (gameObject, 0.2f, 
		                     offset => walkInOut = offset,
		                     () => 
		{
			ShowContent();
		});
	}

	#region Animation

	int drawOrder {
		set {
			spritesDrawOrder = value;
		}
	}

	/// <summary>
	/// Write-only. It fades every sprite and scales the dialog by the same 0..1 value.
	/// </summary>
	float walkInOut {
		set {
			spritesAlpha = value;
			dialogJoint_T.localScale = new Vector3(value, value, value);
		}
	}

	#endregion
}
