/*
 * Unity component with an explicit empty constructor and a Start that does nothing.
 */
using UnityEngine;

public class HertzTestCenter : MonoBehaviour {

	public HertzTestCenter() {}
	public void Start () 
	{
	}
}
