/*
 * Rotates the object each physics step about its local axes by the given degrees per second.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour 
{
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	
	void FixedUpdate () 
    {
        transform.Rotate(this.xSpeed * Time.deltaTime, this.ySpeed * Time.deltaTime, this.zSpeed * Time.deltaTime);
	}
}
