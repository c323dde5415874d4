// Stand-in for the engine (UnityEngine): the random number source.
using System;

namespace UnityEngine
{
	public class Random
	{
		internal static System.Random source = new System.Random();

		// The upper bound is excluded; an empty range gives min.
		public static int Range(int min, int max) { return max > min ? source.Next(min, max) : min; }

		// Uniform from min to max.
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = source.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(source.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}
	}
}
