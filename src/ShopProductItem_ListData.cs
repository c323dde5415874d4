/*
 * List entry data for the shop list. Each constructor sets an index and exactly one payload, which
 * is a diamond product, a coin product or the free-gem flag. shopMode derives the kind from those
 * fields, and every entry reports the same fixed size.
 */
using UnityEngine;


public class ShopProductItem_ListData : ListAreaItemData {

	public bool isFreeGem;

	public Data.DiamondProduct diamondProduct;
	public Data.CoinProduct coinProduct;
	

	public ShopProductItem_ListData(int index, Data.DiamondProduct diamondProduct){
		this.index = index;
		this.diamondProduct = diamondProduct;
	}


	public ShopProductItem_ListData(int index, Data.CoinProduct coinProduct){
		this.index = index;
		this.coinProduct = coinProduct;
	}

	public ShopProductItem_ListData(int index, bool isFreeGem){
		this.index = index;
		this.isFreeGem = isFreeGem;
	}

	/// <summary>
	/// Every entry is 280 by 360, regardless of its content.
	/// </summary>
	public override float GetWidth() {
		return 280;
	}

	public override float GetHeight() {
		return 360;
	}

	public ShopMode shopMode {
		get {
			// The free-gem flag is checked before the products, so it wins if more than one is
			// set.
			if (isFreeGem){
				return ShopMode.FREE_GEM;
			}
			if (diamondProduct != null){
				return ShopMode.DIAMOND;
			} else if (coinProduct != null){
				return ShopMode.COIN;
			}
			return ShopMode.NONE;
		}
	}
}
