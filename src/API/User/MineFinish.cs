/*
 * Ends mining on one slot and sends only the slot id. On success it clears that slot's start time,
 * finish time and type in the runtime data, records the returned jewel in both the raw and the
 * model jewel dictionaries, and passes the new UserJewel to the caller. The exception handler is
 * empty, so when the server reports an error code onSuccess is not called and nothing is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using API;
using HTTP;
using static Common;
using Data;
using static ApiJson;

namespace API.User
{
	public class MineFinish : APIBase
	{
		private Action<Data.UserJewel> onSuccess;
		private UserMineSlot mineSlot;
		
		public MineFinish(UserMineSlot mineSlot, Action<Data.UserJewel> onSuccess)
		{
			this.onSuccess = onSuccess;
			this.mineSlot = mineSlot;
			AddParam("mineSlotId", mineSlot.slotId);
		}
		
		protected override string GetApiPath()
		{
			return "/user/mine/finish";
		}
		
		protected override void OnAPICallback(string apiResult)
		{
			ApiResult result = new ApiResult(apiResult);
			
			// The indexer needs the slot id to be in apiMineSlotsDict already; a missing key
			// throws.
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineStartTime = 0;
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineFinishTime = 0;
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineType = 0;
			
			int _jewelUid = result.apiJewel.jewelUid;
			
			if(!Game.runtimeData.user.apiJewelsDict.ContainsKey(_jewelUid))
			{
				Game.runtimeData.user.apiJewelsDict.Add(_jewelUid, result.apiJewel);
			}
			
			// Built even when the uid was already present, so the caller may receive an instance
			// other than the one stored.
			Data.UserJewel jewel = new Data.UserJewel(Game.runtimeData.user, _jewelUid, result.apiJewel.jewelId);
			
			if(!Game.runtimeData.user.userJewelsDict.ContainsKey(_jewelUid))
			{
				Game.runtimeData.user.userJewelsDict.Add(_jewelUid, jewel);
			}
			
			onSuccess(jewel);
		}
		
		protected override void OnAPICallbackException (int errorCode, string message = "", object errorObject = null)
		{ }
		
		public class ApiResult : JsonObject
		{
			public ApiJson.GameApi.Jewel apiJewel = null;
			
			public ApiResult(string jsonString) : base(jsonString) { }
			public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject) { }
			
			public override void DeserializeFromDict (Dictionary<string, object> dict)
			{
				// The jewel arrives as a JSON array, hence the List cast.
				apiJewel = new ApiJson.GameApi.Jewel((List<object>)dict["jewel"]);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				return dict;
			}
		}
		
	}
}
