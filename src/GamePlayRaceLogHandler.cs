using System.Collections.Generic;
using System;
using UnityEngine;

//this script check the flow of game - disconenctted; everyone ready, etc according to the packages
public class GamePlayRaceLogHandler : PhotonBase
{
    public Data.Match match;
    public Action<int, int> onEmotionRecieved;
    private Action<int, int> onApiResultReturn;

    private Action onResultFail;

    public int expAdd = 0;

    public int coinAdd = 0;

    public BattleResult battleResult;

    public GamePlayRaceLogHandler(Data.Match match, Action<int,int> onApiResultReturn, Action onResultFail)
    {
        this.onApiResultReturn = onApiResultReturn;
        this.onResultFail = onResultFail;
        this.match = match;
    }

    public override void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message)
    {
        if(packageType == PackageType.RACE_COMPLETE)
        {
            string[] racerResult = message.Split('|');

            if(racerResult.Length == 2)
            {
                int searchKey = 0;
                float finishRealTimeMs = 0;
                if(int.TryParse(racerResult[0],out searchKey) && float.TryParse(racerResult[1],out finishRealTimeMs))
                {
                    Data.Player player = match.GetPlayerBySearchKey(searchKey);
                    if(player != null)
                    {
                        if(!match.goalResults.ContainsKey(searchKey))
                        {
                            TimeSpan rankSeconds = new TimeSpan(0, 0, 0, 0, Mathf.CeilToInt(finishRealTimeMs));
                            match.goalResults.Add(searchKey, new Data.Match.GoalResult(searchKey, finishRealTimeMs));
                        }
#if VALIDATION    && !LIBRARY
                        else
                        {
                            BattleLogger.DoLog("finished by " + searchKey);
                        }
#endif
                    }
                }
            }
        }
        else if(packageType == PackageType.RACE_COMPLETE_API)
        {

            HTTP.ResultObj res = new HTTP.ResultObj(message);
            if(res.result == "1")
            {
                SendAIPredictionResult();
                battleResult = new BattleResult(MiniJSON.Json.Serialize(res.data));
                Game.runtimeData.UpdateUser(battleResult.user);
                expAdd = battleResult.exp;
                coinAdd = battleResult.coins;

                //update order for race complete page
                match.goalResults[battleResult.user.searchKey].order = battleResult.order;

                onApiResultReturn(battleResult.exp, battleResult.coins);
            }
            else
            {
                onResultFail();
										}
        }
        else if(packageType == PackageType.LOBBY_EMOTION)
        {
            int emotionId = 0;
            if(int.TryParse(message,out emotionId))
            {
                OnEmotionReceived(sender.ID, emotionId);
            }
        }
    }

    public void SendAiFinish(Data.Player player, double totalTime)
    {
        RpcSend(PackageType.RACE_COMPLETE, player.searchKey + "|" + totalTime, true);
    }

    private void SendAIPredictionResult()
    {
        bool isHumanAllDone = true;
        List<Data.Player> aiUnreachGoalList = new List<Data.Player>();
        if (MultiplayController.isMaster)
        {
            foreach (Data.Player racer in match.players)
            {
                if (!racer.isMe)
                {
                    if (!racer.isAI && !racer.playerControl.physicsControl.isFinished)
                    {
                        isHumanAllDone = false;
                    }
                    if (racer.isAI && !racer.playerControl.physicsControl.isFinished)
                    {
                        aiUnreachGoalList.Add(racer);
                    }
                }
            }

            if (isHumanAllDone)
            {
                foreach (Data.Player ai in aiUnreachGoalList)
                {
                    float pastMs = (float)match.raceStartTime.GetTimeSpanFromNow().TotalMilliseconds;
                    float predictTotalTime = pastMs + ((pastMs / ai.currentTrackX) * ((Game.GetActivity().playgroundControl.stage.trackTotalLength) - ai.currentTrackX));
                    SendAiFinish(ai, predictTotalTime);
                }
            }
        }
    }

    public void SendEmotion(int emotionId)
    {
        RpcSend(PackageType.LOBBY_EMOTION, ((int)emotionId).ToString());
        OnEmotionReceived(PhotonNetwork.player.ID, emotionId);
    }
    public void OnEmotionReceived(int playerId, int emotionId)
    {
        if (onEmotionRecieved != null)
        {
            onEmotionRecieved(playerId, emotionId);
        }
    }

    public override void OnPhotonStatusChanged(PhotonStatus photonStatus)
    {

    }
    public override void OnRoomStatusChanged(RoomStatus roomStatus)
    {

    }

    public override void OnPlayerLeft(PhotonPlayer player)
    {
        
    }

    public override void OnNewPlayerJoined(PhotonPlayer player)
    {
      
    }

    public override void OnMasterClientChanged(PhotonPlayer newMaster)
    {
  
    }

    public class BattleResult : JsonObject
    {
        public ApiJson.GameApi.User user;
        public int exp = 0;
        public int coins = 0;
        public int leaguePointAdd = 0;
        public bool isPrivateRoom;
        public bool isRankingAvailable = true;
        public int order = -1;
        public BattleResult(string jsonString) : base(jsonString) { }
        public BattleResult(Dictionary<string, object> jsonObject) : base(jsonObject) { }
        public override void DeserializeFromDict(Dictionary<string, object> dict)
        {
            user = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);
            TryGetInt("exp", out exp);
            TryGetInt("coins", out coins);
            TryGetInt("rankScore", out leaguePointAdd);
            TryGetBool("isRankAvailable", out isRankingAvailable);
            TryGetInt("order", out order);
            isPrivateRoom = !isRankingAvailable;
        }

        public override Dictionary<string, object> SerializeToDict()
        {
            return new Dictionary<string, object>();
        }
    }

}
