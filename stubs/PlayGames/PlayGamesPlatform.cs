// Stand-in for Google Play Games services (own small shape, namespace GooglePlayGames): sign-in
// as a local player, leaderboard scores, achievements with steps and saved-game slots by name.
// Everything is kept in memory, or in the folder the host names in Folder, so a second run of the
// program reads what the first one wrote. Sign-in answers from Application.internetReachability;
// every call that needs the service fails (callback false) while signed out or offline.
// Callbacks are synchronous, but for sign-in's, which answers two frames later as on a phone (the
// caller's next Update still sees it pending); each action is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		/// <summary>The name of the local player once signed in.</summary>
		public const string LocalUserName = "Player";

		/// <summary>Host-facing: the folder that keeps scores, achievements and saved games
		/// (null: kept in memory for this run only).</summary>
		public static string Folder { get; set; }

		public static bool IsAuthenticated { get; private set; }

		/// <summary>The signed-in player's name; null while signed out.</summary>
		public static string UserName { get { return IsAuthenticated ? LocalUserName : null; } }

		static readonly Dictionary<string, byte[]> memory = new Dictionary<string, byte[]>();

		/// <summary>Test-facing: signs out and forgets what is kept in memory (a Folder's files stay).</summary>
		public static void Reset()
		{
			memory.Clear();
			IsAuthenticated = false;
		}

		static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

		static bool Ready(string action)
		{
			if (!IsAuthenticated)
			{
				Debug.Log("PlayGames: " + action + " failed: not signed in");
				return false;
			}
			if (!Online)
			{
				Debug.Log("PlayGames: " + action + " failed: network not reachable");
				return false;
			}
			return true;
		}

		// ---- sign-in

		public static void Authenticate(Action<bool> callback)
		{
			IsAuthenticated = Online;
			Debug.Log(IsAuthenticated ? "PlayGames: signed in as " + LocalUserName : "PlayGames: sign-in failed: network not reachable");
			if (callback != null) Engine.NextFrame(() => Engine.NextFrame(() => callback(IsAuthenticated)));
		}

		public static void SignOut()
		{
			IsAuthenticated = false;
			Debug.Log("PlayGames: signed out");
		}

		// ---- leaderboards

		/// <summary>Posts the player's score; the board keeps each player's highest.</summary>
		public static void ReportScore(string leaderboardId, long score, Action<bool> callback)
		{
			bool ok = Ready("score " + score + " to " + leaderboardId);
			if (ok)
			{
				Dictionary<string, long> board = ReadBoard(leaderboardId);
				long best;
				if (!board.TryGetValue(LocalUserName, out best) || score > best)
				{
					board[LocalUserName] = score;
					WriteBoard(leaderboardId, board);
					best = score;
				}
				Debug.Log("PlayGames: score " + score + " posted to " + leaderboardId + " (best " + best + ")");
			}
			if (callback != null) callback(ok);
		}

		public static void ShowLeaderboardUI(string leaderboardId)
		{
			if (!Ready("show leaderboard " + leaderboardId)) return;
			List<KeyValuePair<string, long>> entries = new List<KeyValuePair<string, long>>(ReadBoard(leaderboardId));
			entries.Sort((a, b) => b.Value.CompareTo(a.Value));
			Debug.Log("PlayGames: leaderboard " + leaderboardId + (entries.Count == 0 ? ": no scores" : ":"));
			for (int i = 0; i < entries.Count; i++)
				Debug.Log("PlayGames:   " + (i + 1) + ". " + entries[i].Key + " " + entries[i].Value);
		}

		static string BoardKey(string leaderboardId) { return "leaderboards/" + FileName(leaderboardId) + ".txt"; }

		static Dictionary<string, long> ReadBoard(string leaderboardId)
		{
			Dictionary<string, long> board = new Dictionary<string, long>();
			foreach (string[] f in ReadLines(BoardKey(leaderboardId)))
				if (f.Length == 2) board[f[0]] = long.Parse(f[1]);
			return board;
		}

		static void WriteBoard(string leaderboardId, Dictionary<string, long> board)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> kv in board) lines.Add(kv.Key + "\t" + kv.Value);
			WriteLines(BoardKey(leaderboardId), lines);
		}

		// ---- achievements

		class Achievement
		{
			public string id;
			public int steps;
			public int total;
			public bool Unlocked { get { return steps >= total; } }
		}

		const string AchievementsKey = "achievements.txt";

		/// <summary>Adds steps to an achievement of totalSteps steps; it unlocks when they reach the total.</summary>
		public static void IncrementAchievement(string id, int steps, int totalSteps, Action<bool> callback)
		{
			bool ok = Ready("achievement " + id);
			if (ok)
			{
				List<Achievement> list = ReadAchievements();
				Achievement a = Find(list, id);
				a.total = Math.Max(1, totalSteps);
				bool was = a.steps >= a.total;
				a.steps = Math.Min(a.total, a.steps + Math.Max(0, steps));
				WriteAchievements(list);
				Debug.Log("PlayGames: achievement " + id + " " + a.steps + "/" + a.total + (a.Unlocked && !was ? " unlocked" : ""));
			}
			if (callback != null) callback(ok);
		}

		/// <summary>Unlocks an achievement outright (all its steps).</summary>
		public static void UnlockAchievement(string id, Action<bool> callback)
		{
			bool ok = Ready("achievement " + id);
			if (ok)
			{
				List<Achievement> list = ReadAchievements();
				Achievement a = Find(list, id);
				bool was = a.Unlocked;
				a.steps = a.total;
				WriteAchievements(list);
				Debug.Log("PlayGames: achievement " + id + (was ? " already unlocked" : " unlocked"));
			}
			if (callback != null) callback(ok);
		}

		public static void ShowAchievementsUI()
		{
			if (!Ready("show achievements")) return;
			List<Achievement> list = ReadAchievements();
			Debug.Log("PlayGames: achievements" + (list.Count == 0 ? ": none yet" : ":"));
			foreach (Achievement a in list)
				Debug.Log("PlayGames:   " + a.id + " " + a.steps + "/" + a.total + (a.Unlocked ? " unlocked" : ""));
		}

		static Achievement Find(List<Achievement> list, string id)
		{
			foreach (Achievement a in list)
				if (a.id == id) return a;
			Achievement added = new Achievement { id = id, steps = 0, total = 1 };
			list.Add(added);
			return added;
		}

		static List<Achievement> ReadAchievements()
		{
			List<Achievement> list = new List<Achievement>();
			foreach (string[] f in ReadLines(AchievementsKey))
				if (f.Length == 3) list.Add(new Achievement { id = f[0], steps = int.Parse(f[1]), total = int.Parse(f[2]) });
			return list;
		}

		static void WriteAchievements(List<Achievement> list)
		{
			List<string> lines = new List<string>();
			foreach (Achievement a in list) lines.Add(a.id + "\t" + a.steps + "\t" + a.total);
			WriteLines(AchievementsKey, lines);
		}

		// ---- saved games

		static string SlotKey(string name) { return "saves/" + FileName(name) + ".bin"; }

		public static void SaveGame(string name, byte[] data, Action<bool> callback)
		{
			bool ok = Ready("save '" + name + "'");
			if (ok)
			{
				Write(SlotKey(name), data ?? new byte[0]);
				Debug.Log("PlayGames: saved '" + name + "' (" + (data == null ? 0 : data.Length) + " bytes)");
			}
			if (callback != null) callback(ok);
		}

		/// <summary>Reads a slot: (true, bytes), (true, null) when the slot was never written, (false, null) on failure.</summary>
		public static void LoadGame(string name, Action<bool, byte[]> callback)
		{
			bool ok = Ready("load '" + name + "'");
			byte[] data = null;
			if (ok)
			{
				data = Read(SlotKey(name));
				Debug.Log("PlayGames: loaded '" + name + "' (" + (data == null ? "empty slot" : data.Length + " bytes") + ")");
			}
			if (callback != null) callback(ok, data);
		}

		// ---- storage: memory, or files under Folder

		static string FileName(string s)
		{
			if (string.IsNullOrEmpty(s)) return "_";
			StringBuilder b = new StringBuilder(s);
			foreach (char c in Path.GetInvalidFileNameChars()) b.Replace(c, '_');
			return b.ToString();
		}

		static byte[] Read(string key)
		{
			if (Folder == null)
			{
				byte[] data;
				return memory.TryGetValue(key, out data) ? (byte[])data.Clone() : null;
			}
			string path = Path.Combine(Folder, key);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		static void Write(string key, byte[] data)
		{
			if (Folder == null)
			{
				memory[key] = (byte[])data.Clone();
				return;
			}
			string path = Path.Combine(Folder, key);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
		}

		static IEnumerable<string[]> ReadLines(string key)
		{
			byte[] data = Read(key);
			if (data == null) yield break;
			foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
				if (line.Length > 0) yield return line.Split('\t');
		}

		static void WriteLines(string key, List<string> lines)
		{
			StringBuilder b = new StringBuilder();
			foreach (string line in lines) b.Append(line).Append('\n');
			Write(key, Encoding.UTF8.GetBytes(b.ToString()));
		}
	}
}
