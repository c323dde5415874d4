/*
 * Checks an account name and password with the server. On success it builds a Data.AccountData
 * from the response and passes it to onSuccess. Failures are narrowed to the nested ErrorType:
 * ACCOUNT_INCORRECT becomes WRONG_ACC_PWD, ACCOUNT_CAN_OPEN becomes CAN_OPEN and INVALID_REQUEST
 * becomes INVALID. Any other code invokes no callback.
 */
using System;

namespace API.User
{
    /// <summary>
    ///		輸入使用者名稱及密碼驗證
    /// </summary>
    public class ApiUserAccountValidate : APIBase
    {
        /// <summary>
        /// These values are delivered only through onFail; the success path never produces one.
        /// </summary>
        public enum ErrorType
        {
            WRONG_ACC_PWD,
            CAN_OPEN,
            INVALID
        }

        private Action<Data.AccountData> onSuccess = null;
        private Action<ErrorType> onFail = null;

        public ApiUserAccountValidate(string accName, string accPassword, Action<Data.AccountData> onSuccess, Action<ErrorType> onFail)
        {
            this.onSuccess = onSuccess;
            this.onFail = onFail;

            this.AddParam("acc", accName);
            this.AddParam("pwd", accPassword);
        }

        protected override string GetApiPath() { return "/user/acc/validate"; }

		protected override void OnAPICallback(string apiResult)
		{
            // The raw JSON is first parsed into the response type, then converted to the
            // data-layer type that the caller receives.
            ApiJson.Response.AccountData accountResponse = new ApiJson.Response.AccountData(apiResult);
            Data.AccountData accountData = new Data.AccountData(accountResponse);
            onSuccess(accountData);
		}

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            switch ((Common.ErrorCode)errorCode)
            {
                case Common.ErrorCode.ACCOUNT_INCORRECT:
                    onFail(ErrorType.WRONG_ACC_PWD);
                    break;
                case Common.ErrorCode.ACCOUNT_CAN_OPEN:
                    onFail(ErrorType.CAN_OPEN);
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
