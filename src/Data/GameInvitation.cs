namespace Data
{
	/// <summary>
	/// An invitation to a friend's private room. It travels in the room's "invitation" property as
	/// "hash,ownerSearchKey,targetSearchKey"; the owner is the host, seen as one of the user's
	/// friends.
	/// </summary>
	public class GameInvitation {
		public string invitationHash = string.Empty;
		public int targetSearchKey;
		private int ownerSearchKey;

		/// <summary>
		/// The user invites the given friend to the room the user hosts.
		/// </summary>
		public GameInvitation (Friend target)
		{
			invitationHash = System.Guid.NewGuid().ToString("N").Substring(0, 8);
			ownerSearchKey = Game.runtimeData.user.searchKey;
			targetSearchKey = target.searchKey;
		}

		/// <summary>
		/// Reads a package made by GetPackage; a malformed one gives an invitation that is not valid.
		/// </summary>
		public GameInvitation (string package)
		{
			string[] fields = package.Split(',');
			if (fields.Length == 3) {
				invitationHash = fields[0];
				int.TryParse(fields[1], out ownerSearchKey);
				int.TryParse(fields[2], out targetSearchKey);
			}
		}

		public string GetPackage()
		{
			return invitationHash + "," + ownerSearchKey + "," + targetSearchKey;
		}

		/// <summary>
		/// The host when the host is among the user's friends, otherwise null.
		/// </summary>
		public Friend owner
		{
			get
			{
				Friend friend;
				Game.runtimeData.ownedFriends.TryGetValue(ownerSearchKey, out friend);
				return friend;
			}
		}

		/// <summary>
		/// True when the invitation is for the user and the host's room can be seen.
		/// </summary>
		public bool isValid
		{
			get
			{
				return !string.IsNullOrEmpty(invitationHash) && targetSearchKey == Game.runtimeData.user.searchKey
					&& owner != null && owner.roomInfo != null;
			}
		}
	}
}
