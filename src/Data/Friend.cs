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
		/// The invitation to the room this friend is in, or null.
		/// </summary>
		public GameInvitation GetGameInvitation ()
		{
			return roomInfo != null ? new GameInvitation(this) : null;
		}
	}
}
