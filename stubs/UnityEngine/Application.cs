// Stand-in for the engine (UnityEngine): Application (levels through Host.RegisterScene, quit, log listeners)
// and Debug (log to standard output and to the listeners).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
	public enum RuntimePlatform { LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, Indonesian = 20, Japanese = 22, Korean = 23, Portuguese = 28, Thai = 33, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// This is fixed to English here, while Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		/// <summary>
		/// This loads nothing for any name, whereas Unity loads the named level.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Debug.LogError("Level '" + levelName + "' is not registered");
			return new AsyncOperation();
		}
		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? condition : type == LogType.Exception ? condition + " " + stackTrace.Split('\n')[0].Trim() : type + ": " + condition);
			try
			{
				logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
				logMessageReceived?.Invoke(condition, stackTrace, type);
			}
			catch (Exception e) { Console.WriteLine("Exception in a log listener: " + e); }
		}

		internal static void ClearListeners() { logMessageReceived = null; logMessageReceivedThreaded = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Log); }
		public static void LogWarning(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Warning); }
		public static void LogError(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Error); }
		internal static void Exception(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
