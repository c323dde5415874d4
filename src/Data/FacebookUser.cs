namespace Data
{
	/// <summary>
	/// A Facebook account; an empty uid means none is linked.
	/// </summary>
	public class FacebookUser
	{
		public string facebookUid = string.Empty;
		public string facebookName = string.Empty;

		public FacebookUser (string facebookUid, string facebookName)
		{
			this.facebookUid = facebookUid ?? string.Empty;
			this.facebookName = facebookName ?? string.Empty;
		}

		public FacebookUser (FacebookController.FacebookFriend facebookFriend) : this(facebookFriend.fid, facebookFriend.name)
		{
		}

		public bool isFacebookConnected { get { return !string.IsNullOrEmpty(facebookUid); } }
	}
}
