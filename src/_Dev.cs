using UnityEngine;

public class _Dev : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Starts loading the main scene asynchronously as soon as this loader object starts.
		Application.LoadLevelAsync ("Main");

	}
	

}
