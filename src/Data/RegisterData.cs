namespace Data
{
	/// <summary>
	/// What the registration views collect for the setup request.
	/// </summary>
	public class RegisterData
	{
		public CharacterId selectedCharacter = CharacterId.NONE;
		public string userName = string.Empty;
		public GameSearchKey searchKey = new GameSearchKey(0);
		public string accName = string.Empty;
		public string accPwd = string.Empty;
	}
}
