// Stand-in for Photon (PUN client and its server, in process): players, rooms, options and the other small PUN types.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}

public class PhotonStream
{
}

public class PhotonMessageInfo
{
}

public enum MatchmakingMode
{
	FillRoom = 0
}

public class PhotonPlayer
{
	public string name = string.Empty;

	// Actor number in the room; -1 outside a room.
	public int ID { get; internal set; } = -1;

	public Hashtable customProperties { get; } = new Hashtable();

	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		PhotonServer.Merge(customProperties, propertiesToSet);
	}
}

public class RoomInfo
{
	public string name { get; internal set; }

	// In a lobby listing: the lobby-listed properties only.
	public Hashtable customProperties { get; internal set; } = new Hashtable();
}

// The room as the in-process server holds it; the joined client sees the same object.
public class Room : RoomInfo
{
	internal TypedLobby lobby;
	internal string[] propertiesForLobby;
	internal byte maxPlayers;
	internal bool open, visible;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterId, lastActorId;

	internal bool isFull { get { return maxPlayers != 0 && players.Count >= maxPlayers; } }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		PhotonServer.Merge(customProperties, propertiesToSet);
	}
}

public class RoomOptions
{
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
	public bool isVisible = true;
	public bool isOpen = true;
	public byte maxPlayers;
}

public class TypedLobby
{
	internal readonly string name;
	internal readonly LobbyType type;

	public TypedLobby(string name, LobbyType type)
	{
		this.name = name;
		this.type = type;
	}

	internal bool isSql { get { return type == LobbyType.SqlLobby; } }

	internal bool Is(TypedLobby other)
	{
		return other != null && other.name == name && other.type == type;
	}
}

public class RaiseEventOptions
{
	public ReceiverGroup Receivers = ReceiverGroup.Others;
	public int[] TargetActors;
}

public class FriendInfo
{
	public string Name { get; internal set; }
	public bool IsOnline { get; internal set; }
	public string Room { get; internal set; }
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
}
