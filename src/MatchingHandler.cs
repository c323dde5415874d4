using UnityEngine;
using ExitGames.Client.Photon;
using System;

public class MatchingHandler : PhotonBase
{
    public enum Mode 
    {
        JOIN_ROOM,
        WAIT_JOIN_RESPONSE,
        WAIT_MATCH_RESPONSE,
        DONE
    }

    private Mode mode = Mode.JOIN_ROOM;
    private bool isCancel = false;

    private Action<Data.Match> onMatchComplete;
    private Action<bool> onMatchFail;

    private int joinRoomTry = 0;

    public int currentMinPoint = 0;
    public int currentMaxPoint = 0;

    public int times = 0;

    public MatchingHandler(Action<Data.Match> onMatchComplete, Action<bool> onMatchFail)
    {
        this.onMatchComplete = onMatchComplete;
        this.onMatchFail = onMatchFail;
        currentMinPoint = 0;
        currentMaxPoint = 0;
        joinRoomTry = 0;
        times = 0;
        JoinRoomLoop();
    }

    public void CancelAndQuit(bool isForceCancel){
        isCancel = true;
        mode = Mode.DONE;
        Destroy();
        if (MultiplayController.isInRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        onMatchFail(isForceCancel);
    }

    private void JoinRoomLoop()
    {
        if (isCancel)
        {
            return;
        }

        mode = Mode.JOIN_ROOM;

        joinRoomTry++;

        if(joinRoomTry > 3)
        {
            CancelAndQuit(false);
            return;
        }

        if (PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            if (MultiplayController.isPlayerNameReady)
            {
                if (MultiplayController.isInRoom)
                {
                    PhotonNetwork.LeaveRoom();
                    Common.RunDelayAction(() => { JoinRoomLoop(); }, 5f);
                }
                else
                {
                    if (PhotonNetwork.GetRoomList().Length > 0)
                    {
                        string sqlFilters = string.Format("C0 = 1 AND ((C1 < {0} AND C2 > {0}) OR C3 = 1)", Game.runtimeData.user.rank.currentPoint);
                        if(Game.runtimeData.config.normalGameEnabled)
                        {
                            if(Game.runtimeData.matchPref_isRankQuery)
                            {
                                sqlFilters = string.Format("C0 = 1 AND ((C1 < {0} AND C2 > {0}) OR C3 = 1) AND C4 = 1", Game.runtimeData.user.rank.currentPoint);
                            }
                            else
                            {
                                sqlFilters = string.Format("C0 = 1 AND C4 = 0");
                            }

                        }
                        PhotonNetwork.JoinRandomRoom(null, 4, MatchmakingMode.FillRoom, MultiplayController.sqlLobby, sqlFilters);
                    }
                    else
                    {
                        CreateRandomRoom();
                    }
                    mode = Mode.WAIT_JOIN_RESPONSE;
                }
            }
            else
            {
                Common.RunDelayAction(() => { JoinRoomLoop(); }, 5f);
            }
        }
        else if (PhotonNetwork.connectionState == ConnectionState.Connecting)
        {
            Common.RunDelayAction(() => { JoinRoomLoop(); }, 5f);
        }
        else
        {
            MultiplayController.Connect(Game.runtimeData.user);
            Common.RunDelayAction(() => { JoinRoomLoop(); }, 5f);
        }
    }

    private void CreateRandomRoom()
    {
        currentMinPoint = Game.runtimeData.user.rank.currentPoint - Game.runtimeData.matchPref_leaguePointsAdjust;
        currentMaxPoint = Game.runtimeData.user.rank.currentPoint + Game.runtimeData.matchPref_leaguePointsAdjust;
#if VALIDATION    && !LIBRARY
        BattleLogger.DoLog(string.Format("create room [{0},{1}]", currentMinPoint, currentMaxPoint));
#endif

        string roomName = Guid.NewGuid().ToString();
        Hashtable roomProps = new Hashtable()
        {
            {"publicGame",1},
            {"C0",1},
            {"C1",currentMinPoint},
            {"C2",currentMaxPoint},
            {"C3",0},
            {"C4",Game.runtimeData.matchPref_isRankQuery?1:0}
        };

        PhotonNetwork.CreateRoom(roomName, new RoomOptions() { maxPlayers = 4, customRoomProperties = roomProps, customRoomPropertiesForLobby = MultiplayController.roomPropsInLobby }, MultiplayController.sqlLobby);
    }

    public override void OnRoomStatusChanged(RoomStatus roomStatus)
    {
        if (mode == Mode.JOIN_ROOM) { return; }

        switch (roomStatus)
        {
            case RoomStatus.CREATED:
                mode = Mode.WAIT_MATCH_RESPONSE;
                Common.RunDelayAction(() => { AdjustPoints(); }, Game.runtimeData.matchPref_leaguePointsAdjustInterval);
                break;
            case RoomStatus.JOINED:
                mode = Mode.WAIT_MATCH_RESPONSE;
                RpcSend(PackageType.INIT, string.Empty);
                break;
            case RoomStatus.CREATE_FAIL:
                Common.RunDelayAction(() => { JoinRoomLoop(); }, 5f);
                break;
            case RoomStatus.JOIN_FAIL:
                CreateRandomRoom();
                break;
            case RoomStatus.LEFT:
                Common.RunDelayAction(() => { JoinRoomLoop(); }, 5f);
                break;
        }
    }

    private void AdjustPoints()
    {
        if (mode != Mode.WAIT_MATCH_RESPONSE || PhotonNetwork.room == null)
        {
            return;
        }

        times++;

        if(times < Game.runtimeData.matchPref_leaguePointsAdjustTimesLimit) {
            currentMinPoint = currentMinPoint - (Game.runtimeData.matchPref_leaguePointsAdjust * times);
            currentMaxPoint = currentMaxPoint + (Game.runtimeData.matchPref_leaguePointsAdjust * times);
        }

#if VALIDATION    && !LIBRARY
        BattleLogger.DoLog(string.Format("change point [{0},{1}]", currentMinPoint,currentMaxPoint));
#endif

        Room room = PhotonNetwork.room;


        Hashtable changeAttr = new Hashtable()
        {
            {"C1",currentMinPoint},
            {"C2",currentMaxPoint},
            {"C3", (times >= Game.runtimeData.matchPref_leaguePointsAdjustTimesLimit) ? (Game.runtimeData.matchPref_availableToAllAfterLimit) ? 1 : 0 : 0}
        };
        room.SetCustomProperties(changeAttr);

        //check if newly created
        Common.RunDelayAction(() =>{
            AdjustPoints();
        }, Game.runtimeData.matchPref_leaguePointsAdjustInterval);
    }

    public override void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message)
    {
        if (mode != Mode.WAIT_MATCH_RESPONSE) { return; }

        if (packageType == PackageType.MATCH_DATA)
        {
            mode = Mode.DONE;

            HTTP.ResultObj res = new HTTP.ResultObj(message);
            ApiJson.GameApi.BattleMatchResult battleMatchResponse = new ApiJson.GameApi.BattleMatchResult(MiniJSON.Json.Serialize(res.data));

            Data.Match match = new Data.Match(battleMatchResponse.roomId, battleMatchResponse.players, battleMatchResponse.tracks, battleMatchResponse.themeId);

            Game.runtimeData.lastLevel = Game.runtimeData.user.gameLevel.level;
            Game.runtimeData.lastExp = Game.runtimeData.user.gameLevel.accumlateExp;
            Game.runtimeData.lastLeaguePeakPoint = Game.runtimeData.user.rank.peakPoint;
            Destroy();
            onMatchComplete(match);
        }
    }

    public override void OnPhotonStatusChanged(PhotonStatus photonStatus)
    {
    }
    public override void OnNewPlayerJoined(PhotonPlayer player)
    {
    }
    public override void OnPlayerLeft(PhotonPlayer player)
    {
    }

    public override void OnMasterClientChanged(PhotonPlayer newMaster)
    {
    }
}
