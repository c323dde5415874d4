/*
 * Unlocks an outlook by its id. The server answers with the whole user record and the list of
 * owned outlook ids, and these replace the runtime copies through UpdateUser and
 * UpdateOwnedOutlooks before onSuccess runs. Server error codes are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using API;
using HTTP;
using static Common;
using Data;

namespace API.User
{
	public class OutlookUnlock : APIBase
	{
		private Action onSuccess;
		
		public OutlookUnlock(int outlookId, Action onSuccess)
		{
			this.onSuccess = onSuccess;
			AddParam("outlookId", outlookId);
		}
		
		protected override string GetApiPath()
		{
			return "/user/outlook/unlock";
		}
		
		protected override void OnAPICallback(string apiResult)
		{
			ApiResult result = new ApiResult(apiResult);
			Game.runtimeData.UpdateUser(result.user);
			Game.runtimeData.UpdateOwnedOutlooks(result.ownedOutlookIds);
			
			onSuccess();
		}
		
		protected override void OnAPICallbackException (int errorCode, string message = "", object errorObject = null)
		{ }
		
		public class ApiResult : JsonObject
		{
			public ApiJson.GameApi.User user;
			public int[] ownedOutlookIds;
			
			public ApiResult(string jsonString) : base(jsonString) { }
			public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject) { }
			
			public override void DeserializeFromDict (Dictionary<string, object> dict)
			{
				user = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);
				// Read from the ownedOutlooks key, although the field is named ownedOutlookIds.
				TryGetIntArray("ownedOutlooks", out ownedOutlookIds);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				return dict;
			}
		}
		
	}
}
