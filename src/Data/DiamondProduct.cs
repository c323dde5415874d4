namespace Data
{
	/// <summary>
	/// A diamond pack sold through a store; the store's price replaces displayPrice and marks it
	/// available once the store knows the product.
	/// </summary>
	public class DiamondProduct {
		public enum ThirdPartyPlatform {
			ANDROID = 1
		}

		private ApiJson.DatabaseApi.DiamondData json;

		public string displayPrice;
		public bool isAvailable = false;

		/// <summary>
		/// The product data carries no offer or purchase-limit fields, so these stay off.
		/// </summary>
		public bool isBuyOnceOnly = false;
		public string specialOfferText = string.Empty;

		public DiamondProduct (ApiJson.DatabaseApi.DiamondData json)
		{
			this.json = json;
			this.displayPrice = json.displayPrice;
		}

		public int diamondId { get { return json.diamondId; } }
		public int diamonds { get { return json.diamonds; } }
		public string displayName { get { return json.displayName; } }
		public string spriteName { get { return json.spriteName; } }
		public string thirdPartyProductId { get { return json.thirdPartyProductId; } }
		public ThirdPartyPlatform thirdPartyPlatform { get { return (ThirdPartyPlatform)json.thirdPartyPlatform; } }

		public bool isSpecialOffer { get { return !string.IsNullOrEmpty(specialOfferText); } }
	}
}
