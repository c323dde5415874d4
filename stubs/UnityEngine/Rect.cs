// Stand-in for the engine (UnityEngine): Rect, RectOffset and Bounds.
namespace UnityEngine
{
	public struct Rect
	{
		/// <summary>
		/// These are read-only here, while Unity's Rect lets each one be set.
		/// </summary>
		public float x { get; }
		public float y { get; }
		public float width { get; }
		public float height { get; }

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public class RectOffset
	{
		public int left { get; }
		public int right { get; }
		public int top { get; }
		public int bottom { get; }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	// An axis-aligned box: a centre and a size.
	public struct Bounds
	{
		internal Vector3 center;
		public Vector3 size { get; }

		internal Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 d = point - center, e = size * 0.5f;
			return System.Math.Abs(d.x) <= e.x && System.Math.Abs(d.y) <= e.y && System.Math.Abs(d.z) <= e.z;
		}
	}
}
