/*
 * Wraps one server call: a subclass supplies the path and the handlers, adds parameters through
 * AddParam, and Request sends them via ApiRequest.Send, then routes the decoded ApiResponse by its
 * status. Only a SUCCESS status with no positive error code reaches OnAPICallback. A positive code
 * goes to OnAPICallbackException, and every other status shows a dialog whose single button
 * reloads scene 1. The ApiURL is built lazily and then kept, so parameters added in a subclass
 * constructor gather on the same object that Request later sends.
 */
using UnityEngine;
using HTTP;
using static Common;
using Data;

namespace API
{
	public abstract class APIBase
	{
		private ApiURL _apiURL = null;
		/// <summary>
		/// Created on first access, which is normally the first AddParam in a subclass constructor;
		/// the ApiURL constructor reads the stored uid and session at that moment. Later Request
		/// calls reuse this object, hash parameter included.
		/// </summary>
		protected ApiURL apiURL {
			get
			{
				if(_apiURL == null)
				{
					_apiURL = new ApiURL(GetApiPath());
					_apiURL.method = ApiURL.Method.POST;
				}
				return _apiURL;
			}
		}
		
		protected abstract string GetApiPath();
		protected abstract void OnAPICallback(string apiResult);
		protected abstract void OnAPICallbackException(int errorCode, string message = "", object errorObject = null);
		
		/// <summary>
		/// Passed through to ApiRequest; when it is false the request is sent without waiting, so
		/// the response lambda below never runs.
		/// </summary>
		protected bool shouldWaitRessponse = true;
		
		protected APIBase(){}
		
		protected void AddParam(string key, object value)
		{
			apiURL.AddParams(key, value);
		}
		
		public virtual void Request(bool haveWaitingDialog = true)
		{
			ApiRequest.Send
			(
				apiURL,
				(apiResponse) =>
				{
					switch(apiResponse.apiStatus)
					{
						case ApiStatus.ERROR:
						{
							ActionFail(apiResponse.apiResult);
							break;
						}
						case ApiStatus.SUCCESS:
						{
							// A SUCCESS status can still carry an application error: an errorCode
							// above zero, for example 3, goes to OnAPICallbackException with the
							// parsed message and object instead of to OnAPICallback.
							ApiJson.Response.ErrorResult errorResult = new ApiJson.Response.ErrorResult(apiResponse.apiResult);
							if(errorResult != null && errorResult.errorCode > 0)
							{
								Debugger.Log("[API Error]" + ToString() + " || Code: " + errorResult.errorCode + " || Message: " + errorResult.errorMessage);
								OnAPICallbackException(errorResult.errorCode, errorResult.errorMessage, errorResult.errorObject);
							}
							else
							{
								OnAPICallback(apiResponse.apiResult);
							}
							break;
						}
						case ApiStatus.PARAMS_ERROR:
						{
							ParamMissing(apiResponse.apiResult);
							break;
						}
						case ApiStatus.NOT_SYNC:
						{
							NotSync();
							break;
						}
						case ApiStatus.SESSION_ERROR:
						{
							SessionFail();
							break;
						}
						case ApiStatus.API_NOT_FINISH:
						{
							ApiNotFinish();
							break;
						}
						case ApiStatus.JSON_FAIL:
						{
							// Logs which endpoint returned unparseable text, then shows the raw
							// body.
							Debug.LogError(apiURL.apiPath);
							JSONFail(apiResponse.apiResult);
							break;
						}
					}
				}
				, haveWaitingDialog
				, shouldWaitRessponse
			);
		}
		
		private void ActionFail(string text)
		{
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.apireject.title");
			settings.SetSubTitle(text);
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);
			DialogController.Show(settings);
		}
		
		private void ParamMissing(string text)
		{
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.parammissing.title");
			settings.SetSubTitle(text);
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);
			DialogController.Show(settings);
		}
		
		/// <summary>
		/// Protected, like NotSync, so subclasses can show the same dialog from their own exception
		/// handlers.
		/// </summary>
		protected void JSONFail(string text)
		{
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.json.title");
			settings.SetSubTitle(text);
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);
			DialogController.Show(settings);
		}
		
		private void SessionFail()
		{
			// Writes an empty session into the stored account data before offering the restart.
			AccountData accountData = new AccountData();
			accountData.session = string.Empty;
			accountData.SaveToPPs();
			
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.session.title");
			settings.SetSubTitle("@error.session.message");
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);
			DialogController.Show(settings);
		}
		
		protected void NotSync()
		{
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.notsync.title");
			settings.SetSubTitle("@error.notsync.message");
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);
			DialogController.Show(settings);
		}
		
		private void ApiNotFinish()
		{
			DialogSetting settings = new DialogSetting();
			settings.SetTitle("@error.callingtoofast.title");
			settings.SetSubTitle("@error.callingtoofast.message");
			settings.AddButton("@button.restart", () => {Application.LoadLevel(1);}, true);
			DialogController.Show(settings);
		}
	}
}
