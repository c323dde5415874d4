// Stand-in for the Google Analytics v3 Unity plugin (GoogleAnalyticsV3 component, EventHitBuilder): accepts every
// call and keeps nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent(EventHitBuilder builder) { }
	public void LogScreen(string title) { }
}

public class EventHitBuilder
{
	public void SetEventCategory(string eventCategory) { }
	public void SetEventAction(string eventAction) { }
	public void SetEventLabel(string eventLabel) { }
	public void SetEventValue(int eventValue) { }
}
