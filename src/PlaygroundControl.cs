/*
 * Owns the objects of one race: the stage, the camera rig and one PlayerControl per match player,
 * each parented under its own container. CleanUp must build the containers and Setup must store
 * the match before SetStage and SetPlayers, and SetCamera needs the main player and stage those
 * two create. ReorderPlayers spreads players along x by their order, RaceStart moves standing
 * players to running once, and the action, item and skill methods forward input to the main player
 * only after the match reports the race as started.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaygroundControl : UIComponent
{
	public GameplayItemController itemController;

	/// <summary>
	/// Keyed by each player's searchKey; a repeated key makes Dictionary.Add throw inside
	/// SetPlayers.
	/// </summary>
	private Dictionary<int, PlayerControl> playerControls = new Dictionary<int, PlayerControl>();
	public List<Transform> respawnPoints = new List<Transform>();
	private bool isStarted = false;

	private Transform cameraContainer_T;
	private Transform stageContainer_T;
	private Transform playerContainer_T;
	private Transform cubesContainer_T;

	[HideInInspector]
	public PlayerControl mainPlayerControl;

	[HideInInspector]
	public Stage stage;
	
	[HideInInspector]
	public GamePlayerCameraControl gamePlayerCameraControl;

	/// <summary>
	/// Resets isStarted so RaceStart can run again, destroys the main player, the stage and every
	/// remaining child, drops the player and respawn records, recreates the four empty containers
	/// with the cubes one offset by (0.5, -0.5, 0), and then asks Unity to unload assets no longer
	/// referenced.
	/// </summary>
	public void CleanUp()
	{
		isStarted = false;

		if(mainPlayerControl!=null)
			DestroyObject(mainPlayerControl.gameObject);
		if(stage!=null)
			DestroyObject(stage.gameObject);

		playerControls = new Dictionary<int, PlayerControl>();
		respawnPoints = new List<Transform>();

		Common.GetAllChilds(gameObject, false).ForEach((t)=>{
			if(t!=null)
				DestroyObject(t.gameObject);
		});

		cameraContainer_T = (new GameObject("Playground Camera Container")).transform;
		stageContainer_T = (new GameObject("Playground Stages Container")).transform;
		playerContainer_T = (new GameObject("Playground Players Container")).transform;
		cubesContainer_T = (new GameObject("Playground Cubes Camera Container")).transform;

		cameraContainer_T.SetParent(transform, false);
		stageContainer_T.SetParent(transform, false);
		playerContainer_T.SetParent(transform, false);
		cubesContainer_T.SetParent(transform, false);

		cubesContainer_T.localPosition = new Vector3(0.5f,-0.5f,0);

		Resources.UnloadUnusedAssets();
	}

	public Data.Match match;
	/// <summary>
	/// Any previous match is cleared before the new one is stored.
	/// </summary>
	public void Setup(Data.Match match)
	{
		if(this.match!=null)
		{
			this.match.Clear();
			this.match = null;
		}

		this.match = match;
	}

	public void SetStage()
	{
		//set stage
		stage = PlaygroundLoader.LoadStage(stageContainer_T, Vector3.zero);
		stage.Build(match.tracks, match.themeId);

		// The origin is always added as an extra respawn point; each point then gets an empty
		// object under the stage container, named after its coordinates, whose transform goes into
		// respawnPoints.
		stage.respwanPoints.Add(Vector3.zero);
		stage.respwanPoints.ForEach((vect3)=>{
			GameObject respawnPointObj = new GameObject("Respwan Point" + vect3);
			respawnPointObj.transform.parent = stageContainer_T;
			respawnPointObj.transform.localPosition = vect3;
			respawnPoints.Add(respawnPointObj.transform);
		});
	}

	public void SetCamera()
	{
		//build camera
		gamePlayerCameraControl = PrefabLoader.Load<GamePlayerCameraControl>(PrefabID.GamePlayerCameraControl_Prefab, cameraContainer_T);
		// With no player marked isMe the camera receives null and its LateUpdate stays idle.
		gamePlayerCameraControl.Setup(this.mainPlayerControl, stage);

	}

	public void SetPlayers()
	{
		//build all playerControls
		playerControls = new Dictionary<int, PlayerControl>();
		
		// Each control is also stored back on its player; if several players have isMe set, the
		// last one becomes the main control.
		match.players.ForEach((player)=>{
			
			PlayerControl playerControl = PrefabLoader.Load<PlayerControl>(PrefabID.PlayerControl_Prefab, playerContainer_T);
			player.playerControl = playerControl;
			
			playerControl.Setup(match, player);
			playerControls.Add(player.searchKey, playerControl);
			
			if(player.isMe)
				mainPlayerControl = playerControl;
		});
	}

	public void ReorderPlayers()
	{
		// Sorts the match's player list in place by order, then places players from x 17.5 down in
		// steps of 2: the first at 17.5, the second at 15.5, the third at 13.5.
		match.players.Sort( (x, y) => x.order.CompareTo(y.order) );

		int orderNumner = 0;
		for(int i=0;i<match.players.Count; i++) 
		{
			match.players[i].playerControl.physicsControl.localX = 17.5f - orderNumner * 2f;
			orderNumner++;
		}
	}

	public void RaceStart()
	{
		// Later calls do nothing until CleanUp clears the flag; only players still in STANDBY get
		// their acceleration reset and switch to RUNNING.
		if(!isStarted)
		{	
			isStarted = true;

			AudioManager.bgm.Play(BgmIds.BATTLE_LOOP, 0);

			match.players.ForEach((player)=>{

				if(player.playerControl.currentActionManagerType==ActionManager.Type.STANDBY)
				{
					player.characterData.ResetAccelearation();
					player.playerControl.SetActionManage(ActionManager.Type.RUNNING, 0f);
				}
			});
		}
	}

	public void PlayerActionFire()
	{
		if(match.isRaceStarted)
			mainPlayerControl.ActionFire();
	}

	public void PlayerItemFire()
	{
		if(match.isRaceStarted)
			mainPlayerControl.ItemFire();
	}

	public void PlayerUseSkill()
	{
		if(match.isRaceStarted)
			mainPlayerControl.UseSkill();
	}

	public void PlayerEmotionSend(int emotionId)
	{
		// Emotions are packaged for the local player and handed to the gameplay handler's
		// RpcFullPlayerEvent, with no race-started check.
		EventPackage eventPackage = new EventPackage(this.match.me, EventPackageType.EMOTION);
		eventPackage.emotionId = emotionId;
		match.gamePlayHandler.RpcFullPlayerEvent(eventPackage);
	}

	#region NGUI data
	/// <summary>
	/// Wraps the chosen text in rich-text color tags, green for true and red for false.
	/// </summary>
	string GetBoolText(bool boolean, string trueText="True", string falseText="False")
	{
		return boolean ? "<color=green>" +trueText + "</color>" : "<color=red>" +falseText+ "</color>";
	}
	#endregion NGUI data
}
