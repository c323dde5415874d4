namespace Data
{
	/// <summary>
	/// A timed sale price for one outlook.
	/// </summary>
	public class DiscountedOutlook {
		private ApiJson.GameApi.DiscountedOutlook json;

		public DiscountedOutlook (ApiJson.GameApi.DiscountedOutlook json)
		{
			this.json = json;
		}

		public int outlookId { get { return json.outlookId; } }
		public int discountPrice { get { return json.discountPrice; } }

		public ITime discountITime { get { return new ITime(json.discountUntil); } }

		public bool isDiscounting { get { return discountITime.isFuture; } }

		/// <summary>
		/// Percent taken off the outlook's normal cost, e.g. 150 instead of 200 gives 25.
		/// </summary>
		public float discountedPercentage
		{
			get
			{
				OutlookData.PartsData partsData;
				if (!Game.runtimeData.outlookDb.TryGetValue(outlookId, out partsData) || partsData.cost <= 0)
					return 0f;
				return (1f - (float)discountPrice / partsData.cost) * 100f;
			}
		}
	}
}
