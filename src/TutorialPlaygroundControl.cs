/*
 * Drives the tutorial playground. CleanUp tears down the previous stage, players and children and
 * creates fresh empty containers. Setup swaps in the match, and SetStage, SetPlayers and SetCamera
 * then fill the containers. SetCamera uses mainPlayerControl and stage, so it follows SetPlayers
 * and SetStage, and ReorderPlayers needs each player's playerControl from SetPlayers. RaceStart
 * starts every standby player running once. The three input methods do nothing until the race has
 * started.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TutorialPlaygroundControl : UIComponent
{
    private Transform                           cameraContainer_T;
    private Transform                           stageContainer_T;
    private Transform                           playerContainer_T;
    private Transform                           cubesContainer_T;

    [HideInInspector]
    public PlayerControl                        mainPlayerControl;
    [HideInInspector]
    public Stage                                stage;
    [HideInInspector]
    public GamePlayerCameraControl              gamePlayerCameraControl;

    public Data.Match                           match;

    public GameplayItemController itemController;

    private Dictionary<int, PlayerControl>      playerControls              = new Dictionary<int, PlayerControl>();

    public List<Transform>                      respawnPoints               = new List<Transform>();

    public void CleanUp()
    {
        if (mainPlayerControl != null)
        {
            DestroyObject(mainPlayerControl.gameObject);
        }

        if (stage != null)
        {
            DestroyObject(stage.gameObject);
        }

        playerControls                              = new Dictionary<int, PlayerControl>();
        respawnPoints                               = new List<Transform>();

        // Clears every remaining child before the four containers are made again, so repeated
        // CleanUp calls never stack containers.
        Common.GetAllChilds(gameObject).ForEach( (t) =>
        {
            if (t != null)
            {
                DestroyObject(t.gameObject);
            }
        });

        cameraContainer_T                           = new GameObject("Playground Camera Container").transform;
        stageContainer_T                            = new GameObject("Playground Stages Container").transform;
        playerContainer_T                           = new GameObject("Playground Players Container").transform;
        cubesContainer_T                            = new GameObject("Playground Cubes Camera Container").transform;

        // Passing false keeps each container's local position at zero under this transform.
        cameraContainer_T.SetParent(transform, false);
        stageContainer_T.SetParent(transform, false);
        playerContainer_T.SetParent(transform, false);
        cubesContainer_T.SetParent(transform, false);
        // Only the cubes container is offset, by the same (0.5, -0.5, 0) StagePattern uses for its
        // cube container.
        cubesContainer_T.localPosition              = new Vector3(0.5f, -0.5f, 0);

        Resources.UnloadUnusedAssets();
    }

    public void Setup(Data.Match match)
    {
        if (this.match != null)
        {
            // The previous match is cleared before it is replaced. Passing the match already held
            // would clear it and then keep it.
            this.match.Clear();
            this.match = null;
        }

        this.match                          = match;
    }

    public void SetStage()
    {
        stage                                       = PlaygroundLoader.LoadStage(stageContainer_T, Vector3.zero);
        stage.Build(match.tracks, match.themeId);

        // Adds an origin point to the stage's own list, so it is marked along with the others.
        stage.respwanPoints.Add(Vector3.zero);

        stage.respwanPoints.ForEach((vect3) =>
        {
            // Each point becomes an empty marker transform under the stage container. Its name
            // carries the vector's text.
            GameObject respwanpointObj          = new GameObject("Respwan Point" + vect3);
            respwanpointObj.transform.parent    = stageContainer_T;
            respwanpointObj.transform.localPosition = vect3;

            respawnPoints.Add(respwanpointObj.transform);
        });

    }
    
    public void SetCamera()
    {
        gamePlayerCameraControl                     = PrefabLoader.Load<GamePlayerCameraControl>(PrefabID.GamePlayerCameraControl_Prefab, cameraContainer_T);
        gamePlayerCameraControl.Setup(mainPlayerControl, stage);
    }
    
    public void SetPlayers()
    {
        playerControls  = new Dictionary<int, PlayerControl>();

        match.players.ForEach( (player) =>
        {
            PlayerControl playerControl     = PrefabLoader.Load<PlayerControl>(PrefabID.PlayerControl_Prefab, playerContainer_T);

            player.playerControl            = playerControl;

            playerControl.Setup(match, player);

            // Dictionary.Add throws if two players share a searchKey.
            playerControls.Add(player.searchKey, playerControl);

            // If several players are marked isMe, the last one wins. If none is, mainPlayerControl
            // keeps its old value.
            if (player.isMe)
            {
                mainPlayerControl           = playerControl;
            }
        });
    }
    
    public void ReorderPlayers()
    {
        // Sorts match.players in place by ascending order.
        match.players.Sort((x, y) =>
        {
            return x.order.CompareTo(y.order);
        });
        
        int idx     = 0;
        
        for (int i = 0; i < match.players.Count; i++)
        {
            // Players are spaced 2 units apart from 17.5 down: the 1st goes to 17.5, the 2nd to
            // 15.5, the 3rd to 13.5. idx always equals i.
            match.players[i].playerControl.physicsControl.localX     = 17.5f - (idx * 2f);
            idx++;
        }
    }
    
    public void RaceStart()
    {
        // The flag makes repeat calls do nothing, so the music and running start only once.
        if(!match.isRaceStarted)
        {
            match.isRaceStarted = true;
            
            AudioManager.bgm.Play(BgmIds.BATTLE_LOOP, 0.0f);
            
            match.players.ForEach((player) =>
                                  {
                // Players not in STANDBY keep their current action and acceleration.
                if (player.playerControl.currentActionManagerType == ActionManager.Type.STANDBY)
                {
                    player.characterData.ResetAccelearation();
                    player.playerControl.SetActionManage(ActionManager.Type.RUNNING, 0f);
                }
            });
        }
    }
    
    public void PlayerActionFire()
    {
        if (match.isRaceStarted)
        {
            mainPlayerControl.ActionFire();
        }
    }
    
    public void PlayerItemFire()
    {
        if (match.isRaceStarted)
        {
            mainPlayerControl.ItemFire();
        }
    }
    
    public void PlayerUseSkill()
    {
        if (match.isRaceStarted)
        {
            mainPlayerControl.UseSkill();
        }
    }
}
