// Stand-in for the game's match server, a plugin of the Photon server (PhotonServer): it hears what the clients raise in
// a room and raises MATCH_DATA, GAME_START, RACE_COMPLETE and RACE_COMPLETE_API into it as the room's master client.
// The racers are the profiles the players publish (userJson), the AI racers copies of them; the track is the stage
// sections of the game's data (Resources/); a race's coins go to the API server stand-in at ApiServerAddress, which
// answers with the stored user. It has no profiles, rewards or odds of its own: exp and rank points are 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ExitGames.Client.Photon;
using UnityEngine;

public static class MatchServer
{
	// The API server stand-in on this machine (http://127.0.0.1:<port>); the start and the tests set it.
	public static string ApiServerAddress { get; set; }

	const byte Init = 1, MatchData = 5, GameStart = 50, GameSync = 60, RaceComplete = 100, RaceCompleteApi = 101;
	const int Seats = 4, AiKeys = 900000000;
	// Seconds of the server's time (PhotonNetwork.time): the wait for more players after a search starts, for every
	// racer's loading, and the longest race. Finish times are real time, as the clients measure theirs (ITime).
	const double PlayersWait = 5, LoadingWait = 20, RaceLimit = 300;

	static readonly List<Race> races = new List<Race>();

	class Racer
	{
		internal int key, coins;
		internal PhotonPlayer actor;
		internal float x;
		internal double ms = -1;

		internal bool finished { get { return ms >= 0; } }
	}

	class Race
	{
		internal Room room;
		internal double due;
		internal DateTime started;
		internal int countdown = -1;
		internal float length;
		internal bool resulted;
		internal List<Racer> racers;
		internal readonly List<(Racer racer, WWW reply)> results = new List<(Racer, WWW)>();
	}

	internal static void Clear()
	{
		races.Clear();
	}

	// A search in a public room (a public game, or a friend room its host opened to the search) starts the wait for
	// players; the rest is the race's own.
	internal static void Heard(Room room, PhotonPlayer sender, byte code, object content)
	{
		Race race = races.Find(r => r.room == room);
		if (code == Init && race == null && room.customProperties.TryGetValue("publicGame", out object isPublic) && Equals(isPublic, 1))
		{
			races.Add(new Race { room = room, due = PhotonNetwork.time + PlayersWait });
		}
		else if (race != null && race.countdown == 0 && code == GameSync)
		{
			foreach (string[] package in ((string)content).Split(';').Select(p => p.Split('|')).Where(p => p.Length == 7))
			{
				Racer racer = race.racers.Find(r => r.actor == sender && r.key.ToString() == package[0]);
				if (racer == null)
				{
					continue;
				}
				racer.x = float.Parse(package[2], CultureInfo.CurrentCulture);
				racer.coins = int.Parse(package[6]);
				if (racer.x > race.length && !racer.finished)
				{
					Finish(race, racer);
				}
			}
		}
		else if (race != null && race.countdown == 0 && code == RaceComplete && sender.ID == room.masterId)
		{
			// The master client runs the AI racers and those whose players left, and tells their finish to all.
			string[] result = ((string)content).Split('|');
			Racer racer = race.racers.Find(r => r.key.ToString() == result[0] && !room.players.Contains(r.actor));
			if (racer != null && !racer.finished)
			{
				racer.ms = double.Parse(result[1], CultureInfo.CurrentCulture);
			}
		}
	}

	internal static void Run(double now)
	{
		foreach (Race race in races.ToArray())
		{
			if (!PhotonServer.rooms.Contains(race.room))
			{
				races.Remove(race);
			}
			else if (race.racers == null && (now >= race.due || race.room.isFull))
			{
				Match(race, now);
			}
			else if (race.countdown > 10 ? race.racers.All(Loaded) || now >= race.due + LoadingWait : race.countdown > 0 && now >= race.due)
			{
				race.countdown--;
				race.due = now + 1;
				race.started = DateTime.UtcNow;
				Raise(race.room, GameStart, race.countdown.ToString(), null);
			}
			else if (race.countdown == 0 && !race.resulted && (race.racers.All(r => r.finished) || now >= race.due + RaceLimit))
			{
				Result(race);
			}
			foreach (var result in race.results.Where(r => r.reply.isDone).ToArray())
			{
				race.results.Remove(result);
				JsonNode user = result.reply.error == null ? JsonNode.Parse(result.reply.text)["data"]["user"] : null;
				List<Racer> order = race.racers.OrderBy(r => r.ms).ThenByDescending(r => r.x).ToList();
				var data = user == null ? null : new JsonObject
				{
					["user"] = user.DeepClone(), ["exp"] = 0, ["coins"] = result.racer.coins, ["rankScore"] = 0,
					["isRankAvailable"] = !race.room.customProperties.ContainsKey("masterId"), ["order"] = order.IndexOf(result.racer)
				};
				Raise(race.room, RaceCompleteApi, new JsonObject { ["result"] = data == null ? "0" : "1", ["data"] = data }.ToJsonString(), result.racer.actor);
			}
		}
	}

