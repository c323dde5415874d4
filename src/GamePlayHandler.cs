using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System;

//this script check the health of game - disconenctted; everyone ready, etc according to the packages
public class GamePlayHandler : PhotonBase
{
    private Action onDisconnected;
    public Action onRaceDone;

    //will be invoked before level2 show
    public Action onShowFinish;
    private Action<int> onCountDown;
    static int counter = 0;

    public enum Phase
    {
        LOADING,
        GAMEPLAY
    }
    private Phase currentPhase = Phase.LOADING;
    
    float elapsedTime;
    
    ITime startLoadingTime;
    private int gameStartCounter = 10;
    private float updateInterval = 3;

    public List<string> ranHash = new List<string>();

    public GamePlayHandler(Action<int> onCountDown,Action onDisconnected,Action onShowFinish,Action onRaceDone)
    {
        this.onDisconnected = onDisconnected;
        this.onRaceDone = onRaceDone;
        this.onCountDown = onCountDown;
        this.onShowFinish = onShowFinish;
    }

  

    public Data.Match match
    {
        get
        {
            return Data.Match.GetCurrentMatch();
        }
    }

    public void Disconnected()
    {
        if (!MultiplayController.isInRoom)
        {
            Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BattleRacingDiscounnected, string.Empty);
            if (!match.isDisconnected)
            {
                match.isDisconnected = true;
                foreach (Data.Player player in match.players)
                {
                    if (player != null)
                    {
                        if (player.playerControl != null)
                        {
                            if (player.playerControl.physicsControl != null)
                            {
                                player.playerControl.physicsControl.Freeze();
                            }
                        }
                    }
                }
                onDisconnected();
                Destroy();
            }
        }
    }

    public void OnFixedUpdate()
    {

        if (currentPhase == Phase.LOADING)
        {
            if (startLoadingTime == null)
            {
                startLoadingTime = new ITime();
            }
            //check time out
            else if (startLoadingTime.GetSecondFromNow() > 30)
            {
                if (MultiplayController.isInRoom)
                {
                    Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BattleLoadingDiscounnected, "No Response", null, 0);
                    PhotonNetwork.LeaveRoom();
                }
                else
                {
                    Disconnected();
                }
            }
            else if (MultiplayController.isInRoom==true && gameStartCounter>5 && match.me.isLoadingCompleted==true)
            {
                if (elapsedTime >= updateInterval)
                {
                    elapsedTime = 0;
                    PingLoadingComplete();
                }
                else
                {
                    elapsedTime += Time.deltaTime;
                }
            }
        }
        else
        {
            //send sync package only in race
            if (elapsedTime >= updateInterval)
            {
                elapsedTime = 0;
                SendSyncPackage();
            }
            else
            {
                elapsedTime += Time.deltaTime;
            }
        }
    }

    public void PingLoadingComplete()
    {
        RpcSend(PackageType.LOADING, 100.ToString(), false);
    }

    public override void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message)
    {
       

        if (match.isDisconnected)
        {
            return;
        }

        Data.Player player = match.GetPlayerBySearchKey(new GameSearchKey(sender.name).key);

        if (player == null)
        {
            return;
        }

        if (!player.isInRoom)
        {
#if VALIDATION    && !LIBRARY
            BattleLogger.DoLog("receive package from unwelcome guy " + sender.name);
#endif
            return;
        }

        if(currentPhase == Phase.LOADING && packageType == PackageType.GAME_START)
        {

            if(int.TryParse(message, out gameStartCounter))
            {
                startLoadingTime = new ITime();
                if(gameStartCounter == 5)
                {
                    match.isRaceLoadCompleted = true;
                }
                if (gameStartCounter == 0)
                {
                    match.raceStartTime = new ITime();
                    match.isRaceStarted = true;
                    currentPhase = Phase.GAMEPLAY;
                }
                onCountDown(gameStartCounter);
            }
        }

        //not ready at all
        if (player.playerControl == null)
        {
            return;
        }

        if (packageType == PackageType.GAME_SYNC)
        {
            if (string.IsNullOrEmpty(message)) { return; }
            if (match.isRaceStarted)
            {
                RunSyncPackage(player, message);
            }
        }
        else if (packageType == PackageType.GAME_EVENT)
        {
            if (string.IsNullOrEmpty(message)) { return; }
            RunPlayerEvent(player, message);
        }
        else if (packageType == PackageType.RACE_COMPLETE_API)
        {
            match.isRaceStarted = false;
            Destroy();
        }
    }

    public void SendSyncPackage()
    {
        if (currentPhase == Phase.LOADING)
        {
            return;
        }
        if (!match.isRaceStarted)
        {
            return;
        }

        if (match.isDisconnected)
        {
            return;
        }

        List<string> packageList = new List<string>();

        foreach (Data.Player player in match.players)
        {
            if (player.isMe || (player.isAI && MultiplayController.isMaster))
            {
                packageList.Add(player.playerControl.GetSyncPackage().GetPackage());
            }
        }


        // we create sync message as [package:package];[package:package]...
        RpcSend(PackageType.GAME_SYNC, string.Join(";", packageList.ToArray()), false);
    }

    public void SendAiFinish(Data.Player player)
    {
        if (currentPhase == Phase.LOADING)
        {
            return;
        }
        RpcSend(PackageType.RACE_COMPLETE, player.searchKey + "|" + match.raceStartTime.GetTimeSpanFromNow().TotalMilliseconds, true);
    }

    private void RunSyncPackage(Data.Player sender,string syncPackageCollection)
    {
        if (currentPhase == Phase.LOADING)
        {
            return;
        }

        string[] syncPackages = syncPackageCollection.Split(';');

        if (syncPackages != null && syncPackages.Length > 0)
        {
            foreach (string syncPackageStr in syncPackages)
            {
                SyncPackage syncPackage = new SyncPackage(syncPackageStr);
                if (syncPackage != null)
                {
                    if (syncPackage.isValid) 
                    {
                        if (sender.isMasterClient && syncPackage.player.isAI)
                        {
                            syncPackage.player.playerControl.ApplySyncPackage(syncPackage);
                        }
                        else
                        {
                            if (sender.searchKey == syncPackage.player.searchKey)
                            {
                                syncPackage.player.playerControl.ApplySyncPackage(syncPackage);
                            }
                        }
                    }
#if VALIDATION    && !LIBRARY
                    else
                    {
                        BattleLogger.DoLog("receive invalid sync package from "+syncPackage.player.searchKey);
                    }
#endif
                }
#if VALIDATION    && !LIBRARY
                else
                {
                    BattleLogger.DoLog("receive invalid sync package");
                }
#endif 
            }
        }
    }

    public void RpcSimplePlayerEvent(Data.Player player, EventPackageType eventType)
    {
        EventPackage eventPackage = new EventPackage(player, eventType);
        RpcFullPlayerEvent(eventPackage);
    }

    public void RpcFullPlayerEvent(EventPackage eventPackage)
    {

        // AI control by master client and send to all
        if (eventPackage.player.isAI && MultiplayController.isMaster && match.me.isOnTrack)
        {
            RpcSend(PackageType.GAME_EVENT, eventPackage.GetPackage(), true);// if i am master, AI is for me too!
        }

        // send to AI
        else if (!eventPackage.player.isAI)
        {
            switch (eventPackage.eventType)
            {
                case EventPackageType.ITEM_GET:
                case EventPackageType.ITEM_FIRE:
                    if (eventPackage.playerItemData != null && eventPackage.playerItemData.type == ItemType.Shield)
                    {
                        RpcSend(PackageType.GAME_EVENT, eventPackage.GetPackage(), false);
                        RunPlayerEvent(match.me, eventPackage);
                    }
                    else
                    {
                        RpcSend(PackageType.GAME_EVENT, eventPackage.GetPackage(), true);
                    }
                    break;
                default:
                    RpcSend(PackageType.GAME_EVENT, eventPackage.GetPackage(), false);
                    RunPlayerEvent(match.me, eventPackage);
                    break;
            }
        }
    }

    public void RunPlayerEvent(Data.Player player, string eventPackageString)
    {
        EventPackage eventPackage = new EventPackage(eventPackageString);
        if (eventPackage.isValid)
        {
            if (ranHash.Count == 0 || (ranHash.Count>0 && ranHash[ranHash.Count - 1] != eventPackage.uniqueHash))
            {
                ranHash.Add(eventPackage.uniqueHash);
                RunPlayerEvent(player, eventPackage);
            }
            else
            {
#if VALIDATION    && !LIBRARY
                BattleLogger.DoLog("package already run " + eventPackageString);
#endif
            }
        }
#if VALIDATION    && !LIBRARY
        else
        {
            BattleLogger.DoLog("eventPackage is not valid "+ eventPackageString);
        }
#endif
    }

    public void RunPlayerEvent(Data.Player player, EventPackage eventPackage)
    {
        //sender is master, event is for ai
        if (player.searchKey == eventPackage.player.searchKey || (eventPackage.player.isAI && player.isMasterClient))
        {
            eventPackage.player.playerControl.AddEventPackage(eventPackage);
        }
#if VALIDATION    && !LIBRARY
        else
        {
            BattleLogger.DoLog("invalid event: " + player.searchKey + "|" + eventPackage.player.searchKey);
        }
#endif
    }

    public override void OnPhotonStatusChanged(PhotonStatus photonStatus)
    {
        switch (photonStatus)
        {
            case PhotonStatus.DISCONNECTED:
            case PhotonStatus.CONNECT_FAIL:
                Disconnected();
                break;
        }
    }
    public override void OnRoomStatusChanged(RoomStatus roomStatus)
    {
        switch (roomStatus)
        {
            case RoomStatus.LEFT:
                Disconnected();
                break;
        }
    }

    public override void OnPlayerLeft(PhotonPlayer player)
    {
        Data.Player leftPlayer = match.GetPlayerBySearchKey(new GameSearchKey(player.name).key);

        if(leftPlayer != null)
        {
            leftPlayer.isDisconnected = true;

            //prevent player leave before AIDataInitialize()
            leftPlayer._isAI = true;    
        }

        // player left should make AI
    }

    public override void OnNewPlayerJoined(PhotonPlayer player)
    {

    }

    public override void OnMasterClientChanged(PhotonPlayer newMaster)
    {
    }

    public bool TryGetPlayerProperty<T>(Data.Player player,PlayerPropertyType propertyType, out T value, T defaultValue = default(T))
    {
        if (match.players.Exists(x => x.searchKey == player.searchKey))
        {
            return player.TryGetProperty<T>(propertyType, out value, defaultValue);
        }
        else
        {
            value = defaultValue;
            return false;
        }
    }

    public void SetMyProperty(PlayerPropertyType propertyType, object value)
    {
        Hashtable hash = new Hashtable();
        hash.Add(propertyType.ToString(), value);
        PhotonNetwork.player.SetCustomProperties(hash);
    }
}
