namespace Data
{
	/// <summary>
	/// Another user. Online state and room come from Photon's friend list.
	/// </summary>
	public class Friend : BaseUser
	{
		public ITime lastUpdatedTime;

		public Friend (ApiJson.GameApi.SimpleUser json) : base(json)
		{
			lastUpdatedTime = new ITime(json.lastUpdated);
		}

		public Friend (ApiJson.GameApi.BaseUser json) : base(json)
		{
			lastUpdatedTime = new ITime(json.lastUpdated);
		}

		public bool isOnline { get { return MultiplayController.GetFriendInfo(this) != null; } }

		public RoomInfo roomInfo { get { return MultiplayController.GetRoomInfoFromFriends(this); } }

		/// <summary>
		/// The user's invitation among the packages of the room this friend hosts, or null.
		/// </summary>
		public GameInvitation GetGameInvitation ()
		{
			object packages;
			if (roomInfo == null || !roomInfo.customProperties.TryGetValue("invitation", out packages) || packages == null)
				return null;
			foreach (string package in packages.ToString().Split('|'))
			{
				GameInvitation invitation = new GameInvitation(package);
				if (invitation.targetSearchKey == Game.runtimeData.user.searchKey && invitation.owner == this)
					return invitation;
			}
			return null;
		}
	}
}
