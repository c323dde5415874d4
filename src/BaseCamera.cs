/*
 * Camera subclass whose OnCameraSetup hook is empty, so its setup adds nothing.
 */
using UnityEngine;

public class BaseCamera : iCamera {

	protected override void OnCameraSetup(){

	}

}
