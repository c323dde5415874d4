// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy, TJPlacement): never connects, keeps nothing and sends no
// event back; placements never have content.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnEarnedCurrency;

		public static bool IsConnected { get { return false; } }

		public static void Connect() { }
		public static void SetUserID(string userId) { }
		public static void GetCurrencyBalance() { }
		public static void TrackEvent(string category, string name, int value) { }
		public static void TrackEvent(string name, int value) { }
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(); }

		public void RequestContent() { }
		public void ShowContent() { }
		public bool IsContentReady() { return false; }
		public bool IsContentAvailable() { return false; }
	}
}
