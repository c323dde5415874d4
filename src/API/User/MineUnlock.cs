/*
 * Unlocks a mine slot. On success the cached slot is marked unlocked, its start time, finish time
 * and type are zeroed, and the returned gem change is applied before onSuccess. Unlike the other
 * mine calls, a server error code here shows the not-in-sync dialog.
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
	public class MineUnlock : APIBase
	{
		private Action onSuccess;
		private UserMineSlot mineSlot;
		
		public MineUnlock(UserMineSlot mineSlot, Action onSuccess)
		{
			this.onSuccess = onSuccess;
			this.mineSlot = mineSlot;
			AddParam("mineSlotId", mineSlot.slotId);
		}
		
		protected override string GetApiPath()
		{
			return "/user/mine/unlock";
		}
		
		protected override void OnAPICallback(string apiResult)
		{
			ApiResult result = new ApiResult(apiResult);
			
			// The same reset as after finishing, plus the unlocked flag; the slot id must already
			// be cached.
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].isUnlocked = true;
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineStartTime = 0;
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineFinishTime = 0;
			Game.runtimeData.user.apiMineSlotsDict[mineSlot.slotId].mineType = 0;
			
			Game.runtimeData.user.UpdateValue(Data.User.UpdateType.GEM, result.gemsAdd);
			
			onSuccess();
		}
		
		protected override void OnAPICallbackException (int errorCode, string message = "", object errorObject = null)
		{
			// Reuses the base dialog whose button reloads scene 1; onSuccess is not called.
			NotSync();
		}
		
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
