// Stand-in for the Flurry analytics wrapper (FlurryManager): accepts every call and keeps nothing.
public static class FlurryManager
{
	public static void logEvent(string eventName, string label, int value) { }
}
