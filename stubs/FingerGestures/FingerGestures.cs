// Stand-in for FingerGestures (the FingerGestures component, the finger down/up/motion detectors and their events):
// components only; no input device sends gestures, so the detectors never send OnFingerDown/OnFingerMove/OnFingerUp.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
}

public class FingerDownDetector : MonoBehaviour
{
}

public class FingerUpDetector : MonoBehaviour
{
}

public class FingerMotionDetector : MonoBehaviour
{
}

public class FingerEvent
{
	public Vector2 Position { get; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}
