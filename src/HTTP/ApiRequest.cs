/*
 * Runs HTTP calls for ApiURL objects with Unity's WWW; each Send creates a new GameObject that
 * carries an ApiRequest component, and that component's coroutine makes the call. The coroutine
 * can wait behind a loading dialog, and it polls until the request finishes, fails or times out.
 * It then does one of three things: dismisses the dialog and hands an ApiResponse to the caller,
 * shows a restart dialog on a transport error, or offers a resend on timeout. When the caller does
 * not wait, the callback never fires.
 */
using UnityEngine;
using System.Collections;
using System;

namespace HTTP
{
	public class ApiRequest : MonoBehaviour
	{
		[Serializable]
		public class Param
		{
			public string key = "";
			public string value = "";
		}
		
		public string requestCallBack = "";
		public ApiURL thisApiURL;
		
		private int requestId;
		/// <summary>
		/// A static counter shared by every request, used only to number GameObject names such as
		/// HTTP.Request#0 and HTTP.Request#1.
		/// </summary>
		private static int requestCount = 0;
		/// <summary>
		/// Seconds since the request started, updated while polling.
		/// </summary>
		public float responseTime = 0f;

		private static ApiRequest Create()
		{
			GameObject gameObject = new GameObject();
			ApiRequest apiRequest = gameObject.AddComponent<ApiRequest>();
			apiRequest.requestId = requestCount++;
			apiRequest.name = "HTTP.Request#" + apiRequest.requestId;
			
			return apiRequest;
		}
		
		public static void Send(ApiURL url, Action<ApiResponse> onResponse, bool haveDialog = true, bool shouldWaitRessponse = true)
		{
			ApiRequest apiRequest = Create();
			apiRequest._Send(url, onResponse, haveDialog, shouldWaitRessponse);
		}
		
		private void _Send(ApiURL url, Action<ApiResponse> onResponse, bool haveDialog, bool shouldWaitRessponse)
		{
			if(haveDialog)
			{
				// With a dialog, the coroutine starts only after the loading dialog reports that
				// it is shown.
				DialogController.ShowLoading
				(
					() =>
					{
						StartCoroutine(_SendAsync(url, onResponse, shouldWaitRessponse));
					}
				);
			}
			else
			{
				StartCoroutine(_SendAsync(url, onResponse, shouldWaitRessponse));
			}
		}
		
		private IEnumerator _SendAsync(ApiURL url, Action<ApiResponse> onResponse, bool shouldWaitRessponse)
		{
			thisApiURL = url;
			// Waits one frame before building the request.
			yield return null;
			
			WWW www = null;
			
			DateTime startTime = DateTime.Now;
			
			if(url.method == ApiURL.Method.GET)
			{
				www = new WWW(url.fullUrl + url.paramsString);
			}
			else if(url.method == ApiURL.Method.POST)
			{
				System.Collections.Generic.Dictionary<string, string> headers = url.paramsForm.headers;
				// The default headers are added only when the form's headers have no Content-Type,
				// so a form that already sets it keeps its own headers.
				if(!headers.ContainsKey("Content-Type"))
				{
					headers.Add("Content-Type", "application/x-www-form-urlencoded");
					headers.Add("Expect", "100-Continue");					
					headers.Add("Expires", "0");
					headers.Add("Cache-Control", "no-cache");
					headers.Add("Pragma", "no-cache");
				}
				
				www = new WWW(url.fullUrl, url.paramsForm.data, headers);
			}
			
			Debugger.Log("[" + this.gameObject.name + "] API Request: " + url.fullUrl, url.paramsTrace);	
			
			if(shouldWaitRessponse)
			{
				// Polls every 0.2 seconds. With a timeout of 10, for example, the loop stops at
				// the first check after 10 seconds have passed, even if the request is still
				// running.
				while(!www.isDone && www.error == null && responseTime < (int)Game.Config.HTTP_TIMEOUT)
				{
					responseTime = (float)(DateTime.Now - startTime).TotalMilliseconds / 1000f;
					yield return new WaitForSeconds(0.2f);
				}
				
				System.Collections.Generic.Dictionary<string, string> wwwHeaders = www.responseHeaders;
				System.Collections.Generic.List<string> responseHeaders = new System.Collections.Generic.List<string>();
				foreach(System.Collections.Generic.KeyValuePair<string, string> kvp in wwwHeaders)
				{
					responseHeaders.Add(kvp.Key + ": " + kvp.Value);
				}

				Debugger.Log("[WWW HEADER] API Request: Callback return", string.Join("\n", responseHeaders.ToArray()));	
				
				if(www.isDone && www.error == null)
				{
					Debugger.Log("[" + this.gameObject.name + "] API Request: Callback return", www.text);	
				
					// The response is handed over only after the loading dialog has closed.
					DialogController.DismissCurrent
					(
						() =>
						{
							requestCallBack = www.text;
							onResponse(new ApiResponse(www.text));
							www.Dispose();
						}
					);
				}
				else if(www.error != null)
				{
					requestCallBack = www.error;
					RequestError(www.responseHeaders);
					www.Dispose();
				}
				else
				{
					System.Collections.Generic.List<string> headers = new System.Collections.Generic.List<string>();
					foreach(System.Collections.Generic.KeyValuePair<string, string> entry in url.paramsForm.headers)
					{
						headers.Add(entry.Key + ": " + entry.Value);
					}
					
					Debugger.Log("WWW HEADER", string.Join("\n", headers.ToArray()));
					// Reached when the loop ended by timeout, with the request neither done nor
					// failed.
					RequestTimeout(url, onResponse);
				}
			}
		}
		
		private void RequestTimeout(ApiURL url, Action<ApiResponse> onResponse)
		{
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.request.title");
			settings.SetSubTitle("@error.request.message");
			// The retry button resends the same ApiURL with the default options, so the loading
			// dialog shows again and the same parameters and hash are sent.
			settings.AddButton("@button.restart", () => { Send(url, onResponse); }, true);
			DialogController.Show(settings);
		}
		
		private void RequestError(System.Collections.Generic.Dictionary<string, string> headers)
		{
			// Puts the STATUS response header, if there is one, in front of the translated
			// message.
			string status = headers.ContainsKey("STATUS") ? headers["STATUS"] + "\n" : "";
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.system01.title");
			settings.SetSubTitle(status + Translate.T("error.system.message"));
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);	
			DialogController.Show(settings);
		}
	}
}
