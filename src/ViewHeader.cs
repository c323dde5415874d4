/*
 * Shows a view header with an animated title and a back button, and slides out on Dismiss. A new
 * title fades the old one out and destroys it, while the new one slides in from 300 units right
 * and fades in over 0.35 s.
 */
using UnityEngine;

public class ViewHeader : UIComponent
{
	public Transform titleContainer_T;
	
	Label title_Label;
	
	public Transform backButtonContainer_T;
	
	BackButton backButton;
	
	public Transform mainJoint_T;
	
	public Canvas canvas;
	
	void Awake()
	{
		canvas.worldCamera = Game.GetActivity().activityCamera.GetComponent<Camera>();
	}
	
	public void SetTitle(string title, float size = 12)
	{
		DismissTitle();
		
		title_Label = Label.Create(titleContainer_T);
		title_Label
			.SetText(title)
			.SetColor(new Color(1, 1, 1, 0.0f))
			.SetSize(size)
			.SetTextAnchor(TextAnchor.MiddleLeft)
			.SetDrawOrder(15, DrawLayerIds.HUD);
		
		Common.iTweenChange(title_Label.gameObject, 0.35f,
			(float offset)=> {
				title_Label.localX = Easing.EaseInOutCubic(300, 0, offset);
				title_Label.SetColor(new Color(1f, 1f, 1f, offset)).Commit();
			}
			, null
		);
	}
	
	void DismissTitle()
	{
		if (title_Label != null)
		{
			// The old label is detached first so a new title can start during its 0.2 s fade, and
			// its slide tween is stopped.
			Label tempTitle = title_Label;
			title_Label = null;
			iTween.Stop(tempTitle.gameObject);
			
			Common.iTweenChange(this.gameObject, 0.2f,
				(float offset)=> {
					tempTitle.SetColor(new Color(1f, 1f, 1f, 1.0f - offset)).Commit();
				}
				, ()=> { GameObject.DestroyObject(tempTitle.gameObject); }
			);
		}
	}
	
	/// <summary>
	/// backAction is armed only once BackButton.Show calls back. staticbackAction keeps the wrapped
	/// callback so ResetBackAction can re-arm it.
	/// </summary>
	System.Action backAction;
	System.Action staticbackAction;
	
	public void SetButton(System.Action onBack)
	{
		backAction = null;
		staticbackAction = ()=>
		{
			RemoveBackAction();
			onBack();
		};
		
		DismissBackButton();
		
		backButton = BackButton.Create(backButtonContainer_T, new Color(1f, 1f, 1f), 15, DrawLayerIds.HUD);
		backButton.Show(()=> { backAction = staticbackAction; });
	}
	
	void DismissBackButton()
	{
		if (backButton != null)
		{
			BackButton tempRefreshButton = backButton;
			tempRefreshButton.Dismiss(true);
			backButton = null;
		}
	}
	
	void RemoveBackAction()
	{
		backAction = null;
	}
	
	public void ResetBackAction()
	{
		backAction = staticbackAction;
	}
	
	public void Dismiss()
	{
		DismissTitle();
		DismissBackButton();
		
		Common.iTweenChange(this.gameObject, 0.3f,
			(float offset)=> {
				mainJoint_T.localPosition = new Vector3(Easing.EaseInOutCubic(0, -500, offset), 0, 0);
			}
			, null
		);
	}
	
	/// <summary>
	/// Fires once per arming, because the wrapped action clears backAction before calling onBack.
	/// </summary>
	public override void OnButtonTap(Button button)
	{
		if (backButton != null && backButton == button && backAction != null)
			backAction();
	}
}
