// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): value types that convert both ways to
// their plain types, and ObscuredPrefs kept through PlayerPrefs. Values are held plain; nothing is obscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredFloat
	{
		float value;
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
		public static implicit operator float(ObscuredFloat o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredDouble
	{
		double value;
		public static implicit operator ObscuredDouble(double v) { return new ObscuredDouble { value = v }; }
		public static implicit operator double(ObscuredDouble o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredBool
	{
		bool value;
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public static class ObscuredPrefs
	{
		public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	}
}
