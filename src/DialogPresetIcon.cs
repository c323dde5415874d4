/*
 * Picks a dialog icon sprite from an enum name, a raw sprite name, a product, or a quantity mapped
 * to a size tier. Every setup path ends in SetupPlatformIcon, which shows the icon joint, sets the
 * sprite, fixes the draw order at 20 and returns this for chaining. Create only takes a pooled
 * instance, so a setup call must follow.
 */
using UnityEngine;

public class DialogPresetIcon : UIComponent {

	public Transform simpleJoint_T;
	public tk2dSprite simpleIcon;

	public static DialogPresetIcon Create(){
		DialogPresetIcon dpi = UIComponentPool.Load<DialogPresetIcon>(PrefabID.DialogPresetIcon_Prefab, null);
		return dpi;
	}
	
	public int drawOrder{set{
			spritesDrawOrder = value;
		}}
	

	public DialogPresetIcon SetupPlatformIcon(PlatformSpriteName spriteName){
		// The enum member's name is used as the sprite name, so the members must match sprites in
		// the collection.
		return SetupPlatformIcon(spriteName.ToString());
	}

	public DialogPresetIcon SetupPlatformIcon(string spriteName){
		simpleJoint_T.gameObject.SetActive(true);
		simpleIcon.SetSprite(spriteName);
		drawOrder = 20;
		return this;
	}

	public DialogPresetIcon SetupShopGemsIcon(int gemsCount){
		// The thresholds are inclusive upper bounds: 20 gives tier 01, 21 gives 02, 100 gives 03,
		// and anything over 640 gives 07.
		if(gemsCount <= 20){
			return SetupPlatformIcon(PlatformSpriteName.ShopDiamond01);
		}else if(gemsCount <= 55){
			return SetupPlatformIcon(PlatformSpriteName.ShopDiamond02);
		}else if(gemsCount <= 115){
			return SetupPlatformIcon(PlatformSpriteName.ShopDiamond03);
		}else if(gemsCount <= 245){
			return SetupPlatformIcon(PlatformSpriteName.ShopDiamond04);
		}else if(gemsCount <= 640){
			return SetupPlatformIcon(PlatformSpriteName.ShopDiamond06);
		}else {
			return SetupPlatformIcon(PlatformSpriteName.ShopDiamond07);
		}
	}
	
	public DialogPresetIcon SetupShopGemsIcon(Data.DiamondProduct diamondProduct){
		// Uses the product's own sprite name instead of the count tiers.
		return SetupPlatformIcon(diamondProduct.spriteName);
	}

	public DialogPresetIcon SetupShopCoinsIcon(int coinsCount){
		// Same scheme: 15000 gives ShopCoin02, 100000 gives ShopCoin05, and 200001 gives
		// ShopCoin07.
		if(coinsCount <= 10000){
			return SetupPlatformIcon(PlatformSpriteName.ShopCoin01);
		}else if(coinsCount <= 20000){
			return SetupPlatformIcon(PlatformSpriteName.ShopCoin02);
		}else if(coinsCount <= 50000){
			return SetupPlatformIcon(PlatformSpriteName.ShopCoin03);
		}else if(coinsCount <= 100000){
			return SetupPlatformIcon(PlatformSpriteName.ShopCoin05);
		}else if(coinsCount <= 200000){
			return SetupPlatformIcon(PlatformSpriteName.ShopCoin06);
		}else {
			return SetupPlatformIcon(PlatformSpriteName.ShopCoin07);
		}
	}
	public DialogPresetIcon SetupShopCoinsIcon(Data.CoinProduct coinProduct){
		return SetupPlatformIcon(coinProduct.spriteName);
	}

	public DialogPresetIcon SetupEggsIcon(bool isQuality, int eggs){
		if(isQuality){
			// Three or more eggs use the plural sprite. Fewer eggs, including zero, use the single
			// one.
			return SetupPlatformIcon(eggs >= 3 ? PlatformSpriteName.ShopQualityEggs : PlatformSpriteName.ShopQualityEgg);
		}else{
			return SetupPlatformIcon(eggs >= 3 ? PlatformSpriteName.ShopEggs : PlatformSpriteName.ShopEgg);
		}
	}
	
	public enum PlatformSpriteName{
		ShopCoin01,
		ShopCoin02,
		ShopCoin03,
		ShopCoin04,
		ShopCoin05,
		ShopCoin06,
		ShopCoin07,
		ShopDiamond01,
		ShopDiamond02,
		ShopDiamond03,
		ShopDiamond04,
		ShopDiamond05,
		ShopDiamond06,
		ShopDiamond07,
		ShopEgg,
		ShopEggs,
		ShopQualityEgg,
		ShopQualityEggs,
	}
}
