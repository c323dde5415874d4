/*
 * Asks the server for a new account, sending only the app version. On success, onSuccess receives
 * a Data.AccountData built from the reply. Unlike in Login, any error code not listed goes to
 * onFail, so an error always reaches one callback.
 */
using System;
using UnityEngine;
using static ApiJson.GameApi;

namespace API.User 
{
	public class NewAccount : APIBase 
	{
		private Action<Data.AccountData> onSuccess;
		private Action onFail;
        private Action<string> onMaintenance;
        private Action<string> onVersionExpired;
		private Action onRetry;

        public NewAccount(Action<Data.AccountData> onSuccess, Action onFail, Action<string> onMaintenance, Action<string> onVersionExpired, Action onRetry) 
		{
			this.onSuccess = onSuccess;
			this.onFail = onFail;
            this.onMaintenance = onMaintenance;
            this.onVersionExpired = onVersionExpired;
			this.onRetry = onRetry;

            AddParam("appVersion", Game.Config.buildVersion);
		}

        protected override string GetApiPath() => "/user/newAccount";

        protected override void OnAPICallback(string apiResult)
        {
            // to parse NewAccount data
            var accountData = new ApiJson.Response.AccountData(apiResult);

            // update data
            var data = new Data.AccountData(accountData);
            // Nothing is saved here, so storing the account is left to the callback.
            onSuccess(data);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Code 30 asks the caller to retry. Any other code calls onFail.
            switch( errorCode ) {
            // Codes 3 and 17 go to the same kinds of callbacks as they do in Login.
            case 3:
                onMaintenance( message );
                break;
            case 17:
                onVersionExpired( message );
                break;
			case 30:
				onRetry();
				break;
			default:
				onFail();
				break;
            }
        }
    }
}
