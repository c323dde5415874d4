/*
 * Binds an account name and password to the current user through the server. A successful answer
 * carries no data, and the method just calls onSuccess. Three error codes are translated into the
 * nested ErrorType values for onFail; any other code invokes neither callback.
 */
using static ApiJson.GameApi;
using System;

namespace API.User
{
    /// <summary>
    ///		輸入使用者名稱及密碼設定
    /// </summary>
    public class ApiUserAccountSetup : APIBase
    {
        /// <summary>
        /// These are the failure kinds the caller receives. Each one is produced from a single
        /// server error code in OnAPICallbackException.
        /// </summary>
        public enum ErrorType
        {
            ACC_EXIST,
            ALREADY_BINDED,
            INVALID
        }

        private Action onSuccess = null;
        private Action<ErrorType> onFail = null;

        public ApiUserAccountSetup(string accName, string accPassword, Action onSuccess, Action<ErrorType> onFail)
        {
            this.onSuccess = onSuccess;
            this.onFail = onFail;

            this.AddParam("acc", accName);
            this.AddParam("pwd", accPassword);
        }

        protected override string GetApiPath() { return "/user/acc/setup"; }

		protected override void OnAPICallback(string apiResult)
		{
            // The response body is not read, and runtime data is not changed here.
            onSuccess();
		}

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            switch ((Common.ErrorCode)errorCode)
            {
                case Common.ErrorCode.ACCOUNT_NAME_EXIST:
                    onFail(ErrorType.ACC_EXIST);
                    break;
                // ACCOUNT_ALREADY_EXIST maps to ALREADY_BINDED. ACC_EXIST comes only from
                // ACCOUNT_NAME_EXIST.
                case Common.ErrorCode.ACCOUNT_ALREADY_EXIST:
                    onFail(ErrorType.ALREADY_BINDED);
                    break;
                case Common.ErrorCode.INVALID_REQUEST:
                    onFail(ErrorType.INVALID);
                    break;
                default:
                    break;
            }
        }

    }
}
