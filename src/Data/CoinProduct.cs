namespace Data
{
	/// <summary>
	/// A coin pack bought with diamonds.
	/// </summary>
	public class CoinProduct {
		private ApiJson.DatabaseApi.CoinData json;

		public CoinProduct (ApiJson.DatabaseApi.CoinData json)
		{
			this.json = json;
		}

		public int coinId { get { return json.coinId; } }
		public int coins { get { return json.coins; } }
		public string displayName { get { return json.displayName; } }
		public string spriteName { get { return json.spriteName; } }

		public GameDiamond diamondPrice { get { return new GameDiamond(json.price); } }

		/// <summary>
		/// Reads the signed-in user, so Game.runtimeData.user must be set before this is used.
		/// </summary>
		public bool isEnoughDiamondToBuy { get { return Game.runtimeData.user.diamonds >= json.price; } }
	}
}
