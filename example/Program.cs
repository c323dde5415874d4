// The engine's part of the start: Resources and PlayerPrefs in the repo, scene 1 holding BootLoader, frames at 60 a
// second in real time until Application.Quit or the seconds given (first argument), then PlayerPrefs saved as on exit.
// Second argument: the prefs file.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string repo = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(repo, "Game.csproj")))
			repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new DirectoryNotFoundException("Game.csproj");
		double seconds = args.Length > 0 ? double.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : double.MaxValue;
		Host.ResourcesRoot = Path.Combine(repo, "Resources");
		Host.PlayerPrefsPath = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(repo, "example", "player.prefs.json");
		Host.RegisterScene(1, () => new GameObject("BootLoader").AddComponent<BootLoader>());
		Application.LoadLevel(1);

		var clock = Stopwatch.StartNew();
		for (long frame = 1; !Host.QuitRequested && clock.Elapsed.TotalSeconds < seconds; frame++)
		{
			Host.RunFrame();
			var wait = TimeSpan.FromSeconds(frame / 60.0) - clock.Elapsed;
			if (wait > TimeSpan.Zero)
				Thread.Sleep(wait);
		}
		PlayerPrefs.Save();
	}
}
