using UnityEngine;

public class ActRotatorExample : MonoBehaviour
{
    /// <summary>
    /// Degrees per second applied equally on all three axes.
    /// </summary>
    [Range(1,100)]
    public float speed = 5;
	// Update is called once per frame
	void Update ()
	{
        this.transform.Rotate(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
	}
}
