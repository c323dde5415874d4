/*
 * A gallery tile that shows a jewel icon, an id label, and a border marking whether the jewel is
 * selected. The icon and label are created lazily under the jewel joint the first time they are
 * used. Every Setup overload reduces to a jewel id. It builds a fresh Data.Jewel, fills the icon
 * and label, stores the selection callback and calls Refresh. Calling Refresh again re-reads the
 * callback to update the border.
 */
using UnityEngine;

public class JewelGalleryIcon : Button
{
	[HideInInspector]
	public Data.Jewel jewelData;

	public Transform jewelIconJoint_T;
	public tk2dSprite backgroundSprite;
	public tk2dSprite borderSprite;

	public static JewelGalleryIcon Create(Transform parent)
	{
		JewelGalleryIcon prefab = UIComponentPool.Load<JewelGalleryIcon>(PrefabID.JewelGalleryIcon_Prefab, parent);
		return prefab;
	}

	private JewelIcon _jewelIcon;
	private JewelIcon jewelIcon
	{
		get
		{
			if(_jewelIcon == null)
			{
				_jewelIcon = JewelIcon.Create (jewelIconJoint_T);
			}
			return _jewelIcon;
		}
	}

	private Label _idLabel;
	private Label idLabel
	{
		get
		{
			if (_idLabel == null)
			{
				_idLabel = AddLabel (jewelIconJoint_T).SetTextAnchor(TextAnchor.MiddleCenter).SetSize (5.5f).SetColor (new Color(1f, 1f, 1f, 1f)).SetBorder (true).SetBold(true);
				// Places the id text below the icon.
				_idLabel.localY = -62;
			}
			return _idLabel;
		}
	}

	public float alpha
	{
		set
		{
			this.spritesAlpha = value;
			jewelIcon.alpha = value;
			this.idLabel.alpha = value;
		}
	}

	/// <summary>
	/// Stacks the background, icon, border and label from base+1 to base+4, so the border draws
	/// over the icon.
	/// </summary>
	public int drawOrder
	{
		set
		{
			this.backgroundSprite.SortingOrder = value + 1;
			jewelIcon.drawOrder = value + 2;
			this.borderSprite.SortingOrder = value + 3;
			this.idLabel.SetDrawOrder (value + 4, DrawLayerIds.DEFAULT).Commit ();
		}
	}

	/// <summary>
	/// Set only by the UserJewel overload; the other overloads leave the earlier value. It is
	/// passed to the selection callback alongside the id.
	/// </summary>
	int jewelUid;
	private int jewelId
	{
		get
		{
			return jewelData.jewelId;
		}
	}
	
	private System.Func<int, int, bool> isSelectedLogic;

	public void Setup(Data.UserJewel userJewelData, System.Func<int, int, bool> isSelectedLogic)
	{
		jewelUid = userJewelData.jewelUid;
		Setup (userJewelData.jewelId, isSelectedLogic);
	}

	public void Setup(Data.Jewel jewelData, System.Func<int, int, bool> isSelectedLogic)
	{
		Setup (jewelData.jewelId, isSelectedLogic);
	}

	public void Setup(JewelPreset preset, System.Func<int, int, bool> isSelectedLogic)
	{
		Setup (preset.id, isSelectedLogic);
	}


	public void Setup(int jewelId, System.Func<int, int, bool> isSelectedLogic)
	{
		jewelData = new Data.Jewel (jewelId);

		jewelIcon.Setup (jewelData);

		this.idLabel.SetText (this.jewelData.galleryIdText).Commit ();

		this.isSelectedLogic = isSelectedLogic;

		Refresh ();
	}

	/// <summary>
	/// False when no jewel has been set up or no callback was given. Otherwise the callback decides
	/// from the jewel id and uid.
	/// </summary>
	private bool isSelected
	{
		get
		{
			if(jewelData == null)
			{
				return false;
			}
			if(isSelectedLogic == null)
			{
				return false;
			}

			return isSelectedLogic(jewelId, jewelUid);
		}
	}

	public void Refresh()
	{
		this.borderSprite.SetSprite (isSelected ? "JewelBorder_Selected" : "JewelBorder_Unselected");
	}

}
