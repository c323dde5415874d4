// Stand-in for Photon (PUN client and its server, in process): the PUN client API. Each operation reaches the
// in-process server (PhotonServer) and is answered on the next frame, the answer's callbacks sent as the engine
// sends messages (to every component that declares them), as a network round trip would be.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	public static EventCallback OnEventCall;
	public static bool autoJoinLobby;
	public static TypedLobby lobby;

	public static ConnectionState connectionState { get { return state; } }
	public static bool connectedAndReady { get { return state == Connected; } }
	public static PhotonPlayer player { get; private set; }
	public static Room room { get; private set; }
	public static List<FriendInfo> Friends { get; private set; }

	static readonly Queue<Action> answers = new Queue<Action>();
	static Pump pump;
	static double clock;
	static bool insideLobby, leaving;
	const ConnectionState Disconnected = ConnectionState.Disconnected, Connecting = ConnectionState.Connecting,
		Connected = ConnectionState.Connected, Disconnecting = ConnectionState.Disconnecting;
	static ConnectionState state;

	static PhotonNetwork()
	{
		Clear();
	}

	public static bool inRoom { get { return room != null && !leaving; } }

	public static bool isMasterClient { get { return room != null && room.masterId == player.ID; } }

	public static PhotonPlayer masterClient { get { return room == null ? null : room.players.Find(p => p.ID == room.masterId); } }

	public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray(); } }

	public static string playerName { get { return player.name; } set { player.name = value; } }

	// Server time in seconds, advanced by the engine's frames.
	public static double time
	{
		get
		{
			Start();
			return clock;
		}
	}

	static bool onMaster { get { return connectedAndReady && room == null; } }

	public static void ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		if (state != Disconnected)
		{
			return;
		}
		state = Connecting;
		Send(() =>
		{
			if (state != Connecting)
			{
				return;
			}
			if (!PhotonServer.Reaches(masterServerAddress))
			{
				state = Disconnected;
				Host.Broadcast("OnFailedToConnectToPhoton", StatusCode.ExceptionOnConnect);
				Host.Broadcast("OnDisconnectedFromPhoton");
				return;
			}
			state = Connected;
			Host.Broadcast("OnConnectedToPhoton");
			if (autoJoinLobby)
			{
				JoinLobby(lobby);
			}
		});
	}

	public static void Disconnect()
	{
		if (state == Disconnected)
		{
			return;
		}
		state = Disconnecting;
		Send(() =>
		{
			if (room != null)
			{
				PhotonServer.Leave(room, player);
			}
			LeftRoom();
			insideLobby = false;
			state = Disconnected;
			Host.Broadcast("OnDisconnectedFromPhoton");
		});
	}

	public static void JoinLobby(TypedLobby typedLobby)
	{
		if (!onMaster)
		{
			return;
		}
		lobby = typedLobby ?? new TypedLobby(string.Empty, LobbyType.Default);
		Send(() =>
		{
			if (onMaster)
			{
				insideLobby = true;
				Host.Broadcast("OnJoinedLobby");
				Host.Broadcast("OnReceivedRoomListUpdate");
			}
		});
	}

	public static void LeaveLobby()
	{
		if (!insideLobby)
		{
			return;
		}
		Send(() =>
		{
			insideLobby = false;
			Host.Broadcast("OnLeftLobby");
		});
	}

	public static RoomInfo[] GetRoomList()
	{
		return insideLobby && onMaster ? PhotonServer.List(lobby) : new RoomInfo[0];
	}

	public static void FindFriends(string[] friendsToFind)
	{
		if (!onMaster)
		{
			return;
		}
		Send(() =>
		{
			Friends = friendsToFind.Select(PhotonServer.Friend).ToList();
		});
	}

	public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		TypedLobby inLobby = typedLobby ?? lobby;
		Join(() => PhotonServer.Create(roomName ?? Guid.NewGuid().ToString(), roomOptions ?? new RoomOptions(), inLobby),
			"OnPhotonCreateRoomFailed", "OnCreatedRoom", "OnJoinedRoom");
	}

	public static void JoinRoom(string roomName)
	{
		Join(() =>
		{
			Room found = PhotonServer.Find(roomName);
			return found != null && found.open && !found.isFull ? found : null;
		}, "OnPhotonJoinRoomFailed", "OnJoinedRoom");
	}

	public static void JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
	{
		TypedLobby inLobby = typedLobby ?? lobby;
		Join(() => PhotonServer.FindRandom(expectedMaxPlayers, inLobby, sqlLobbyFilter), "OnPhotonRandomJoinFailed", "OnJoinedRoom");
	}

	// From the master server: the answer enters the room that find gives and sends joined, or sends failed when none.
	static void Join(Func<Room> find, string failed, params string[] joined)
	{
		if (!onMaster)
		{
			return;
		}
		Send(() =>
		{
			if (!onMaster)
			{
				return;
			}
			Room found = find();
			if (found == null)
			{
				Host.Broadcast(failed);
				return;
			}
			Enter(found);
			foreach (string message in joined)
			{
				Host.Broadcast(message);
			}
		});
	}

	public static void LeaveRoom()
	{
		if (!inRoom)
		{
			return;
		}
		leaving = true;
		Send(() =>
		{
			PhotonServer.Leave(room, player);
			LeftRoom();
			Host.Broadcast("OnLeftRoom");
			if (autoJoinLobby)
			{
				JoinLobby(lobby);
			}
		});
	}

	// Only the master client may make another actor's client leave.
	public static void CloseConnection(PhotonPlayer kickPlayer)
	{
		if (!inRoom || !isMasterClient || kickPlayer == player)
		{
			return;
		}
		Room from = room;
		Send(() => PhotonServer.Leave(from, kickPlayer));
	}

	// The server hears the event and sends it to its receivers (see PhotonServer.Raise).
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom)
		{
			return false;
		}
		PhotonServer.Raise(room, player, eventCode, eventContent, options ?? new RaiseEventOptions());
		return true;
	}

	// An event from the server for this client, answered on the next frame while the client is still in that room.
	internal static void Receive(Room from, byte eventCode, object eventContent, int senderId)
	{
		Send(() =>
		{
			if (room == from && OnEventCall != null)
			{
				OnEventCall(eventCode, eventContent, senderId);
			}
		});
	}

	static void Enter(Room joined)
	{
		PhotonServer.Join(joined, player);
		room = joined;
		insideLobby = false;
	}

	static void LeftRoom()
	{
		room = null;
		leaving = false;
		player.ID = -1;
	}

	static void Send(Action answer)
	{
		Start();
		answers.Enqueue(answer);
	}

	static void Start()
	{
		if (pump == null)
		{
			GameObject host = new GameObject("[Photon]");
			UnityEngine.Object.DontDestroyOnLoad(host);
			pump = host.AddComponent<Pump>();
		}
	}

	// Answers sent before this frame arrive now; those they cause arrive on the next frame.
	static void Service()
	{
		clock += Time.deltaTime;
		for (int count = answers.Count; count > 0; count--)
		{
			answers.Dequeue()();
		}
		MatchServer.Run(clock);
	}

	// The engine's teardown (Host.Reset) ends the process's network too: client and server start afresh.
	static void Clear()
	{
		answers.Clear();
		pump = null;
		clock = 0;
		OnEventCall = null;
		autoJoinLobby = true;
		lobby = new TypedLobby(string.Empty, LobbyType.Default);
		state = Disconnected;
		insideLobby = leaving = false;
		player = new PhotonPlayer();
		room = null;
		Friends = null;
	}

	class Pump : MonoBehaviour
	{
		void Update()
		{
			Service();
		}

		void OnDestroy()
		{
			Clear();
			PhotonServer.rooms.Clear();
			MatchServer.Clear();
		}
	}
}
