/*
 * Gallery row cell. On Reset it creates five icons once, fills one per preset in the row and hides
 * the rest. An icon counts as selected when its id matches the stored selected jewel id, and a
 * tapped icon reports its preset id through the row data's callback.
 */
using UnityEngine;
using System.Linq;

public class Jewel_GalleryPanel_ListObject : ListAreaItemObject
{
	public Transform[] containers_Ts;
	public Transform[] innerContainers_Ts;
	private JewelGalleryIcon[] jewelGalleryIcons = new JewelGalleryIcon[0];
	private Jewel_GalleryPanel_ListData galleryListData;

	public int drawOrder { set {
			foreach (var galleryIcon in jewelGalleryIcons) {
				galleryIcon.drawOrder = value + 1;
			}
		}
	}
	
	public void BuildIcons ()
	{
		// Icons are built once per cell and reused when the cell is reset for another row.
		if (jewelGalleryIcons == null || jewelGalleryIcons.Length == 0) {
			jewelGalleryIcons = new JewelGalleryIcon[5];
			for (var i = 0; i < 5; i++) {
				jewelGalleryIcons [i] = JewelGalleryIcon.Create (innerContainers_Ts [i]);
				jewelGalleryIcons [i].localScale = 0.9f;
			}
		}
	}
	
	public override void Reset ()
	{
		galleryListData = (Jewel_GalleryPanel_ListData)listData;
		BuildIcons ();
		for (var i = 0; i < 5; i++) {
			if (i < galleryListData.presets.Count) {
				jewelGalleryIcons [i].SetActive (true);
				jewelGalleryIcons [i].Setup (galleryListData.presets [i], (int id, int uid) => {
					// The check reads the stored selected id each time it runs, so it follows
					// later selections.
					return Game.runtimeData.viewPref_jewelGallery_SelectedJewelId == id;
				});
				jewelGalleryIcons [i].tapSound = SfxIds.UI_TAP_LIGHT;
			} else {
				jewelGalleryIcons [i].SetActive (false);
			}
		}
		// With the +1 in the setter, the icons draw at 511.
		drawOrder = 510;
		base.Reset ();
	}

    public override void OnButtonTap(Button button)
    {
        base.OnButtonTap(button);
        for (var i = 0; i < jewelGalleryIcons.Length; i++)
        {
            if (jewelGalleryIcons[i] == button)
            {
                galleryListData.onJewelTap(galleryListData.presets[i].id);
            }
        }
    }
	
	/// <summary>
	/// Redraws each icon so the selected state follows a newly picked jewel without a Reset.
	/// </summary>
	public void Refresh ()
	{
		for (var i = 0; i < jewelGalleryIcons.Length; i++) {
			if (jewelGalleryIcons [i] != null) {
				jewelGalleryIcons [i].Refresh ();
			}
		}
	}
}
