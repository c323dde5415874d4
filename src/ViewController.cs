/*
 * Switches between game views through one instance created on first use. Each SwitchView overload
 * wraps its arguments in a ViewData and starts a coroutine. If a view is shown, it walks out and
 * is destroyed, and the coroutine restarts. Otherwise the target prefab is instantiated, parented
 * under the view layer, given its data, preloaded and walked in. _currentView is cleared when the
 * walk-out starts and set only after the walk-in ends, so button events reach a view only while it
 * is fully shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewController : iMono
{
	static ViewController __instance;
	public View _currentView = null;
	float VIEWOUT_DURATION = 0.4f;
	float VIEWIN_DURATION = 0.6f;
	
	/// <summary>
	/// The first access creates the component and runs _Init, which scales the view layer by the
	/// activity camera's ratio.
	/// </summary>
	static ViewController _instance
	{
		get
		{
			if(__instance == null)
			{
				__instance = Game.CreateSystemComponent<ViewController>("ViewController");
				__instance._Init();
			}
			return __instance;
		}
	}
	
	public Activity activity { get { return Game.GetActivity(); } }
	
	public void _Init()
	{
		float ratio = Game.GetActivityCamera().ratio;
		Game.GetActivity().viewLayer_T.localScale = new Vector3(ratio,ratio,ratio);
	}
	
	public static void SwitchView(ViewIndex viewIndex, string param1Key, object param1Value)
	{
		ViewData viewData = new ViewData(viewIndex);
		viewData.AddParam(param1Key, param1Value);
		SwitchView(viewData);
	}
	
	public static void SwitchView(ViewIndex viewIndex)
	{
		ViewData viewData = new ViewData(viewIndex);
		SwitchView(viewData);
	}
	
	public static void SwitchView(ViewIndex viewIndex, CharacterPlatform characterPlatform)
	{
		ViewData viewData = new ViewData(viewIndex);
		// Parent cleared so the platform no longer moves or is destroyed with its old parent; it
		// travels under the CP key.
		characterPlatform.transform.parent = null;
		viewData.AddParam("CP", characterPlatform.gameObject);
		SwitchView(viewData);
	}
	
	public static void SwitchView(System.Action onSwitchAction)
	{
		ViewData viewData = new ViewData(ViewIndex.EMPTY);
		viewData.AddParam("SWITCH_ACTION_KEY", onSwitchAction);
		SwitchView(viewData);
	}
	
	public static void SwitchView(ViewData viewData)
	{
		_instance._SwitchView(viewData);
	}
	
	void _SwitchView(ViewData viewData)
	{
		StartCoroutine(_SwitchViewFlow(viewData));
	}
	
	public static View currentView { get { return _instance._currentView; } }
	
	public static ViewIndex currentViewIndex { get { return (currentView == null) ? ViewIndex.NONE : currentView.viewIndex; } }
	
	/// <summary>
	/// Waits a frame, then either walks the current view out and reruns from the top with no
	/// current view, or loads the target. If the current view declines to walk out, onComplete is
	/// never called and this request ends there.
	/// </summary>
	IEnumerator	 _SwitchViewFlow(ViewData viewData)
	{
		yield return null;
		
		if (_currentView != null)
		{
			_ViewWalkOut(_currentView, viewData
				, ()=> { StartCoroutine(_SwitchViewFlow(viewData)); }
			);
		}
		else
		{
			View newView = _LoadView(viewData);
			yield return null;
			
			if (newView != null)
			{
				newView.SetViewData(viewData);
				
				_SetupView(newView);
				yield return null;
				
				// The background load and walk-in wait until the view calls back from
				// OnPreLoading.
				newView.OnPreLoading(()=> {
					if (newView.backgroundId != BackgroundId.NONE)
						BackgroundController.LoadBackbround(newView.backgroundId);
					_ViewWalkIn(newView, ()=> { _currentView = newView; });
				});
			}
		}
	}
	
	void _ViewWalkOut(View view, ViewData viewData, System.Action onComplete)
	{
		if (view.ShouldWalkOut())
		{
			_currentView = null;
			
			ViewSetting finalViewSetting;
			// The character platform moves to the destination view's position before the old view
			// animates.
			if (TryGetViewSetting(viewData.toView, out finalViewSetting))
			{
				Game.GetActivity().characterPlatformControl.SetPosition(finalViewSetting.characterPlatformPosition, false);
				Game.GetActivity().characterPlatformControl.Reset();
			}
			
			if (view.haveWalkOutAnimation)
			{
				if (view.viewHeader != null)
				{
					view.viewHeader.Dismiss();
				}
				
				// process rises from 0 to 1 over 0.4 s and OnWalkInOut gets 1 - process, so at
				// 0.25 a panel's walkInOut is 0.75.
				Common.iTweenChange(Game.GetActivity().gameObject, VIEWOUT_DURATION
					, (float process)=> {
						view.OnWalkOut(process);
						process = 1.0f - process;
						view.OnWalkInOut(process);
					}
					, ()=> { _ViewWalkOutComplete(view, onComplete); }
				);
			}
			else
			{
				_ViewWalkOutComplete(view, onComplete);
			}
		}
	}
	
	void _ViewWalkOutComplete(View view, System.Action onComplete)
	{
		view.OnWalkedOut();
		
		_DestroyView(view);
		
		onComplete();
	}
	
	void _ViewWalkIn(View view, System.Action onComplete)
	{
		// Starts the view at 0 before any animation frame, and every child Canvas is pointed at
		// the activity camera.
		view.OnWalkIn(0);
		view.OnWalkInOut(0);
		
		List<Canvas> canvasList = Common.GetAllChilds<Canvas>(view.gameObject);
		canvasList.ForEach((Canvas canvas) =>
		{
			canvas.worldCamera = Game.GetActivity().activityCamera.GetComponent<Camera>();
		});
		
		// A view that declines to walk in is destroyed without onComplete, so _currentView stays
		// null.
		if (view.ShouldWalkIn())
		{
			if (view.haveWalkInAnimation)
			{
				Common.iTweenChange(this.gameObject, VIEWIN_DURATION
					, (float process)=> {
						view.OnWalkIn(process);
						view.OnWalkInOut(process);
					}
					, ()=> { _ViewWalkInComplete(view, onComplete); }
				);
			}
			else
			{
				_ViewWalkInComplete(view, onComplete);
			}
		}
		else
		{
			_DestroyView(view);
		}
	}
	
	void _ViewWalkInComplete(View view, System.Action onComplete)
	{
		view.OnWalkedIn();
		
		onComplete();
	}
	
	View _LoadView(ViewData viewData)
	{
		ViewSetting viewSetting;
		if (TryGetViewSetting(viewData.toView, out viewSetting))
		{
			View view = GameObject.Instantiate(viewSetting.viewPrefab).GetComponent<View>();
			if (view != null)
				return view;
		}
		return null;
	}
	
	/// <summary>
	/// Succeeds only for a non-null setting whose own viewIndex equals the key; otherwise it
	/// outputs null.
	/// </summary>
	bool TryGetViewSetting(ViewIndex viewIndex, out ViewSetting viewSetting)
	{
		if (RSProductionData.Get().viewSettingDict.ContainsKey(viewIndex))
		{
			ViewSetting viewSetting1 = RSProductionData.Get().viewSettingDict[viewIndex];
			if ((viewSetting1 != null) && (viewSetting1.viewIndex == viewIndex))
			{
				viewSetting = RSProductionData.Get().viewSettingDict[viewIndex];
				return true;
			}
		}
		viewSetting = null;
		return false;
	}
	
	void _DestroyView(View view)
	{
		if (view != null)
			GameObject.DestroyObject(view.gameObject);
	}
	
	void _SetupView(View view)
	{
		// Clears the view layer. The new view still sits at the scene root, so it is not among the
		// objects destroyed.
		Common.GetAllChilds(Game.GetActivity().viewLayer_T.gameObject).ForEach((Transform childen)=> { GameObject.Destroy(childen.gameObject); });
		
		view.gameObject.SetActive(false);
		
		view.transform.parent = Game.GetActivity().viewLayer_T;
		view.transform.localScale = Vector3.one;
		view.transform.localPosition = Vector3.zero;
		
		view.gameObject.SetActive(true);
	}
	
	public static void OnButtonEventListener(ButtonEventId buttonEventId, TouchEvent touchEvent, Button button)
	{
		_instance._OnButtonEventListener(buttonEventId, touchEvent, button);
	}
	
	/// <summary>
	/// Every event goes to OnButtonEvent; taps also go to OnButtonTap.
	/// </summary>
	void _OnButtonEventListener(ButtonEventId buttonEventId, TouchEvent touchEvent, Button button)
	{
		if (_instance._currentView != null)
		{
			_currentView.OnButtonEvent(button, buttonEventId, touchEvent);
			
			switch (buttonEventId)
			{
			case ButtonEventId.TAP:
				_currentView.OnButtonTap(button);
				break;
			}
		}
	}
}
