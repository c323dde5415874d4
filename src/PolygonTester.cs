using UnityEngine;

public class PolygonTester : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Adds a renderer and a filter but assigns no mesh, so nothing is drawn until one is set.
		gameObject.AddComponent (typeof(MeshRenderer));
		MeshFilter filter = gameObject.AddComponent (typeof(MeshFilter)) as MeshFilter;

	}

}
