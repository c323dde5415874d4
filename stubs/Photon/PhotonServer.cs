// Stand-in for Photon (PUN client and its server, in process): the server side. It lives on this machine and keeps
// the rooms, their actors and properties, matches random joins (SQL lobby filters included) and answers FindFriends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;
using UnityEngine;

internal static class PhotonServer
{
	internal static readonly List<Room> rooms = new List<Room>();

	// Only an address of this machine reaches the in-process server.
	internal static bool Reaches(string address)
	{
		if (string.IsNullOrEmpty(address))
		{
			return false;
		}
		if (string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase) || string.Equals(address, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}
		IPAddress ip;
		return IPAddress.TryParse(address, out ip) && (IPAddress.IsLoopback(ip)
			|| NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Any(a => a.Address.Equals(ip)));
	}

	// Sets the given properties; a null value removes the key. Only string keys are custom properties.
	internal static void Merge(Hashtable into, Hashtable properties)
	{
		if (properties == null)
		{
			return;
		}
		foreach (var pair in properties)
		{
			if (!(pair.Key is string))
			{
				continue;
			}
			if (pair.Value == null)
			{
				into.Remove(pair.Key);
			}
			else
			{
				into[pair.Key] = pair.Value;
			}
		}
	}

	internal static Room Create(string name, RoomOptions options, TypedLobby lobby)
	{
		if (Find(name) != null)
		{
			return null;
		}
		Room room = new Room
		{
			name = name, lobby = lobby, propertiesForLobby = options.customRoomPropertiesForLobby ?? new string[0],
			maxPlayers = options.maxPlayers, open = options.isOpen, visible = options.isVisible
		};
		Merge(room.customProperties, options.customRoomProperties);
		rooms.Add(room);
		return room;
	}

	internal static Room Find(string name)
	{
		return rooms.Find(r => r.name == name);
	}

	static Hashtable LobbyProperties(Room room)
	{
		Hashtable listed = new Hashtable();
		foreach (var pair in room.customProperties)
		{
			if (room.propertiesForLobby.Contains(pair.Key as string))
			{
				listed.Add(pair.Key, pair.Value);
			}
		}
		return listed;
	}

	static bool Listed(Room room, TypedLobby lobby)
	{
		return room.lobby.Is(lobby) && room.open && room.visible && !room.isFull;
	}

	internal static RoomInfo[] List(TypedLobby lobby)
	{
		return rooms.Where(r => Listed(r, lobby)).Select(r => new RoomInfo { name = r.name, customProperties = LobbyProperties(r) }).ToArray();
	}

	// FillRoom: the oldest room that fits. A malformed SQL filter fails the join, as the server's error does.
	internal static Room FindRandom(byte maxPlayers, TypedLobby lobby, string sqlFilter)
	{
		try
		{
			return rooms.FirstOrDefault(r => Listed(r, lobby) && r.maxPlayers == maxPlayers
				&& (!lobby.isSql || string.IsNullOrEmpty(sqlFilter) || SqlFilter.Matches(sqlFilter, LobbyProperties(r))));
		}
		catch (FormatException)
		{
			return null;
		}
	}

	internal static void Join(Room room, PhotonPlayer actor)
	{
		actor.ID = ++room.lastActorId;
		room.players.Add(actor);
		if (room.players.Count == 1)
		{
			room.masterId = actor.ID;
		}
		if (PhotonNetwork.room == room && actor != PhotonNetwork.player)
		{
			Host.Broadcast("OnPhotonPlayerConnected", actor);
		}
	}

	internal static void Leave(Room room, PhotonPlayer actor)
	{
		if (!room.players.Remove(actor))
		{
			return;
		}
		if (room.players.Count == 0)
		{
			rooms.Remove(room);
			return;
		}
		bool seen = PhotonNetwork.room == room && actor != PhotonNetwork.player;
		if (seen)
		{
			Host.Broadcast("OnPhotonPlayerDisconnected", actor);
		}
		if (actor.ID == room.masterId)
		{
			room.masterId = room.players.Min(p => p.ID);
			if (seen)
			{
				Host.Broadcast("OnMasterClientSwitched", PhotonNetwork.masterClient);
			}
		}
	}

