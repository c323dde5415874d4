using System.Text.RegularExpressions;

namespace Data
{
	/// <summary>
	/// The stored sign-in: a new instance reads it from PPs, SaveToPPs writes it back.
	/// </summary>
	public class AccountData
	{
		public string uid;
		public string secret;
		public string session;
		public string accName;
		public string accPwd;

		public AccountData ()
		{
			var pref = PPs.userData;
			uid = pref.currentUid;
			secret = pref.currentSecret;
			session = pref.currentSession;
			accName = pref.currentAccName;
			accPwd = pref.currentAccPassword;
		}

		public AccountData (ApiJson.Response.AccountData accountResponse)
		{
			uid = accountResponse.uid;
			secret = accountResponse.secret;
			session = accName = accPwd = string.Empty;
		}

		/// <summary>
		/// 4 to 16 letters or digits each.
		/// </summary>
		public static bool isAccValid (string accName, string accPwd)
		{
			var rule = new Regex("^[A-Za-z0-9]{4,16}$");
			return accName != null && accPwd != null && rule.IsMatch(accName) && rule.IsMatch(accPwd);
		}

		public bool haveLoginData { get { return !string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(secret) || isAccountBinded; } }

		public bool isAccountBinded { get { return !string.IsNullOrEmpty(accName) && !string.IsNullOrEmpty(accPwd); } }

		public void SaveToPPs ()
		{
			var pref = PPs.userData;
			pref.currentUid = uid;
			pref.currentSecret = secret;
			pref.currentSession = session;
			pref.currentAccName = accName;
			pref.currentAccPassword = accPwd;
			PPs.SaveUserData();
		}

		/// <summary>
		/// Forgets the sign-in, also in PPs.
		/// </summary>
		public void ClearData ()
		{
			uid = secret = session = accName = accPwd = string.Empty;
			SaveToPPs();
		}
	}
}
