// Stand-in for the engine (UnityEngine): cameras, canvases and the screen. Nothing is drawn; cameras
// map points as an orthographic camera looking along +z would.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float depth { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float farClipPlane { get; } = 1000f;

		float PixelWidth { get { return rect.width * Screen.width; } }
		float PixelHeight { get { return rect.height * Screen.height; } }
		// World units per pixel: the view is 2 * orthographicSize high.
		float UnitsPerPixel { get { return PixelHeight > 0f ? 2f * orthographicSize / PixelHeight : 0f; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float u = UnitsPerPixel;
			if (u == 0f)
				return new Vector3(0f, 0f, d.z);
			return new Vector3(rect.x * Screen.width + PixelWidth / 2f + d.x / u, rect.y * Screen.height + PixelHeight / 2f + d.y / u, d.z);
		}

		// No physics world holds anything a ray could hit, so the ray carries nothing.
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
	}

	public class Screen
	{
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
	}
}
