/*
 * Each redeem-record list row holds one record and measures a fixed 720 by 100.
 */
using UnityEngine;

public class Reward_RedeemRecord_ListData : ListAreaItemData {
	public Data.RedeemRecord redeemRecord;

	public override float GetHeight() {
        return 100.0f;
    }

	public override float GetWidth() {
        return 720.0f;
    }
}
