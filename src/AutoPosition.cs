/*
 * Moves the object each physics step along world axes at the given units per second. For example,
 * xSpeed 2 moves it 2 units per second.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour 
{
    public float xSpeed;
	public float ySpeed;
	public float zSpeed;

	void FixedUpdate () 
	{
		transform.position = new Vector3(transform.position.x + this.xSpeed * Time.deltaTime, transform.position.y + this.ySpeed * Time.deltaTime, transform.position.z + this.zSpeed * Time.deltaTime);
	}
}
