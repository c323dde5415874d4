/*
 * Unity component with only an empty constructor and no behaviour.
 */
using UnityEngine;

public class ScoreTester : MonoBehaviour {

	public ScoreTester() {}

}
