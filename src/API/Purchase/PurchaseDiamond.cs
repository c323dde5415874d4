/*
 * Two requests buy diamonds through the same /purchase/diamond endpoint. Diamond picks a product
 * by diamondId. DiamondAndroid instead sends a third-party product id and purchase token. Both
 * parse the diamonds count and the updated user from the response, apply the user to
 * Game.runtimeData and pass the count on. They differ only in how failures are reported.
 */
using static ApiJson.GameApi;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace API.Purchase
{
	/// <summary>
	///		IOS 購買鑽石
	/// </summary>
	public class Diamond : APIBase
	{
		private Action<int> onSuccess = null;
		private Action<int> onFail = null;

		public Diamond(Data.DiamondProduct diamondProduct, Action<int> onSuccess, Action<int> onFail)
		{
			this.onSuccess = onSuccess;
			this.onFail = onFail;

			this.AddParam("diamondId", diamondProduct.diamondId);
			// For this request, thirdPartyProductId and token are always the string "0"; the
			// product is chosen by diamondId alone.
			this.AddParam("thirdPartyProductId", "0");
			this.AddParam("token", "0");
		}

		protected override string GetApiPath() { return "/purchase/diamond"; }
		
		protected override void OnAPICallback(string apiResult)
		{
			Debug.Log(apiResult);
			int purchasedDiamond = 0;
			// A missing or non-numeric diamonds value leaves purchasedDiamond at 0.
			int.TryParse(JsonObject.GetValueByKey(apiResult, "diamonds"), out purchasedDiamond);			// 得到購買得到的鑽石

			// 執行新的使用者資料
			Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(apiResult);
			ApiJson.GameApi.User user = new ApiJson.GameApi.User((Dictionary<string, object>)result["user"]);
			Game.runtimeData.UpdateUser(user);

			onSuccess(purchasedDiamond);
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			// Every error code, known or not, is passed unchanged to onFail.
			onFail(errorCode);
		}
	}

	/// <summary>
	///		Android 購買鑽石
	/// </summary>
	public class DiamondAndroid : APIBase
	{
		private Action<int> onSuccess = null;
		private Action onInvalidPayment = null;
		private Action onAreadyClaimed = null;

		public DiamondAndroid(string thirdPartyProductId, string token, Action<int> onSuccess, Action onInvalidPayment, Action onAreadyClaimed)
		{
			this.onSuccess = onSuccess;
			this.onInvalidPayment = onInvalidPayment;
			this.onAreadyClaimed = onAreadyClaimed;

			// For this request, diamondId is always the string "0"; the product comes from
			// thirdPartyProductId and token.
			this.AddParam("diamondId", "0");
			this.AddParam("thirdPartyProductId", thirdPartyProductId);
			this.AddParam("token", token);
		}

		protected override string GetApiPath() { return "/purchase/diamond"; }

		protected override void OnAPICallback(string apiResult)
		{
			int purchasedDiamond = 0;
			int.TryParse(JsonObject.GetValueByKey(apiResult, "diamonds"), out purchasedDiamond);			// 得到購買得到的鑽石

			// 執行新的使用者資料
			Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(apiResult);
			ApiJson.GameApi.User user = new ApiJson.GameApi.User((Dictionary<string, object>)result["user"]);
			Game.runtimeData.UpdateUser(user);

			onSuccess(purchasedDiamond);
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			switch ((Common.ErrorCode)errorCode)
			{
				case Common.ErrorCode.INVALID_GOOGLE_PAYMENT_RECEIPT:
					onInvalidPayment();
					break;
				case Common.ErrorCode.ALREADY_CLAIMED_GOOGLE_PURCHASE:
					onAreadyClaimed();
					break;
				// Other errors reach no callback, so the caller gets neither onInvalidPayment nor
				// onAreadyClaimed.
				default:	// 未預期的錯誤
					break;
			}
		}

	}

}
