namespace Data
{
	/// <summary>
	/// A redeem code the user has claimed, with its reward and claim time.
	/// </summary>
	public class RedeemRecord {
		public GameRedeemCode gameRedeemCode;
		public Reward reward;
		public ITime claimTime;

		public RedeemRecord (ApiJson.GameApi.RedeemRecord json)
		{
			this.gameRedeemCode = new GameRedeemCode(json.code);
			this.reward = new Reward(json.reward);
			this.claimTime = new ITime(json.claimTime);
		}
	}
}
