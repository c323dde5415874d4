namespace Data
{
	/// <summary>
	/// How many of a fairy a user owns; "no fairy" (id 0) is always in stock.
	/// </summary>
	public class UserFairy
	{
		public int fairyId;
		public int stockCount;

		public UserFairy (User user, int fairyId)
		{
			this.fairyId = fairyId;
			user.fairyDict.TryGetValue(fairyId, out stockCount);
		}

		public UserFairy (User user, Fairy fairy) : this(user, fairy.fairyId)
		{
		}

		public bool isInStock { get { return fairyId == 0 || stockCount > 0; } }
	}
}
