/*
 * Registers a new user by sending the chosen name, character id, invitation key, account name and
 * password from a RegisterData. Request checks the invitation key locally first and reports
 * onInvitationFail without a server call when the check fails. Server errors for an invalid name,
 * an invalid invitation code or an existing account go to their own callbacks. Success only calls
 * onSuccess.
 */
using Data;
using System;

namespace API.User
{
	/// <summary>
	///		註冊
	/// </summary>
    public class Setup : APIBase
	{
		private Action onSuccess = null;
		private Action onNameNotAcceptable = null;
		private Action onInvitationFail = null;
        private Action onAccountFail = null;

        private RegisterData registerData;

		public Setup(RegisterData registerData, Action onSuccess, Action onNameNotAcceptable,
             Action onInvitationFail, Action onAccountFail)
		{
			this.onSuccess = onSuccess;
			this.onNameNotAcceptable = onNameNotAcceptable;
			this.onInvitationFail = onInvitationFail;
            this.onAccountFail = onAccountFail;

			this.registerData = registerData;

			this.AddParam("name", registerData.userName);
			// The selected character enum is converted with Common.CharacterEnum2CharacterId
			// before it is sent.
			this.AddParam("characterId", Common.CharacterEnum2CharacterId(registerData.selectedCharacter));
			this.AddParam("invitationKey", registerData.searchKey.key);
            this.AddParam("acc", registerData.accName);
            this.AddParam("pwd", registerData.accPwd);
		}

		protected override string GetApiPath() { return "/user/setup"; }

		/// <summary>
		///		先辦法檢查 inviationKey 是否可以使用
		/// </summary>
		public override void Request(bool haveWaitingDialog)
		{
			// A key of 0 passes this check even if isValid is false, so registration goes ahead.
			// Any other key must be valid.
			if (registerData.searchKey.isValid || registerData.searchKey.key == 0)
			{
				base.Request(haveWaitingDialog);
			}
			else
			{
				// This is the same callback the server's INVITATION_CODE_INVALID error reaches
				// below.
				onInvitationFail();
			}
		}

		protected override void OnAPICallback(string apiResult)
		{
			onSuccess();
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			switch((Common.ErrorCode)errorCode)
			{
				case Common.ErrorCode.INVALID_NAME:
					onNameNotAcceptable();
					break;
				case Common.ErrorCode.INVITATION_CODE_INVALID:
					onInvitationFail();
					break;
                case Common.ErrorCode.ACCOUNT_ALREADY_EXIST:
                    onAccountFail();
                    break;
				// Other error codes call no callback.
				default:	// 未預期的錯誤
					break;
			}

		}

	}
}
