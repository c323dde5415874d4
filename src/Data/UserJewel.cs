using System;

namespace Data
{
	/// <summary>
	/// A jewel a user owns; where it is mounted is read live from the user's jewel records.
	/// </summary>
	public class UserJewel : Jewel
	{
		public int jewelUid;
		User user;

		public UserJewel (User user, int jewelUid, int jewelId) : base(jewelId)
		{
			this.user = user;
			this.jewelUid = jewelUid;
		}

		int mountedOutlookId { get { return user.apiJewelsDict.ContainsKey(jewelUid) ? user.apiJewelsDict[jewelUid].mountedOutlookId : 0; } }

		public bool isMounted { get { return mountedOutlookId > 0; } }

		public OutlookData.PartsData mountedOutlookData
		{
			get { return Array.Find(OutlookData.GetData().partsDatas, p => p.id == mountedOutlookId); }
		}

		/// <summary>
		/// Asks first; onSuccess runs after the server has sold it, onCancel if the player declines.
		/// </summary>
		public void Sell (Action onSuccess, Action onCancel)
		{
			var setting = new DialogSetting();
			setting.SetTitle("@ui.jewel.action.sell");
			setting.SetSubTitle(name);
			setting.SetCancelButton(onCancel);
			setting.AddButton("@button.ok", () => new API.User.JewelSell(this, coins => onSuccess()).Request(true), true);
			DialogController.Show(setting);
		}
	}
}
