/*
 * Every frame sets both bodies' velocity to 10 along x, and about once a second records go1's
 * local position; a Run button sets the same velocities.
 */
using UnityEngine;
using System.Collections.Generic;
public class RigidbodyTest : MonoBehaviour {

	public GameObject go1;
	public GameObject go3;
	public float time;

	public List<Vector3> posRecord = new List<Vector3>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		time+=Time.deltaTime;
		if(time>1f)
		{
			posRecord.Add(go1.transform.localPosition);
			// Resetting to zero drops any time past one second, so samples come slightly later
			// than exact seconds.
			time = 0;
		}
		Run ();
	}
	public void Run(){
		go1.GetComponent<Rigidbody>().velocity = new Vector3(10f,0,0);
		go3.GetComponent<Rigidbody>().velocity = new Vector3(10f,0,0);
	}
	public void OnGUI(){
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Run")){
			Run ();
		}
		GUILayout.EndHorizontal();
	}
}
