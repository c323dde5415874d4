/*
 * Starts mining of a given type on a slot and sends the slot id together with the enum's integer
 * value as typeId. On success the server's full slot record replaces the cached one, the gem and
 * coin changes are applied, and onSuccess runs. Server error codes fall into an empty handler.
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
	public class MineStart : APIBase
	{
		private Action onSuccess;
		private UserMineSlot mineSlot;
		private MineSlot.MineType mineType;
		
		public MineStart(UserMineSlot mineSlot, MineSlot.MineType mineType, Action onSuccess)
		{
			this.onSuccess = onSuccess;
			this.mineSlot = mineSlot;
			this.mineType = mineType;
			AddParam("mineSlotId", mineSlot.slotId);
			AddParam("typeId", (int)mineType);
		}
		
		protected override string GetApiPath()
		{
			return "/user/mine/start";
		}
		
		protected override void OnAPICallback(string apiResult)
		{
			ApiResult result = new ApiResult(apiResult);
			
			// Only replaces an entry that already exists, keyed by the id the server returns; a
			// slot id that is not in the cache is not added.
			if(Game.runtimeData.user.apiMineSlotsDict.ContainsKey(result.apiMineSlot.mineSlotId))
			{
				Game.runtimeData.user.apiMineSlotsDict[result.apiMineSlot.mineSlotId] = result.apiMineSlot;
			}
			
			Game.runtimeData.user.UpdateValue(Data.User.UpdateType.GEM, result.gemsAdd);
			Game.runtimeData.user.UpdateValue(Data.User.UpdateType.COIN, result.coinsAdd);
			
			onSuccess();
		}
		
		protected override void OnAPICallbackException (int errorCode, string message = "", object errorObject = null)
		{ }
		
		public class ApiResult : JsonObject
		{
			public ApiJson.GameApi.MineSlot apiMineSlot = null;

			public int gemsAdd = 0;
			public int coinsAdd = 0;
			
			public ApiResult(string jsonString) : base(jsonString) { }
			public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject) { }
			
			public override void DeserializeFromDict (Dictionary<string, object> dict)
			{
				// Requires a mineSlot object in the response; a missing key throws during parsing.
				apiMineSlot = new ApiJson.GameApi.MineSlot((Dictionary<string, object>)dict["mineSlot"]);
				TryGetInt("coinsAdd", out coinsAdd);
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