	static bool Loaded(Racer racer)
	{
		return racer.actor == null || racer.actor.customProperties.TryGetValue("LOADING_PROGRESS", out object progress) && Convert.ToDouble(progress) >= 100;
	}

	// The players in the room with a published profile, seated in the order they came, then AI racers in the empty
	// seats, each a copy of a player's profile under a key and name of its own. The track: theme 1, every section of the
	// game's data between that theme's start and end sections (those have names, the track's sections numbers).
	static void Match(Race race, double now)
	{
		race.room.open = false;
		var players = new JsonArray();
		race.racers = new List<Racer>();
		foreach (PhotonPlayer actor in race.room.players.Where(p => p.customProperties.ContainsKey("userJson")).Take(Seats))
		{
			var profile = (JsonObject)JsonNode.Parse((string)actor.customProperties["userJson"]);
			profile["fairyId"] = profile["defaultFairy"]?.DeepClone();
			players.Add(Seat(profile, players.Count, false));
			race.racers.Add(new Racer { key = (int)profile["searchKey"], actor = actor });
		}
		for (int seat = players.Count; seat < Seats && players.Count > 0; seat++)
		{
			var profile = (JsonObject)players[seat % race.racers.Count].DeepClone();
			profile["searchKey"] = AiKeys + seat;
			profile["name"] = "AI " + seat;
			profile["facebookUid"] = "";
			profile["facebookName"] = "";
			players.Add(Seat(profile, seat, true));
			race.racers.Add(new Racer { key = AiKeys + seat });
		}
		JsonArray sections = (JsonArray)Directory.GetFiles(Host.ResourcesRoot, "*.json").Select(f => JsonNode.Parse(File.ReadAllText(f)))
			.First(d => (string)d["$type"] == "RSProductionData")["sectionPresets"];
		var tracks = sections.Where(s => s["stageSectionId"].GetValueKind() == System.Text.Json.JsonValueKind.Number).ToList();
		string[] ends = { "StageSection_Start", "StageSection_End" };
		// As the game's Stage measures it: the sections' widths, less 60.
		race.length = tracks.Concat(sections.Where(s => ends.Contains(s["stageSectionId"].ToString()))).Sum(s => (float)s["endPoint"]["x"]) - 60f;
		race.countdown = 11;
		race.due = now;
		var data = new JsonObject
		{
			["roomId"] = race.room.name, ["waitUntil"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)LoadingWait,
			["tracks"] = new JsonArray(tracks.Select(s => s["stageSectionId"].DeepClone()).ToArray()), ["themeId"] = 1, ["players"] = players
		};
		Raise(race.room, MatchData, new JsonObject { ["result"] = "1", ["data"] = data }.ToJsonString(), null);
	}

	static JsonObject Seat(JsonObject profile, int order, bool isAI)
	{
		profile["order"] = order;
		profile["isAI"] = isAI;
		return profile;
	}

	static void Finish(Race race, Racer racer)
	{
		racer.ms = (DateTime.UtcNow - race.started).TotalMilliseconds;
		Raise(race.room, RaceComplete, racer.key + "|" + racer.ms.ToString(CultureInfo.CurrentCulture), null);
	}

	// Every player still in the room gets its result: the race's coins added to its stored user by the API server.
	static void Result(Race race)
	{
		race.resulted = true;
		foreach (Racer racer in race.racers.Where(r => !r.finished))
		{
			Finish(race, racer);
		}
		foreach (Racer racer in race.racers.Where(r => race.room.players.Contains(r.actor)))
		{
			var form = new WWWForm();
			form.AddField("searchKey", racer.key.ToString());
			form.AddField("coins", racer.coins.ToString());
			race.results.Add((racer, new WWW(ApiServerAddress + "/match/result", form.data, form.headers)));
		}
	}

	static void Raise(Room room, byte code, string content, PhotonPlayer to)
	{
		PhotonPlayer master = room.players.Find(p => p.ID == room.masterId);
		PhotonServer.Send(room, master, code, content, new RaiseEventOptions { Receivers = ReceiverGroup.All, TargetActors = to == null ? null : new[] { to.ID } });
	}
}