	// An event that a client raises: the match server hears it, and it goes to its receivers.
	internal static void Raise(Room room, PhotonPlayer sender, byte code, object content, RaiseEventOptions options)
	{
		MatchServer.Heard(room, sender, code, content);
		Send(room, sender, code, content, options);
	}

	// Without TargetActors the receivers are the group (Others by default); with ReceiverGroup.All the sender gets its
	// own event back. Of the receivers, only this process's one client is here: the other actors' clients are elsewhere.
	internal static void Send(Room room, PhotonPlayer sender, byte code, object content, RaiseEventOptions options)
	{
		PhotonPlayer me = PhotonNetwork.player;
		if (PhotonNetwork.room == room && (options.TargetActors != null ? options.TargetActors.Contains(me.ID) : options.Receivers == ReceiverGroup.All || sender != me))
		{
			PhotonNetwork.Receive(room, code, content, sender.ID);
		}
	}

	// The players the server knows: the connected local client and every room's actors.
	internal static FriendInfo Friend(string name)
	{
		FriendInfo info = new FriendInfo { Name = name };
		info.IsOnline = PhotonNetwork.connectedAndReady && PhotonNetwork.player.name == name;
		foreach (Room room in rooms)
		{
			if (room.players.Any(p => p.name == name))
			{
				info.IsOnline = true;
				info.Room = room.name;
			}
		}
		return info;
	}

	// SQL lobby filter: comparisons (=, <>, !=, <, >, <=, >=) of lobby properties with numbers or 'text',
	// joined by AND / OR and parentheses. A missing property compares false, as NULL does.
	class SqlFilter
	{
		List<string> tokens;
		int pos;
		Hashtable properties;

		internal static bool Matches(string filter, Hashtable properties)
		{
			SqlFilter parser = new SqlFilter
			{
				tokens = Regex.Matches(filter, @"<=|>=|<>|!=|'[^']*'|-?\d+(\.\d+)?|\w+|\S").Select(m => m.Value).ToList(),
				properties = properties
			};
			bool result = parser.Or();
			if (parser.pos != parser.tokens.Count)
			{
				throw new FormatException(filter);
			}
			return result;
		}

		string Next()
		{
			if (pos >= tokens.Count)
			{
				throw new FormatException("filter ends early");
			}
			return tokens[pos++];
		}

		bool Accept(string word)
		{
			if (pos < tokens.Count && string.Equals(tokens[pos], word, StringComparison.OrdinalIgnoreCase))
			{
				pos++;
				return true;
			}
			return false;
		}

		bool Or()
		{
			bool result = And();
			while (Accept("OR"))
			{
				result |= And();
			}
			return result;
		}

		bool And()
		{
			bool result = Comparison();
			while (Accept("AND"))
			{
				result &= Comparison();
			}
			return result;
		}

		bool Comparison()
		{
			if (Accept("("))
			{
				bool inner = Or();
				if (!Accept(")"))
				{
					throw new FormatException("missing )");
				}
				return inner;
			}
			object left = Value(Next());
			string op = Next();
			object right = Value(Next());
			if (left == null || right == null)
			{
				return false;
			}
			int order = IsNumber(left) && IsNumber(right)
				? Convert.ToDouble(left).CompareTo(Convert.ToDouble(right))
				: string.CompareOrdinal(left.ToString(), right.ToString());
			switch (op)
			{
				case "=": return order == 0;
				case "<>":
				case "!=": return order != 0;
				case "<": return order < 0;
				case ">": return order > 0;
				case "<=": return order <= 0;
				case ">=": return order >= 0;
			}
			throw new FormatException("unknown operator " + op);
		}

		object Value(string token)
		{
			if (token.StartsWith("'"))
			{
				return token.Trim('\'');
			}
			double number;
			if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number;
			}
			object value;
			return properties.TryGetValue(token, out value) ? value : null;
		}

		static bool IsNumber(object value)
		{
			return value is int || value is long || value is short || value is byte || value is float || value is double;
		}
	}
}
