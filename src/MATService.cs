/*
 * Keeps one persistent MonoBehaviour that starts MAT tracking with the Android advertiser ID and
 * conversion key. It measures a session at start and again on each resume, and offers a static
 * event helper.
 */
using UnityEngine;
using MATSDK;

public class MATService : MonoBehaviour {

	public string androidAdvertiserID;
	public string androidConversionKey;
	public string iosAdvertiserID;
	public string iosConversionKey;

	static MATService mInstance = null;

	void Awake() 
	{
		// The first instance becomes the shared one and survives scene loads, while later copies
		// destroy themselves, so copies never initialise again.
		if (mInstance == null) {
			mInstance = this;
			DontDestroyOnLoad (this.gameObject);
			InitMAT();
		} else {
			Destroy (this.gameObject);
		}
	}

	public static MATService instance{
		get{
			return mInstance;
		}
	}

	public string advertiserID{
		get{
			return androidAdvertiserID;
		}
	}
	public string conversionKey{
		get{
			return androidConversionKey;
		}
	}
	public void InitMAT(){
		Debug.Log ("InitMAT");
		MATBinding.Init (advertiserID, conversionKey);
		MATBinding.MeasureSession ();
	}
	public void OnApplicationPause(bool pauseStatus){
		if (!pauseStatus) {
			// app resumed
			MATBinding.MeasureSession ();
		}
	}
	
	public static void LogEvent(string category, string eventName=null, int value=1)
	{
		MATEvent itemPurchased = new MATEvent ();

		itemPurchased.name = category;

		// Without an event name only the category is sent, and value is ignored.
		if (!string.IsNullOrEmpty (eventName)) { 
						itemPurchased.contentType = eventName;
						itemPurchased.quantity = (int?)value;
				}
		
		MATBinding.MeasureEvent(itemPurchased);

		
	}
}
