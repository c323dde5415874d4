using System;
using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// One online race: the room, the track list and theme, the racers and their finish results.
	/// The match last built is the current one, which the race, loading and result screens read.
	/// </summary>
	public class Match {

		/// <summary>
		/// A racer's finish time; order is the place the server gives, zero-based.
		/// </summary>
		public class GoalResult {
			public TimeSpan timeSpan;
			public int order;

			public GoalResult (int searchKey, float finishRealTimeMs)
			{
				this.timeSpan = TimeSpan.FromMilliseconds(finishRealTimeMs);
			}
		}

		private static Match currentMatch;

		public static Match GetCurrentMatch()
		{
			return currentMatch;
		}

		public string roomId;
		public int[] tracks;
		public int themeId;
		public List<Player> players = new List<Player>();
		public Dictionary<int, GoalResult> goalResults = new Dictionary<int, GoalResult>();

		public GamePlayHandler gamePlayHandler;
		public GamePlayRaceLogHandler logHandler;
		public Gameplay_Interface gameplayInterface;

		public ITime raceStartTime;
		public bool isRaceLoadCompleted = false;
		public bool isRaceStarted = false;
		public bool isDisconnected = false;

		public Match (string roomId, ApiJson.GameApi.Player[] players, int[] tracks, int themeId)
		{
			this.roomId = roomId;
			this.tracks = tracks;
			this.themeId = themeId;
			foreach (ApiJson.GameApi.Player playerJson in players)
				this.players.Add(new Player(this, playerJson));

			this.logHandler = new GamePlayRaceLogHandler(this, OnRaceResult, OnRaceResultFail);
			if (currentMatch != null)
				currentMatch.Clear();
			currentMatch = this;
		}

		public Player me { get { return players.Find(x => x.isMe); } }

		public bool isValidMatch { get { return me != null && tracks != null && tracks.Length > 0; } }

		public Player GetPlayerBySearchKey(int searchKey)
		{
			return players.Find(x => x.searchKey == searchKey);
		}

		/// <summary>
		/// Finished racers first by finish time, then the others by how far they have run.
		/// </summary>
		public List<Player> orderedPlayers
		{
			get
			{
				List<Player> list = new List<Player>(players);
				list.Sort((x, y) => {
					GoalResult gx = x.goalResult, gy = y.goalResult;
					if (gx != null && gy != null)
						return gx.timeSpan.CompareTo(gy.timeSpan);
					if (gx != null || gy != null)
						return gx != null ? -1 : 1;
					return y.currentTrackX.CompareTo(x.currentTrackX);
				});
				return list;
			}
		}

		public List<Player> orderdPlayersByGoalResult { get { return orderedPlayers; } }

		/// <summary>
		/// Stops the match's message handlers once a later match replaces it.
		/// </summary>
		public void Clear()
		{
			logHandler.Destroy();
			if (gamePlayHandler != null)
				gamePlayHandler.Destroy();
		}

		void OnRaceResult(int exp, int coins)
		{
			if (gamePlayHandler != null && gamePlayHandler.onRaceDone != null)
				gamePlayHandler.onRaceDone();
		}

		/// <summary>
		/// Without a result there is nothing to show, so the race ends as a lost connection once the
		/// room is left.
		/// </summary>
		void OnRaceResultFail()
		{
			GamePlayHandler handler = gamePlayHandler;
			if (MultiplayController.isInRoom)
				PhotonNetwork.LeaveRoom();
			if (handler != null)
				Common.RunDelayAction(handler.Disconnected, 1f);
		}
	}
}
