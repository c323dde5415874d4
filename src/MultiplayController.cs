/*
 * Wraps PUN for the rest of the game: a lazily created singleton subscribes to
 * PhotonNetwork.OnEventCall and to the PUN callbacks it receives by method name. It forwards
 * connection, room, player and custom-event changes to every registered PhotonBase handler.
 * Handlers join the shared dictionary from their own constructor and leave it through
 * PhotonBase.Destroy. Each broadcast works on a snapshot, so a handler may unregister or create
 * another handler during dispatch. Static helpers read connection, friend and room state straight
 * from PhotonNetwork, returning empty values instead of null outside a room. Connect must run
 * first so the player name that isPlayerNameReady checks is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


public class MultiplayController : Photon.MonoBehaviour
{
    /// <summary>
    /// Set only by the instance getter; stays null until the first static call that goes through
    /// instance, such as AddPhotonHandler.
    /// </summary>
    static MultiplayController _instance;

    /// <summary>
    /// SQL-type lobby used both by Connect and by room creation in TeamCreateHandler, so rooms
    /// created there are listed in the lobby this client joins.
    /// </summary>
    public static TypedLobby sqlLobby = new TypedLobby("rsLobby", LobbyType.SqlLobby);

    /// <summary>
    /// Data set to broadcast to all users and room interested
    /// </summary>
    public static string[] roomPropsInLobby = new string[] {
        "C0","C1","C2","C3","C4",
        "invitation",
        "publicGame"
    };

    public static MultiplayController instance
    {
        get
        {
            if (_instance == null)
            {
                // Creating the object here means the controller exists as soon as any handler
                // registers. Init is called only on this path, so a MultiplayController added some
                // other way does not subscribe to OnEventCall.
                _instance = new GameObject("[MultiplayController]") { transform = { localPosition = Vector3.zero, localScale = Vector3.one } }.AddComponent<MultiplayController>();
                _instance.Init();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 是否连上服务器
    /// </summary>
    public static bool isOnline
    {
        get
        {
            return PhotonNetwork.connectedAndReady;
        }
    }

    /// <summary>
    /// 在线好友列表
    /// </summary>
    public static List<FriendInfo> onlineFriends
    {
        get
        {
            return PhotonNetwork.Friends;
        }
    }

    /// <summary>
    /// 通过User获取FriendInfo
    /// </summary>
    public static FriendInfo GetFriendInfo(Data.BaseUser baseUser)
    {
        if (onlineFriends == null)
        {
            return null;
        }
        foreach (FriendInfo info in onlineFriends)
        {
            // Friends are matched by comparing FriendInfo.Name with baseUser.searchKey as text;
            // null means the friend list has not arrived yet or no entry matched.
            if (info.Name == baseUser.searchKey.ToString())
            {
                return info;
            }
        }


        return null;
    }

    public static RoomInfo GetRoomInfoFromFriends(Data.BaseUser baseUser)
    {
        FriendInfo info = GetFriendInfo(baseUser);
        if (info == null)
        {
            return null;
        }
        // A friend counts only when Photon reports them inside a named room. That name is then
        // looked up in the current lobby room list, so a room missing from the list also yields
        // null.
        if (!info.IsInRoom || string.IsNullOrEmpty(info.Room))
        {
            return null;
        }

        foreach (var room in roomList)
        {
            if (room.name == info.Room)
            {
                return room;
            }
        }

        return null;
    }

    /// <summary>
    /// 房间列表
    /// </summary>
    public static List<RoomInfo> roomList
    {
        get
        {
            // GetRoomList is read twice. The result is always a new list, empty when PUN has none,
            // so callers can iterate or change it freely.
            if (PhotonNetwork.GetRoomList() == null)
            {
                return new List<RoomInfo>();
            }
            return PhotonNetwork.GetRoomList().ToList();
        }
    }

    /// <summary>
    /// 消息处理器集合
    /// </summary>
    Dictionary<string, PhotonBase> photonHandlers = new Dictionary<string, PhotonBase>();

    /// <summary>
    /// Subscribes the raw event callback. OnDestroy removes it again, which works because delegates
    /// built from the same method on the same instance compare equal.
    /// </summary>
    void Init()
    {
        PhotonNetwork.OnEventCall += new PhotonNetwork.EventCallback(EventCallBackHandler);
    }

    void OnDestroy()
    {
        PhotonNetwork.OnEventCall -= new PhotonNetwork.EventCallback(EventCallBackHandler);
    }

    /// <summary>
    /// 连接服务器之后，可以使用这个属性来判断是否玩家改名完成，以决定是否可以玩游戏
    /// </summary>
    public static bool isPlayerNameReady
    {
        get
        {
            if (PhotonNetwork.connectionState != ConnectionState.Connected)
            {
                return false;
            }

            if (Game.runtimeData.user == null)
            {
                return false;
            }

            // Both the player object's name and PhotonNetwork.playerName must equal the user's key
            // text, the values Connect writes. Only then do the team handlers go on to create or
            // join a room.
            return PhotonNetwork.player.name == Game.runtimeData.user.searchKeyObject.key.ToString()
            && PhotonNetwork.playerName == Game.runtimeData.user.searchKeyObject.key.ToString();
        }
    }

    /// <summary>
    /// 房间名
    /// </summary>
    public static string roomId
    {
        get
        {
            if (!isInRoom)
            {
                return string.Empty;
            }

            return PhotonNetwork.room.name;
        }
    }

    /// <summary>
    /// 是否已经处于房间中
    /// </summary>
    public static bool isInRoom
    {
        get
        {
            if (PhotonNetwork.room == null)
            {
                return false;
            }

            return true;
        }
    }


    /// <summary>
    /// 是否当前是房主
    /// </summary>
    public static bool isMaster
    {
        get
        {
            if (!isInRoom)
            {
                return false;
            }

            if (!PhotonNetwork.isMasterClient)
            {
                return false;
            }

            return true;
        }
    }

    public static PhotonPlayer master
    {
        get
        {
            if (!isInRoom)
            {
                return null;
            }

            return PhotonNetwork.masterClient;
        }
    }

    /// <summary>
    /// 房间中的其他玩家列表
    /// </summary>
    public static PhotonPlayer[] roommates
    {
        get
        {
            // Outside a room this gives an empty array rather than null, so the loops in GetPlayer
            // and KickRoommate need no null check.
            if (isInRoom && PhotonNetwork.otherPlayers != null)
            {
                return PhotonNetwork.otherPlayers;
            }


            return new PhotonPlayer[0];
        }
    }

    /// <summary>
    /// Checks the local player first and then the others, so events this client raises to
    /// ReceiverGroup.All find a sender and reach local handlers too. Returns null for an ID that is
    /// in neither.
    /// </summary>
    protected static PhotonPlayer GetPlayer(int playerId)
    {
        if (playerId == PhotonNetwork.player.ID)
        {
            return PhotonNetwork.player;
        }

        foreach (var roommate in roommates)
        {
            if (playerId == roommate.ID)
            {
                return roommate;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches only other players by name; the local player is never returned.
    /// </summary>
    protected static PhotonPlayer GetPlayer(string searchKey)
    {
        foreach (var roommate in roommates)
        {
            if (searchKey == roommate.name)
            {
                return roommate;
            }
        }

        return null;
    }

    public static void AddPhotonHandler(PhotonBase photonBase)
    {
        // Dictionary.Add throws on a repeated guid. PhotonBase gives each instance a fresh Guid,
        // so each handler registers once.
        instance.photonHandlers.Add(photonBase.guid, photonBase);
    }

    public static void RemovePhotonHandler(PhotonBase photonBase)
    {
        instance.photonHandlers.Remove(photonBase.guid);
    }

    /// <summary>
    /// Returns a copy so callbacks may add or remove handlers while a broadcast is running. A
    /// handler removed mid-broadcast still receives the current event, because the copy was taken
    /// first.
    /// </summary>
    List<PhotonBase> GetHandlers()
    {
        List<PhotonBase> result = new List<PhotonBase>();
        foreach (var handler in photonHandlers.ToList())
        {
            if (handler.Value == null)
            {
                // Iterating over a copy lets a null entry be removed here without aborting the
                // dispatch.
                photonHandlers.Remove(handler.Key);
                continue;
            }

            result.Add(handler.Value);
        }

        return result;
    }

    void EventCallBackHandler(byte eventCode, object eventContent, int senderId)
    {
        var eventId = (int)eventCode;
        var message = (string)eventContent;
        // Events whose sender ID is not found in the room are dropped. Otherwise the byte code is
        // cast back to PackageType and the content to string, the payload type RpcSend and
        // PrivateRpcSend send, and every handler receives it.
        var sender = GetPlayer(senderId);
        if (sender != null)
        {
            GetHandlers().ForEach((PhotonBase photonBase) =>
            {
                photonBase.OnPackageReceived(sender, (PhotonBase.PackageType)eventId, message);
            });
        }
    }

    /// <summary>
    /// 如果自己是房主，可以把房间里的其他人踢出房间
    /// </summary>
    public static void KickRoommate(int playerId)
    {
        // Only the master client acts here, so for anyone else the call does nothing; an ID
        // matching no roommate also does nothing.
        if (isMaster)
        {
            roommates.ToList().ForEach((PhotonPlayer player) =>
            {
                if (player.ID == playerId)
                {
                    PhotonNetwork.CloseConnection(player);
                }
            });
        }
    }

    //photon

    /// <summary>
    /// 连接服务器成功，准备OK了
    /// </summary>
    void OnConnectedToPhoton()
    {

        // PUN calls this and the callbacks below by method name on MonoBehaviours. Each one only
        // turns the PUN event into a PhotonBase status or player call and passes it to every
        // registered handler.
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnPhotonStatusChanged(PhotonBase.PhotonStatus.CONNECTED);
        });
    }

    /// <summary>
    /// 与服务器正常断开
    /// </summary>
    void OnDisconnectedFromPhoton()
    {

        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnPhotonStatusChanged(PhotonBase.PhotonStatus.DISCONNECTED);
        });

    }

    /// <summary>
    /// 连接失败，需要发出警告
    /// </summary>
    void OnFailedToConnectToPhoton(ExitGames.Client.Photon.StatusCode status)
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnPhotonStatusChanged(PhotonBase.PhotonStatus.CONNECT_FAIL);
        });
    }

    /// <summary>
    /// 自己创建房间成功
    /// </summary>
    void OnCreatedRoom()
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnRoomStatusChanged(PhotonBase.RoomStatus.CREATED);
        });
    }

    /// <summary>
    /// 自己成功加入房间
    /// </summary>
    void OnJoinedRoom()
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnRoomStatusChanged(PhotonBase.RoomStatus.JOINED);
        });

    }

    /// <summary>
    /// 离开房间成功
    /// </summary>
    void OnLeftRoom()
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnRoomStatusChanged(PhotonBase.RoomStatus.LEFT);
        });
    }

    /// <summary>
    /// 创建房间失败
    /// </summary>
    void OnPhotonCreateRoomFailed()
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnRoomStatusChanged(PhotonBase.RoomStatus.CREATE_FAIL);
        });
    }

    /// <summary>
    /// 找不到房间，无法加入随机房间
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnRoomStatusChanged(PhotonBase.RoomStatus.JOIN_FAIL);
        });
    }

    /// <summary>
    /// 对方玩家加入游戏
    /// </summary>
    /// <param name="player">Player.</param>
    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnNewPlayerJoined(player);
        });

    }

    /// <summary>
    /// 对方玩家离开游戏
    /// </summary>
    /// <param name="player">Player.</param>
    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnPlayerLeft(player);
        });
    }

    /// <summary>
    /// 当前房间的Master换掉了
    /// </summary>
    /// <param name="newMaster">New master.</param>
    void OnMasterClientSwitched(PhotonPlayer newMaster)
    {
        GetHandlers().ForEach((PhotonBase photonBase) =>
        {
            photonBase.OnMasterClientChanged(newMaster);
        });
    }

    #region UnhandledRoomSystemMessages
    /// <summary>
    /// These PUN callbacks are received but not forwarded; room-list changes are read on demand
    /// through roomList instead.
    /// </summary>
    void  OnJoinedLobby()
    {
    }

    void  OnLeftLobby()
    {
    }

    void  OnReceivedRoomList()
    {
    }

    void  OnReceivedRoomListUpdate()
    {
    }

    void  OnPhotonJoinRoomFailed()
    {
    }
    #endregion

    #region  SafetyProperties

    /// <summary>
    /// 试图获取 string 型房间信息
    /// </summary>
    public static bool TryGetRoomStringProperty(string key, out string value, string defaultString = "")
    {
        object heapObject;
        // The key must exist in the current room's custom properties; otherwise value takes the
        // default and false is returned.
        if (isInRoom && PhotonNetwork.room.customProperties.TryGetValue(key, out heapObject))
        {
            try
            {
                // A cast from a stored null succeeds and returns true with a null value, which is
                // why GetRoomInvitations checks for null separately.
                value = (string)heapObject;
                return true;
            }
            catch (System.Exception)
            {
            }
        }
        value = defaultString;
        return false;
    }

    /// <summary>
    /// 试图获取 int 型房间信息
    /// </summary>
    public static bool TryGetRoomIntProperty(string key, out int value, int defaultValue = 0)
    {
        object heapObject;
        if (isInRoom && PhotonNetwork.room.customProperties.TryGetValue(key, out heapObject))
        {
            try
            {
                // Unboxing needs the exact stored type. A value stored as another numeric type
                // throws InvalidCastException, is caught, and falls through to the default with
                // false. The float and bool readers below behave the same way.
                value = (int)heapObject;
                return true;
            }
            catch (System.Exception)
            {
            }
        }
        value = defaultValue;
        return false;
    }

    /// <summary>
    /// 试图获取 float 型房间信息
    /// </summary>
    public static bool TryGetRoomFloatProperty(string key, out float value, float defaultValue = 0)
    {
        object heapObject;
        if (isInRoom && PhotonNetwork.room.customProperties.TryGetValue(key, out heapObject))
        {
            try
            {
                value = (float)heapObject;
                return true;
            }
            catch (System.Exception)
            {
            }
        }
        value = defaultValue;
        return false;
    }

    /// <summary>
    /// 试图获取 bool 型房间信息
    /// </summary>
    public static bool TryGetRoomBoolProperty(string key, out bool value, bool defaultValue = false)
    {
        object heapObject;
        if (isInRoom && PhotonNetwork.room.customProperties.TryGetValue(key, out heapObject))
        {
            try
            {
                value = (bool)heapObject;
                return true;
            }
            catch (System.Exception)
            {
            }
        }
        value = defaultValue;
        return false;
    }




    #endregion

    /// <summary>
    /// 处于房间中的时候，获取全部的邀请信息
    /// </summary>
    public static List<Data.GameInvitation> GetRoomInvitations()
    {
        List<Data.GameInvitation> result = new List<Data.GameInvitation>();
        string invitationPackage = string.Empty; 
        if (TryGetRoomStringProperty("invitation", out invitationPackage) && invitationPackage != null)
        {
            // Splits the package written by TeamCreateHandler.GetInvitationCollectionPackage on
            // '|'. An empty package still splits into one empty string, so one GameInvitation is
            // built from it.
            var invitations = invitationPackage.Split('|');
            if (invitations != null)
            {
                foreach (var package in invitations)
                {
                    result.Add(new Data.GameInvitation(package));
                }
            }

        }

        return result;
    }

    /// <summary>
    /// 连接服务器（内部调用，非游戏去调用）
    /// </summary>
    public static void Connect(Data.User user)
    {
        // Both name fields are set from the user key before connecting, which is what
        // isPlayerNameReady later compares against.
        PhotonNetwork.player.name = user.searchKeyObject.key.ToString();
        PhotonNetwork.playerName = user.searchKeyObject.key.ToString();
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.lobby = sqlLobby;
        // JoinLobby is requested right after ConnectToMaster without waiting for the connection.
        // autoJoinLobby with the same sqlLobby also enters that lobby once the master connection
        // is up.
        PhotonNetwork.ConnectToMaster(Game.runtimeData.photonServerAddress, 4530, string.Empty, "1.0");
        PhotonNetwork.JoinLobby(sqlLobby);
    }

    /// <summary>
    /// 断开服务器
    /// </summary>
    public static void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }


}
