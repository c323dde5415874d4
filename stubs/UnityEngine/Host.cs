// Stand-in for the engine (UnityEngine): the host hooks that the start and the tests use to run the engine's part
// (the frame loop, scenes, settings) without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static int pendingLevel = -1;

		public static string ResourcesRoot { get; set; }
		static string prefsPath;
		public static string PlayerPrefsPath
		{
			get { return prefsPath; }
			set { prefsPath = value; PlayerPrefs.Clear(); }
		}
		public static bool QuitRequested { get; internal set; }

		// The person types text into the open on-screen keyboard, and with done presses Done; false if none is open.
		public static bool Type(string text, bool done) { return TouchScreenKeyboard.Type(text, done); }

		// The person presses a key: it is down in the next frame (Input.GetKeyDown).
		public static void PressKey(KeyCode key) { Input.keyDown = key; }

		// The person shakes the device: the next frame reads that acceleration (Input.acceleration), then it is at rest.
		public static void Shake(Vector3 acceleration) { Input.shake = acceleration; }

		// The person presses the GUI button with that text (for one without text, that style's name) in the next frame's OnGUI.
		public static void PressGUIButton(string text) { GUI.pressed = text; }

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		public static void RunFrame()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && Life.Alive(mb))
				{
					mb.started = true;
					Life.Call(mb, "Start");
				}
			Each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Each("Update");
			Invoker.Run();
			Coroutine.RunAll();
			Each("LateUpdate");
			Each("OnGUI");
			Input.EndFrame();
			GUI.pressed = null;
			EndOfFrame();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Life.Alive(mb)) Life.Call(mb, message);
		}

		internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add((obj, Time.time + t)); }

		internal static void LoadLevel(int index)
		{
			if (!scenes.ContainsKey(index)) Debug.LogError("Level " + index + " is not registered");
			else pendingLevel = index;
		}

		static void EndOfFrame()
		{
			foreach (var p in pendingDestroy.ToArray())
				if (p.due <= Time.time)
				{
					pendingDestroy.Remove(p);
					Life.Destroy(p.obj);
				}
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) Life.Destroy(go);
			try { scenes[level](); }
			catch (Exception e) { Debug.Exception(e); }
		}

		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) if (go.transform.parent == null) Life.Destroy(go);
			sceneObjects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			pendingLevel = -1;
			QuitRequested = false;
			Input.EndFrame();
			GUI.pressed = null;
			Coroutine.StopAll(null);
			Invoker.Cancel(null);
			Time.Reset();
			// As the fixed time step repeats the frames, a fixed seed repeats the random draws.
			Random.source = new System.Random(1);
			Resources.Clear();
			Physics.Clear();
			PlayerPrefs.Clear();
			Application.ClearListeners();
		}

		internal static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Life.Alive(mb)) Life.Call(mb, method, args);
		}
	}
}
