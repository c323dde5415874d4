/*
 * Buys coins with a chosen coin product through the server. It then replaces the local user data
 * with the user object from the response and passes the purchased amount to onSuccess.
 */
using static ApiJson.GameApi;
using Data;
using System;
using System.Collections.Generic;

namespace API.Purchase
{
	/// <summary>
	///		購買金幣
	/// </summary>
	public class Coin : APIBase
	{
		private Action<int> onSuccess = null;

		public Coin(CoinProduct coinProduct, Action<int> onSuccess)
		{
			this.onSuccess = onSuccess;

			this.AddParam("coinId", coinProduct.coinId);
		}

		protected override string GetApiPath() { return "/purchase/coin"; }

		protected override void OnAPICallback(string apiResult)
		{
			int purchasedCoin = 0;
			// If the coins value does not parse as an int, TryParse leaves purchasedCoin at 0, and
			// onSuccess receives 0.
			int.TryParse(JsonObject.GetValueByKey(apiResult, "coins"), out purchasedCoin);

			// 執行新的使用者資料
			Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(apiResult);
			ApiJson.GameApi.User user = new ApiJson.GameApi.User((Dictionary<string, object>)result["user"]);
			// The user is updated before onSuccess, so the callback already sees the new balance
			// in runtime data.
			Game.runtimeData.UpdateUser(user);

			onSuccess(purchasedCoin);
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
		}
	}
}
