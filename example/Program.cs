// The engine's part of the start: Resources and PlayerPrefs in the repo, scene 0 (the splash screen, which loads scene
// 1 after 2.5 s, and the MAT service), scene 1 holding BootLoader, frames at 60 a second in real time until
// Application.Quit or the seconds given (first argument), then PlayerPrefs saved as on exit. Second argument: the
// prefs file. It is the screen too: it prints a line when a view walks in (its ViewIndex) and when a dialog opens (its
// title key).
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
		MatchServer.ApiServerAddress = RSProductionData.Get().apiServerAddress;
		// Frames run in scene 1 since it was built; BootLoader starts in the first and makes the game's views.
		int bootFrames = -1;
		Host.RegisterScene(0, () =>
		{
			new GameObject("SecondSlpashScreen").AddComponent<SecondSlpashScreen>();
			new GameObject("MATService").AddComponent<MATService>();
			bootFrames = -1;
		});
		Host.RegisterScene(1, () =>
		{
			new GameObject("BootLoader").AddComponent<BootLoader>();
			bootFrames = 0;
		});
		Application.LoadLevel(0);

		View view = null;
		DialogTemplate dialog = null;
		var clock = Stopwatch.StartNew();
		for (long frame = 1; !Host.QuitRequested && clock.Elapsed.TotalSeconds < seconds; frame++)
		{
			Host.RunFrame();
			if (bootFrames >= 0 && bootFrames++ > 0)
			{
				if (ViewController.currentView != null && ViewController.currentView != view)
					Console.WriteLine("view " + (view = ViewController.currentView).viewIndex);
				var shown = Game.GetActivity().dialogCameraContainer_T.gameObject.GetComponentInChildren<DialogTemplate>();
				if (shown != null && shown != dialog)
					Console.WriteLine("dialog " + (dialog = shown).dialogSetting.title);
			}
			var wait = TimeSpan.FromSeconds(frame / 60.0) - clock.Elapsed;
			if (wait > TimeSpan.Zero)
				Thread.Sleep(wait);
		}
		PlayerPrefs.Save();
	}
}
