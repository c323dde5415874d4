/*
 * Wraps the Facebook SDK behind static methods that forward to one lazily created instance. Each
 * flow first initializes the SDK. It then either uses the current login or logs in, and stores the
 * access token in obscured prefs. Invites and feed posts run only after login. The friend list
 * call relies on the stored token: when the token is missing it logs in and retries, and when the
 * token is rejected it clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Facebook;
using Facebook.MiniJSON;

public class FacebookController
{
	public class FacebookFriend
	{
		public string fid = "";
		public string name = "";
	}
	
	private static FacebookController _instance = null;	
	private static FacebookController instance { get { if(_instance == null) _instance = new FacebookController(); return _instance; } }
	
	/// <summary>
	/// Static, so it survives Clear replacing the instance. It is set only in the Init callback;
	/// once it is true, later calls skip FB.Init and only activate the app.
	/// </summary>
	private static bool isFacebookInit = false;
	
	private bool haveAccessToken { get { return !string.IsNullOrEmpty(accessToken); } }
	
	/// <summary>
	/// Kept under one prefs key, so it outlives the instance; an empty string means no token.
	/// </summary>
	private string accessToken { get { return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FACEBOOK_ACCESSTOKEN", string.Empty); } set { CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FACEBOOK_ACCESSTOKEN", value); } }
	
	public static void FacebookInit(Action onComplete = null) { instance._FacebookInit(onComplete); }
	
	private void _FacebookInit(Action onComplete = null)
	{
		if(!isFacebookInit)
		{
			FB.Init
			(
				() =>
				{
					isFacebookInit = true;
					FB.ActivateApp();
					if(onComplete != null) onComplete();
				},
				(isHide) =>
				{
				}
			);
		}
		else
		{
			FB.ActivateApp();
			if(onComplete != null) onComplete();
		}
	}
	
	public static void Clear()
	{
		FB.Logout();
		// A new instance is made, and the stored access token in prefs is emptied.
		instance.accessToken = string.Empty;
		_instance = new FacebookController();
	}
	
	public static void FacebookLogin(Action onComplete, Action onFail) { instance._FacebookLogin(onComplete, onFail); }
	
	private void _FacebookLogin(Action onComplete, Action onFail)
	{		
		_FacebookInit
		(
			() =>
			{
				// An existing login skips the login dialog and only refreshes the stored token.
				if(FB.IsLoggedIn)
				{
					accessToken = FB.AccessToken;
					onComplete();
				}
				else
				{
					FB.Login
					(
						"email,public_profile,user_friends", 
						(result) =>
						{
							// Both an SDK error and a cancelled login, where there is no error but
							// the user is still logged out, count as failure.
							if(result.Error != null)
							{
								onFail();
							}
							else if(!FB.IsLoggedIn)
							{
								onFail();
							}
							else
							{
								accessToken = FB.AccessToken;
								onComplete();
							}
						}	
					);
				}
			}
		);
	}
	
	public static void InviteFriends(Action onComplete, Action onFail) { instance._InviteFriends(onComplete, onFail); }
	
	public void _InviteFriends(Action onComplete, Action onFail)
	{
		_FacebookLogin
		(
			() =>
			{
				// Calls onComplete whatever the result is, after logging its text and error.
				FacebookDelegate callback = (FBResult result) =>
				{
					Debug.LogWarning("FB Text: " + result.Text);
					Debug.LogWarning("FB Error: " + result.Error);
					onComplete();
				};
				
				FB.AppRequest
				("Come play this great game!",
				data:			string.Empty,
				title:			string.Empty,
				callback:		callback);
			},	
			() =>
			{
				onFail();
			}
		);
	}
	
	public static void GetFriendList(Action<List<FacebookFriend>> onComplete, Action onFail) { instance._GetFriendList(onComplete, onFail); }
	
	public void _GetFriendList(Action<List<FacebookFriend>> onComplete, Action onFail)
	{
		_FacebookInit
		(
			() =>
			{
				// A stored token goes straight to the Graph call. Without one, login runs first
				// and the method calls itself again, and by then login has stored a token.
				if(haveAccessToken)
				{
					List<FacebookFriend> facebookFriends = new List<FacebookFriend>();
					
					FB.API
					(
						"/me/friends",
						HttpMethod.GET,
						(result) =>
						{
							if(result.Error == null)
							{
								var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
								if(dict.ContainsKey("data"))
								{
									List<object> list = (List<object>)dict["data"];
					
									list.ForEach
									(
										(friend) =>
										{
											Dictionary<string, object> friendDict = (Dictionary<string, object>)friend;
											if(friendDict.ContainsKey("id") && friendDict.ContainsKey("name"))
											{
												// Entries that lack an id or a name are skipped, so
												// the list can be shorter than the data array.
												facebookFriends.Add(new FacebookFriend(){ fid = friendDict["id"].ToString(), name = friendDict["name"].ToString() });
											}
										}
									);
								}
								
								onComplete(facebookFriends);
							}
							else
							{
								// A failed call clears the token, so the next request goes through
								// login again.
								accessToken = "";
								onFail();
							}
						},
						new Dictionary<string, string>()
						{
							{"limit", "5000"},
							{"access_token", accessToken}
						}
					);
				}
				else
				{
					_FacebookLogin
					(
						() => { _GetFriendList(onComplete, onFail); },
						onFail
					);
				}
			}
		);
	}
	
	public static string GetProfilePicUrl(string fid, Vector2 size)
	{
		// The float sizes are joined in as text; a size of (64, 64), for example, gives width=64
		// and height=64.
		return "https://graph.facebook.com/" + fid + "/picture?type=square&width=" + size.x + "&height=" + size.y;
	}
	
	public static void ShareInvitation(Data.BaseUser baseUser)
	{
		instance._FacebookLogin
		(
			() =>
			{
				FB.Feed
				(
					"",
					"https://example.com/myapp/?storyID=thelarch",
					"The Larch",
					"I thought up a witty tagline about larches",
					"There are a lot of larch trees around here, aren't there?",
					"https://example.com/myapp/assets/1/larch.jpg",
					"",
					"",
					"",
					"",
					null,
					(FBResult result) =>
					{
					});
			},
			() => { }
		);
	}
	
	/// <summary>
	/// The value is attached under the label key only when a label is given. The event is logged
	/// either way with a value of 1, because the if covers only the Add.
	/// </summary>
	public static void LogEvent(string eventName, string label = null, int value = 0)
	{
		var dict = new Dictionary<string, object>();
		if(!string.IsNullOrEmpty(label))
			dict.Add(label, value);
			
			FB.AppEvents.LogEvent(eventName, 1f, dict);
	}
}
