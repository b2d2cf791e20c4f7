// The host's part: registers the scenes, boots scene 0, steps frames of 1/60 s of game time and
// turns typed commands into touches, key presses and clicks. Program and the tests both drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public class Host
	{
		public readonly List<string> Log = new List<string>();

		/// <summary>Fresh engine; PlayerPrefs in the given file (null: in memory), online or not.</summary>
		public Host(string prefsFile = null, bool offline = false)
		{
			Engine.Reset();
			UnityEngine.Random.InitState(12345);
			Engine.LogSink = line => Log.Add(line);
			Engine.WwwFolder = FindUp(Path.Combine("stubs", "www"));
			Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.FilePath = prefsFile;
			if (prefsFile == null) PlayerPrefs.DeleteAll();
			Scenes.RegisterAll();
		}

		/// <summary>Finds a folder of the repository from the program's folder upwards.</summary>
		public static string FindUp(string relative)
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, relative);
				if (Directory.Exists(p)) return p;
			}
			return null;
		}

		public void Load(string scene) { Engine.LoadScene(scene); }
		public void Load(int index) { Engine.LoadScene(index); }

		public void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step(); }
		public void Wait(float seconds) { Engine.Run(seconds); }

		/// <summary>Runs frames until the condition holds or the time runs out; true when it held.</summary>
		public bool WaitFor(Func<bool> condition, float maxSeconds = 30f)
		{
			int frames = (int)(maxSeconds / Engine.FrameTime);
			for (int i = 0; i < frames; i++)
			{
				if (condition()) return true;
				if (Engine.QuitRequested) return false;
				Engine.Step();
			}
			return condition();
		}

		static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

		public void Tap()
		{
			Input.SetTouch(TouchPhase.Began, Center); Engine.Step();
			Input.SetTouch(TouchPhase.Ended, Center); Engine.Step();
			Frames(4);
		}

		public void Hold(float seconds = 0.75f)
		{
			Input.SetTouch(TouchPhase.Began, Center); Engine.Step();
			int n = (int)(seconds / Engine.FrameTime);
			for (int i = 0; i < n; i++) { Input.SetTouch(TouchPhase.Stationary, Center); Engine.Step(); }
			Input.SetTouch(TouchPhase.Ended, Center); Engine.Step();
			Frames(4);
		}

		/// <summary>A swipe up, down, left or right; false (and no touch) for any other direction.</summary>
		public bool Swipe(string direction)
		{
			Vector2 d;
			switch (direction)
			{
				case "up": d = new Vector2(0, 1); break;
				case "down": d = new Vector2(0, -1); break;
				case "left": d = new Vector2(-1, 0); break;
				case "right": d = new Vector2(1, 0); break;
				default: return false;
			}
			Vector2 end = Center + d * (Screen.height * 0.3f);
			Input.SetTouch(TouchPhase.Began, Center); Engine.Step();
			Input.SetTouch(TouchPhase.Moved, Center + d * (Screen.height * 0.15f)); Engine.Step();
			Input.SetTouch(TouchPhase.Moved, end); Engine.Step();
			Input.SetTouch(TouchPhase.Ended, end); Engine.Step();
			Frames(4);
			return true;
		}

		/// <summary>A key press by KeyCode name; false (and no press) for a name that is none.</summary>
		public bool Key(string name)
		{
			KeyCode k;
			if (!Enum.TryParse(name, true, out k)) return false;
			Input.PressKey(k);
			Engine.Step();
			Frames(2);
			return true;
		}

		/// <summary>Finds an active object by name: the last one made, so a window on top wins.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (GameObject go in Engine.AllObjects())
				if (go.name == name && go.activeInHierarchy) found = go;
			return found;
		}

		/// <summary>Whether a button waits off-screen under the virtual button set's parking spot, out of a
		/// finger's reach.</summary>
		static bool Parked(GameObject go)
		{
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				if (t.name == "button_parking") return true;
			return false;
		}

		/// <summary>Clicks the active button (or toggle) of that name; false when there is none on the screen
		/// or it ignores the click.</summary>
		public bool Press(string name)
		{
			Engine.Step(); // a click lands in a frame, after that frame's Start calls
			GameObject go = Find(name);
			if (go == null || Parked(go)) { Log.Add("(no active button " + name + ")"); return false; }
			bool clicked = false;
			Button b = go.GetComponent<Button>();
			Toggle t = go.GetComponent<Toggle>();
			if (b != null) clicked = b.Click();
			else if (t != null) clicked = t.Click();
			if (!clicked) Log.Add("(" + name + " does not take the click)");
			Frames(4);
			return clicked;
		}

		/// <summary>What the Android side's UnitySendMessage does: "OBJECT METHOD [ARG]" calls the method
		/// (with the string argument) on the scripts of the active object of that name.</summary>
		public bool Send(string objectMethodArg)
		{
			string[] w = objectMethodArg.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			GameObject go = w.Length >= 2 ? Find(w[0]) : null;
			if (go == null) { Log.Add("(no object for send " + objectMethodArg + ")"); return false; }
			go.SendMessage(w[1], w.Length > 2 ? w[2] : "");
			Frames(1);
			return true;
		}

		public static string Text(string name)
		{
			GameObject go = Find(name);
			return go == null ? null : TextOf(go);
		}

		static string TextOf(GameObject go)
		{
			Text t = go.GetComponent<Text>();
			if (t != null) return t.text;
			TextMesh m = go.GetComponent<TextMesh>();
			return m != null ? m.text : null;
		}

		/// <summary>What the screen shows: "name: text" for every active Text and TextMesh with text, then
		/// the buttons (and toggles) that take a click now.</summary>
		public void ShowScreen()
		{
			List<string> buttons = new List<string>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				string text = TextOf(go);
				if (!string.IsNullOrEmpty(text)) Log.Add(go.name + ": " + text.Replace("\n", " / "));
				Selectable b = go.GetComponent<Selectable>();
				if (b != null && b.Clickable() && !Parked(go)) buttons.Add(go.name);
			}
			Log.Add("buttons: " + string.Join(", ", buttons));
		}

		public static T FindComponent<T>() where T : class
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				T c = go.GetComponent<T>();
				if (c != null && go.activeInHierarchy) return c;
			}
			return null;
		}

		/// <summary>The GameManager's state in this scene, or "-".</summary>
		public static string GameState()
		{
			GameManager gm = FindComponent<GameManager>();
			return gm == null ? "-" : GameManager.myState.ToString();
		}

		public static string Status()
		{
			// in a run the game keeps purse and level in GameManager; elsewhere the save holds them
			GameSaveData save = GameManager.myGameSaveData;
			bool run = FindComponent<GameManager>() != null || save == null;
			return string.Format("[scene {0} | state {1} | score {2} | coins {3} | gems {4} | level {5}]",
				Engine.SceneName, GameState(), GameManager.Score,
				run ? GameManager.CoinPurse : save.GetCoinPurse(), run ? GameManager.GemPurse : save.GetGemPurse(),
				run ? GameManager.Level : save.GetGameLevel());
		}

		public const string Usage = "usage: tap | hold | swipe up|down|left|right | press NAME | key NAME | send OBJECT METHOD ARG | wait SECONDS | screen | status | quit";

		/// <summary>Runs one typed command (a line it can't read gets the usage line); false for quit.</summary>
		public bool Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return true;
			string arg = w.Length > 1 ? w[1].Trim() : "";
			bool read = true;
			float seconds;
			switch (w[0].ToLowerInvariant())
			{
				case "tap": Tap(); break;
				case "hold": Hold(); break;
				case "swipe": read = Swipe(arg.ToLowerInvariant()); break;
				case "press": Press(arg); break;
				case "key": read = Key(arg); break;
				case "send": Send(arg); break;
				case "wait":
					read = float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
					if (read) Wait(seconds);
					break;
				case "screen": ShowScreen(); break;
				case "status": break;
				case "quit": return false;
				default: read = false; break;
			}
			if (!read) Log.Add("can't read \"" + line.Trim() + "\"; " + Usage);
			return !Engine.QuitRequested;
		}
	}
}
