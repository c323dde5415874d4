using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UniWebView message class. This message is triggered when you calling `window.location` in js inside of UniWebView.
/// The raw message can be retrived from `rawMessage` property. Also a helper structure will parse the rawMessage 
/// to an easy-using model contains `scheme`, `path` and `args`.
/// </summary>
public struct UniWebViewMessage
{
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		string[] components = rawMessage.Split(new string[] {"://"}, System.StringSplitOptions.None);
		
		if (components.Length >= 2) {
			scheme = components[0];
			
			string joinedPath = string.Empty;
			// Any further "://" pieces are joined without the separator.
			for (int i = 1; i < components.Length; i++) {
				joinedPath += components[i];
			}
			
			string[] pathComponents = joinedPath.Split('?');
			// Trailing slashes are dropped, so "open/" and "open" give the same path.
			path = pathComponents[0].TrimEnd('/');
			
			args = new Dictionary<string, string>();
			if (pathComponents.Length > 1) {
				string[] argsArray = pathComponents[1].Split('&');
				foreach (string keyValue in argsArray) {
					string[] kv = keyValue.Split('=');
					// Pairs without '=' are skipped, and a repeated key keeps its last value.
					if (kv.Length > 1) {
						args[kv[0]] = WWW.UnEscapeURL(kv[1]);
					}
				}
			}
		} else {
			// When there is no "://", scheme, path and args stay null.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
	
	public string rawMessage {
		get;
		private set;
	}
	
	public string scheme {
		get;
		private set;
	}
	
	public string path {
		get;
		private set;
	}
	
	public Dictionary<string, string> args {
		get;
		private set;
	}
}
