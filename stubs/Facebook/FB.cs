// Stand-in for the Facebook Unity SDK (6.x API: FB, FBResult, FacebookDelegate, Facebook.HttpMethod): Init succeeds;
// nobody is signed in, so Login, API, AppRequest and Feed answer with a cancelled error, unless a test has set
// FB.TestAccessToken (the account that a login then signs in); the graph lists the friends a test has put in
// FB.TestFriends. Nothing reaches Facebook.
using System;
using System.Collections.Generic;
using Facebook;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	internal FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	// Test-only: the access token of the account that signs in when Login is called; null: the player cancels.
	public static string TestAccessToken;
	// Test-only: the signed-in account's Facebook friends, id to name; none unless a test adds them.
	public static readonly Dictionary<string, string> TestFriends = new Dictionary<string, string>();

	public static bool IsLoggedIn { get; private set; }
	public static string AccessToken { get; private set; } = "";

	public static void Init(Action onInitComplete, Action<bool> onHideUnity) { onInitComplete(); }
	public static void ActivateApp() { }

	public static void Logout()
	{
		IsLoggedIn = false;
		AccessToken = "";
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (TestAccessToken != null)
		{
			IsLoggedIn = true;
			AccessToken = TestAccessToken;
		}
		Answer(callback, "{}");
	}

	// Signed in, the graph holds only the account's friends: a query gives them as its data.
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		var data = new List<object>();
		foreach (var friend in TestFriends)
			data.Add(new Dictionary<string, object> { { "id", friend.Key }, { "name", friend.Value } });
		Answer(callback, MiniJSON.Json.Serialize(new Dictionary<string, object> { { "data", data } }));
	}

	public static void AppRequest(string message, string data, string title, FacebookDelegate callback) { Answer(callback, "{}"); }

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
		FacebookDelegate callback)
	{
		Answer(callback, "{}");
	}

	static void Answer(FacebookDelegate callback, string text)
	{
		if (callback != null) callback(IsLoggedIn ? new FBResult(text, null) : new FBResult("", "cancelled"));
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float valueToSum, Dictionary<string, object> parameters) { }
	}
}
