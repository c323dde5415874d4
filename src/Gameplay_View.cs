/*
 * Runs the gameplay screen for one match. On walk-in, PreloadGame reads the match from the view
 * data, installs a GamePlayHandler wired to this view's countdown, disconnect, finish and end
 * callbacks, then builds the stage, interface, players and camera while reporting progress. From
 * then on the handler is ticked from FixedUpdate and drives the countdown. Both the disconnect
 * dialog and the normal end leave through StartQuitGameFlow, which hides the screen behind the
 * interface mask while the playground is cleaned up.
 */
using System.Collections;
using UnityEngine;

public class Gameplay_View : View
{
	public GameObject loadingPanel_Prefab;
	public Transform loadingContainer_T;
	private Gameplay_Loading loadingPanel;



	public Data.Match match;
	public Transform gameInterfaceContainer_T;
	private Gameplay_Interface gameInterface;

	protected override ViewIndex _GetViewIndex ()
	{
		return ViewIndex.GAMEPLAY;
	}

	public PlaygroundControl playgroundControl
	{
		get{ return Game.GetActivity ().playgroundControl; }
	}

	/// <summary>
	/// Counter 4 fades out and destroys the loading panel. Counters 3 to 1 play a tick and show the
	/// digit. Counter 0 plays the go sound and sends START_RUN for the local player.
	/// </summary>
	private void OnCountDown(int counter = 10)
	{
		if (counter == 4)
		{
			loadingPanel.WalkOut (delegate {
				if(loadingPanel != null)
				{
					GameObject.DestroyObject(loadingPanel.gameObject);
				}
			}, 1.0f);
		}
		else if (counter == 3)
		{
			AudioManager.sfx.Play (SfxIds.UI_COUNT_DOWN_321);
			gameInterface.ShowCounter(3);
		}
		else if (counter == 2)
		{
			AudioManager.sfx.Play (SfxIds.UI_COUNT_DOWN_321);
			gameInterface.ShowCounter(2);
		}
		else if (counter == 1)
		{
			AudioManager.sfx.Play (SfxIds.UI_COUNT_DOWN_321);
			gameInterface.ShowCounter(1);
		}
		else if (counter == 0)
		{
			AudioManager.sfx.Play (SfxIds.UI_COUNT_DOWN_GO);
			gameInterface.ShowCounter(0);
			match.gamePlayHandler.RpcSimplePlayerEvent(match.me, EventPackageType.START_RUN);
		}
	}

	private void OnDisconnected()
	{
		System.Action showDialog = delegate {
			DialogSetting dialogSetting = new DialogSetting();
			dialogSetting.SetTitle("@error.game.disconnected.title");
			dialogSetting.SetSubTitle("@error.game.disconnected.description");

			dialogSetting.AddButton("@error.game.disconnected.action", delegate {
				StartQuitGameFlow(delegate {
					ViewController.SwitchView(ViewIndex.HOME);
				});
			}, true);
			DialogController.Show(dialogSetting);
		};

		// Before the interface exists there is no mask to fade, so the dialog opens at once.
		if (gameInterface == null)
		{
			showDialog();
			return;
		}
		gameInterface.SetMaskAlpha(0.7f, showDialog);
	}

	/// <summary>
	/// Fades the mask to full, unloads the UI and cleans the playground while hidden, then fades
	/// back to 0 before calling onComplete. Without an interface it only cleans up and completes.
	/// </summary>
	private void StartQuitGameFlow(System.Action onComplete)
	{
		if (gameInterface == null)
		{
			playgroundControl.CleanUp ();
			onComplete();
			return;
		}
		gameInterface.SetMaskAlpha(1, delegate {
			gameInterface.ForceUnloadUI();
			playgroundControl.CleanUp ();

			gameInterface.SetMaskAlpha(0, onComplete);
		});
	}

	public override void OnWalkedIn ()
	{
		Game.GetActivity().SetGAScreen(GoogleAnalyticsScreen.BATTLE);
		AudioManager.bgm.Play (BgmIds.NONE, 0.0f);

		StartCoroutine(PreloadGame());
		
		base.OnWalkedIn ();
	}
	
	private void FixedUpdate()
	{
		// match stays null until PreloadGame runs, so the handler is not ticked before then.
		if (match != null)
		{
			match.gamePlayHandler.OnFixedUpdate();
		}
	}

	public void OnShowFinish()
	{
		AudioManager.sfx.Play (SfxIds.UI_GAME_FINISH);
		gameInterface.ShowCounter (4);
	}

	public IEnumerator PreloadGame ()
	{
		match = _viewData.GetParam<Data.Match>("match");

		// The last callback waits 1.5 seconds, then quits to the result view.
		match.gamePlayHandler = new GamePlayHandler(OnCountDown, OnDisconnected, OnShowFinish, delegate {
			Common.RunDelayAction(delegate {
				StartQuitGameFlow(delegate {
					ViewController.SwitchView(ViewIndex.RESULT);
				});
			}, 1.5f);
		});

		playgroundControl.Setup (match);
		
		// Each SetLoadingProgress call reports progress; yielding its bool result resumes the
		// coroutine on the next frame.
		yield return SetLoadingProgress(1);
		loadingPanel = InstantiateAt<Gameplay_Loading>(loadingPanel_Prefab, loadingContainer_T);
		loadingPanel.Setup ();
		
		yield return SetLoadingProgress(2);
		loadingPanel.WalkIn (delegate {
		}, 0.45f);
		yield return new WaitForSeconds(0.5f);

		yield return SetLoadingProgress(2);
		playgroundControl.CleanUp ();
		
		yield return SetLoadingProgress(10);
		playgroundControl.SetStage ();

		yield return SetLoadingProgress(60);
		// Also stored on the match; OnButtonEvent ignores every touch until this is set.
		gameInterface = Gameplay_Interface.Create(gameInterfaceContainer_T);
		match.gameplayInterface = gameInterface;
		
		yield return SetLoadingProgress(70);
		playgroundControl.SetPlayers ();
		
		yield return SetLoadingProgress(80);
		playgroundControl.ReorderPlayers ();
		
		yield return new WaitForSeconds(0.5f);
		yield return SetLoadingProgress(85);
		playgroundControl.SetCamera ();
		
		yield return SetLoadingProgress(95);
		yield return new WaitForSeconds(0.5f);
		yield return SetLoadingProgress(100);
	}

	private bool SetLoadingProgress(int progress)
	{
		match.gamePlayHandler.SetMyProperty(PlayerPropertyType.LOADING_PROGRESS, progress);
		
		// Reaching 100 marks the local player as loaded and pings the handler that loading is
		// complete.
		if (progress >= 100)
		{
			match.me.isLoadingCompleted = true;
			match.gamePlayHandler.PingLoadingComplete ();
		}
		
		return true;
	}
	
	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		// Touch-downs go further only when the match, the local player, its control and the
		// interface all exist. Race input needs isRaceStarted, the emotion panel needs
		// isRaceLoadCompleted, and both can fire on the same touch.
		if (buttonEventId == ButtonEventId.DOWN)
		{
			if (match == null)
			{
				return;
			}

			if (match.me == null)
			{
				return;
			}

			if (match.me.playerControl == null)
			{
				return;
			}

			if (gameInterface == null)
			{
				return;
			}

			if (match.isRaceStarted)
			{
				gameInterface.OnButtonEvent(button, buttonEventId, touchEvent);
			}
			if (match.isRaceLoadCompleted)
			{
				gameInterface.emotionPanel.OnTouchDown(button);
			}
		}
		
		base.OnButtonEvent(button, buttonEventId, touchEvent);
	}
}
