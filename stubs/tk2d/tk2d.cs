// Stand-in for 2D Toolkit (tk2d): sprite, sliced sprite, text mesh and UI mask components that keep what is set on
// them (sprite name, colour, scale, dimensions, anchor, text); nothing is drawn. The sorting order is the
// MeshRenderer's, as the callers also read it there.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { UpperLeft, UpperRight, MiddleLeft, MiddleRight, LowerLeft }

	public string spriteName { get; private set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
	public Anchor anchor { get; set; }
	public int SortingOrder
	{
		get { return GetComponent<Renderer>().sortingOrder; }
		set { GetComponent<Renderer>().sortingOrder = value; }
	}

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
	public bool BorderOnly { get; set; }

	public void SetBorder(float left, float bottom, float right, float top) { }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;
	public TextAnchor anchor { get; set; }
	public Vector3 scale { get; set; } = Vector3.one;
	public int maxChars { get; set; }

	public void Commit() { }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size { get; set; }
	public tk2dBaseSprite.Anchor anchor { get; set; }

	public void Build() { }
}
