/*
 * Asks the server to speed up mining on one slot. On success it rewrites the cached slot so that
 * it started now and finishes two timestamp units later, applies the returned gem change and calls
 * onSuccess. Server error codes fall into an empty handler.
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
	public class MineSpeedUp : APIBase
	{
		private Action onSuccess;
		private UserMineSlot mineSlot;
		
		public MineSpeedUp(UserMineSlot mineSlot, Action onSuccess)
		{
			this.onSuccess = onSuccess;
			this.mineSlot = mineSlot;
			AddParam("mineSlotId", mineSlot.slotId);
		}
		
		protected override string GetApiPath()
		{
			return "/user/mine/speedUp";
		}
		
		protected override void OnAPICallback(string apiResult)
		{
			ApiResult result = new ApiResult(apiResult);
			
			// Uses two separate ITime readings; a timestamp of 1000, for example, gives start 1000
			// and finish 1002, so the slot shows as almost done in local data.
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineStartTime = new ITime().unixTimeStamp;
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineFinishTime = new ITime().unixTimeStamp + 2;
			Game.runtimeData.user.UpdateValue(Data.User.UpdateType.GEM, result.gemsAdd);
			
			onSuccess();
		}
		
		protected override void OnAPICallbackException (int errorCode, string message = "", object errorObject = null)
		{ }
		
		public class ApiResult : JsonObject
		{
			public int gemsAdd = 0;
			
			public ApiResult(string jsonString) : base(jsonString) { }
			public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject) { }
			
			public override void DeserializeFromDict (Dictionary<string, object> dict)
			{
				TryGetInt("gemsAdd", out gemsAdd);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				return dict;
			}
		}
	}
}
