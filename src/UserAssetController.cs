/*
 * Gates a spend on the current user's balance. When the coin, diamond or secret stone amount is
 * enough, onAccept runs at once; otherwise a dialog is shown and the outcome depends on what the
 * player picks.
 */
using UnityEngine;

// Thí controller là ngân hàng của người chơi
public class UserAssetController {
	
	private Data.User user { get { return Game.runtimeData.user; } }
	public void CoinRequire (GameCoin gameCoin, System.Action onAccept, System.Action onReject)
	{
		if (user.gameCoin.coin >= gameCoin.coin)
			onAccept();
		else
		{
			DialogSetting setting = new DialogSetting();
			setting.SetTitle("@error.coins.insufficient.title");
			setting.SetSubTitle(string.Format("@error.coins.insufficient.message#@coinNeed#{0}#", gameCoin.coinString));
			// Cancelling calls onReject. The buy button opens the coin purchase, whose completion
			// callback repeats this whole check, so the dialog can appear again while the player
			// is still short.
			setting.SetCancelButton(onReject);
			setting.AddButton("@error.coins.insufficient.action", delegate() {
				BuyAssetController.BuyCoin (delegate() {
					CoinRequire (gameCoin, onAccept, onReject); // khi hoàn tất, kiểm tra lại rồi tiếp tục
				});	
			}, true);
			DialogController.Show(setting);
		}
	}
	
	public void DiamondRequire (GameDiamond gameDiamond, System.Action onAccept, System.Action onReject)
	{
		if (user.gameDiamond.diamond >= gameDiamond.diamond)
			onAccept();
		else
		{
			DialogSetting setting = new DialogSetting();
			setting.SetTitle("@error.diamond.insufficient.title");
			setting.SetSubTitle(string.Format("@error.diamond.insufficient.message#@diamondNeed#{0}#", gameDiamond.diamondString));
			// Same flow as the coin case, with the diamond purchase and message.
			setting.SetCancelButton(onReject);
			setting.AddButton("@error.diamond.insufficient.action", delegate() {
				BuyAssetController.BuyDiamond (delegate() {
					DiamondRequire (gameDiamond, onAccept, onReject); // khi hoàn tất, kiểm tra lại rồi tiếp tục
				});	
			}, true);
			DialogController.Show(setting);
		}
	}
		
	public void SecretStoneRequire (int stoneRequire, System.Action onAccept, System.Action onReject)
	{
		if (user.secretStone >= stoneRequire)
			onAccept();
		else
		{
			DialogSetting setting = new DialogSetting();
			setting.SetTitle("@error.secretStone.insufficient.title");
			setting.SetSubTitle("@error.secretStone.insufficient.message", new object[] {"@num", stoneRequire});
			// There is no purchase path here: the only button, OK, calls onReject.
			setting.AddButton("@button.ok", onReject, true);
			DialogController.Show(setting);
		}
	}
}
