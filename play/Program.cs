// The start: `dotnet run --project play [--offline] [--prefs FILE]`, then commands one a line on
// standard input (tap, hold, swipe up|down|left|right, press NAME, key NAME, send OBJECT METHOD ARG, wait SECONDS,
// screen, status, quit).
using System;
using System.IO;
using UnityEngine;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			bool offline = false;
			string prefs = "playerprefs.txt";
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--offline") offline = true;
				else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else { Console.Error.WriteLine("usage: play [--offline] [--prefs FILE]"); return 2; }
			}
			Host host = new Host(Path.GetFullPath(prefs), offline);
			GooglePlayGames.PlayGamesPlatform.Folder = Path.GetFullPath(prefs) + ".cloud";
			host.Load(0);
			Flush(host);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				bool go = host.Execute(line);
				Flush(host);
				if (!go) break;
			}
			PlayerPrefs.Save();
			return 0;
		}

		static void Flush(Host host)
		{
			foreach (string l in host.Log) Console.WriteLine(l);
			host.Log.Clear();
			Console.WriteLine(Host.Status());
		}
	}
}
