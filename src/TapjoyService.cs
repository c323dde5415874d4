/*
 * Wraps the Tapjoy SDK in a lazily created singleton. Init connects and routes SDK callbacks to
 * instance handlers, which raise them again through the public Action fields. Setup and
 * SetupPlacement act at once when connected, and otherwise queue their work on OnConnectSuccess.
 * Placements are cached by name and requested again after each show. An earned-currency callback
 * stores its amount in reward, and the next balance response delivers it through OnEarnReward, or
 * through OnReportBalance when a report was requested.
 */
using UnityEngine;
using System.Collections.Generic;
using TapjoyUnity;

public class TapjoyService {
	public static bool Inited  =false;
	/// <summary>
	/// Amount from the last earned-currency callback, held until the next balance response uses and
	/// clears it.
	/// </summary>
	public static int reward=0;
	/// <summary>
	/// Set by GetBalance, it tells the next balance response to raise OnReportBalance when no
	/// reward is pending.
	/// </summary>
	public static bool shouldReportBalacne = false;
	public static bool serverReady = false;

	public System.Action OnConnectSuccess;
	public System.Action OnConnectFail;

	public System.Action OnOpenPlacement;

	public System.Action<int> OnReportBalance;

	public System.Action<int, int> OnEarnReward;

	// Placement handling
	public Dictionary<string, TJPlacement> placementList = new Dictionary<string, TJPlacement> ();

	public TapjoyService(){
	}

	public static TapjoyService _instance = null;

	public static TapjoyService instance{
		get{
			if(_instance == null){
				_instance = new TapjoyService();
			}
			return _instance;
		}
	}

	public static bool isConnected {
		get{
			return Tapjoy.IsConnected;
		}
	}

	// Init service
	public static void Init(){
		Inited  = true;
		if (!Tapjoy.IsConnected) {
			Tapjoy.Connect ();
						
		}
		Tapjoy.OnConnectSuccess += instance.HandleConnectSuccess;
		Tapjoy.OnConnectFailure += instance.HandleConnectFailure;
		TJPlacement.OnRequestSuccess += instance.HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += instance.HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += instance.HandlePlacementContentReady;
		TJPlacement.OnContentShow += instance.HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += instance.HandlePlacementContentDismiss;
		// Callback for Tap Points
		Tapjoy.OnGetCurrencyBalanceResponse += instance.HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += instance.HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency += instance.HandleEarnedCurrency;
	}

	// Setup service
	public static void Setup (string userID)
	{
		if (Tapjoy.IsConnected) {
			Tapjoy.SetUserID (userID);
				} else {
			// When not yet connected, the lambda is added to OnConnectSuccess and stays there, so
			// it runs on every connect success raised after this point.
			instance.OnConnectSuccess+= ()=>{
						
				Tapjoy.SetUserID (userID);

			};

				}

	}

	// Setup placement
	public static void SetupPlacement(string name){
		if (Tapjoy.IsConnected) {
						initPlacement (name);
						RequestPlacement (name);
				} else {
			instance.OnConnectSuccess +=()=>{
				initPlacement(name);
				RequestPlacement(name);
			};

				}
	}

	static void initPlacement(string name){
		if (!Tapjoy.IsConnected) {
						return;
				}

		// An existing entry is kept, and a null placement is not stored, so later requests and
		// shows for that name do nothing.
		if (!instance.placementList.ContainsKey (name)) {
			TJPlacement placement = TJPlacement.CreatePlacement(name);
			if (placement!=null) {
				instance.placementList.Add(name, placement);
			}
		}
	}
	static void RequestPlacement(string name){
		if (!Tapjoy.IsConnected) {
						return;
				}
		if (instance.placementList.ContainsKey (name)) {
			instance.placementList[name].RequestContent ();
		}
	}

	// Show placement 
	public static void ShowPlacement(string name){
		if (!Tapjoy.IsConnected) {
						return;
				}
		if (instance.placementList.ContainsKey (name)) {
			TJPlacement placement = instance.placementList[name];
			// After showing, a new request is made at once so content can be ready for the next
			// show. When content is not ready, only a request is made and nothing is shown.
			if (placement.IsContentReady() &&
				placement.IsContentAvailable()) {
					placement.ShowContent();
					placement.RequestContent();
				if(instance.OnOpenPlacement != null)
				   instance.OnOpenPlacement();
	
			} else {
				placement.RequestContent();
				}
		}
	}

	// Check placement content viable 
	public static bool isPlacementReady(string name){
		if (instance.placementList.ContainsKey (name)) {
			TJPlacement placement = instance.placementList[name];
			if(placement.IsContentReady() &&
			   placement.IsContentAvailable())
			{
				return true;
			}else{
				return false;
				}
		} else {
			return false;
				}
	}

	// Get Tapjoy Balance
	public static void GetBalance (bool isReportBalance = false)
	{
		shouldReportBalacne = isReportBalance;
		Tapjoy.GetCurrencyBalance ();
	}
	
	// Log Event
	public static void LogEvent(string category, string eventName=null, int value=1)
	{
		if (Tapjoy.IsConnected) {
						if (!string.IsNullOrEmpty (eventName)) {
								Tapjoy.TrackEvent (category, eventName, value);
						} else {
								// Without an event name, value is not passed on.
								Tapjoy.TrackEvent (category, 0);
						}
				}
	}

	#region placement callback
	public void HandleConnectSuccess(){
		if (instance.OnConnectSuccess != null)
				instance.OnConnectSuccess ();
	}
	public void HandleConnectFailure(){
		if (instance.OnConnectFail != null)
						instance.OnConnectFail ();
	}

	// Handle request success
	public void HandlePlacementRequestSuccess (TJPlacement placement)
	{
	}

	// Handle request fail
	public void HandlePlacementRequestFailure (TJPlacement placement, string error)
	{
	}

	// Handle content ready
	public void HandlePlacementContentReady (TJPlacement placement)
	{
	}

	// Handle content put on window
	public void HandlePlacementContentShow (TJPlacement placement)
	{
	}

	// Handle content put off window
	public void HandlePlacementContentDismiss (TJPlacement placement)
	{
		// Closing a placement asks for the balance with reporting on, so currency earned while it
		// was open reaches OnEarnReward.
		GetBalance (true);
	}
	#endregion

	#region balance handler
	public void HandleGetCurrencyBalanceResponse (string currencyName, int balance)
	{
		serverReady = false;
		// An earned callback of 5 followed by a balance of 120 raises OnEarnReward(5, 120). With
		// reward 0 and reporting requested, it raises OnReportBalance(120). Both values reset
		// afterwards either way.
		if (reward > 0) {
			if (instance.OnEarnReward!=null)
							instance.OnEarnReward (reward, balance);
				} else if (shouldReportBalacne) {
						if (instance.OnReportBalance!=null)
				instance.OnReportBalance (balance);
				}
		reward = 0;
		shouldReportBalacne = false;
    }


    public void HandleGetCurrencyBalanceResponseFailure (string error)
	{
	}

	public void HandleEarnedCurrency (string currencyName, int amount)
	{
		// Zero or negative amounts leave a pending reward unchanged, and a later positive amount
		// overwrites it rather than adding to it.
		if (amount > 0) {
						reward = amount;
				}
	}
	#endregion
}
