// Stand-in for the engine (UnityEngine): the device and platform facts, read from the machine that runs the code,
// and the device services (movies, quality settings) that do nothing here.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum DeviceType
	{
		Desktop
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2, Hidden = 3
	}

	public class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	public class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public class Handheld
	{
		// No movie player: nothing is shown.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
	}

	public class TextAsset : Object
	{
		public string text { get; }
	}
}
