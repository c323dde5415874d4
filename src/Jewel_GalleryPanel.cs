/*
 * Panel that slides in a jewel gallery: a title, a description and a vertical list whose rows each
 * hold up to five jewel presets. Setup is spread over frames by a coroutine. It stores the detail
 * panel used when a jewel is picked and walks the panel in once the list is built. Picking a jewel
 * records its id as the selected one, opens its details and refreshes every built row so the
 * marking follows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Jewel_GalleryPanel : UIComponent
{
	public Transform mainJoint_T;
	public Transform containerJoint_T;
	public tk2dSlicedSprite backgroundSprite;
	private ListArea listArea;
	private List<Jewel_GalleryPanel_ListData> listDatas;
	private Jewel_JewelDetailPanel detailPanel;
	private Color headerTextColor = Common.HexToColor ("#ffffff");
	private Color mainTextColor = UIConfig.titleTextColor;	
	/// <summary>
	/// Ten slots, of which only the first two are filled.
	/// </summary>
	private Label[] labels = new Label[10];

	public float contentHeight {
		get {
			return canvasHeight - 160f;
		}
	}
	
	public void SetupAndShow (System.Action onComplete, Jewel_JewelDetailPanel detailPanel)
	{
		this.detailPanel = detailPanel;
		StartCoroutine (_SetupAndShow (onComplete));
	}
	
	public IEnumerator _SetupAndShow (System.Action onComplete)
	{
		// Moving the panel 720 to the right first keeps it out of view while it builds.
		OnWalkInOut (0f);
		yield return null;
		backgroundSprite.dimensions = new Vector2 (720f, contentHeight);
		
		// Labels are created only once, so repeat setups reuse them.
		if (labels [0] == null) {
			labels [0] = AddLabel (containerJoint_T).SetPosition (190f, -40f).SetSize (6f).SetTextAnchor (TextAnchor.MiddleLeft).SetColor (headerTextColor).SetBold (true).SetText ("@ui.jewel.gallery.title").Commit ();
		}
		if (labels [1] == null) {
			labels [1] = AddLabel (containerJoint_T).SetPosition (190f, -65f).SetSize (5f).SetTextAnchor (TextAnchor.UpperLeft).SetColor (mainTextColor).SetBold (true).SetText ("@ui.jewel.gallery.description").SetWordWarp (490f).Commit ();
		}		
		// Five presets per row; for example, 12 presets give ceil(2.4) = 3 rows.
		var rows = Mathf.CeilToInt (RSProductionData.Get ().jewelPresets.Length / 5f);
		listDatas = new List<Jewel_GalleryPanel_ListData> ();
		for (var row = 0; row < rows; row++) {
			listDatas.Add (new Jewel_GalleryPanel_ListData (OnItemSelected, row));
		}
		var listSetting = new ListArea.Setting () {
			direction = Direction.VERTICAL,
			canvasSize = new Vector2 (720f, contentHeight - 140f - 20f),
			scrollBar = null,
			padding = new RectOffset (20, 20, 5, 5),
			itemPrefabId = PrefabID.Jewel_Gallery_ListItem_Prefab
		};
		listArea = ListArea.Create (listSetting, containerJoint_T);
		listArea.localY = -140f;
		listArea.Build (listDatas.ToArray ());
		// The list masks get sorting order 500.
		listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
		listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
		yield return null;
		// The setter also puts each existing label at 40.
		drawOrder = 10;
		WalkIn (onComplete, 0.3f);
	}

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        base.OnButtonEvent(button, buttonEventId, touchEvent);
        if (listArea != null)
        {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
    }

	private void OnItemSelected (int jewelId)
	{
		Game.runtimeData.viewPref_jewelGallery_SelectedJewelId = jewelId;
		// detailPanel must have been passed to SetupAndShow before any jewel is picked.
		detailPanel.SetupAndShow (new Data.Jewel (jewelId));
		listArea.GetCurrentListObjects<Jewel_GalleryPanel_ListObject> ().ForEach (listObj => {
			listObj.Refresh ();
		});
	}
	
	public int drawOrder { set {
			spritesDrawOrder = value;
			for (var i = 0; i < labels.Length; i++) {
				if (labels [i] != null) {
					labels [i].drawOrder = value + 30;
				}
			}
		}
	}
	
	public override void OnWalkInOut (float offset)
	{
		// Offset 0 places the panel 720 to the right and offset 1 at 0, easing out.
		mainJoint_T.localPosition = new Vector3 (Easing.EaseOutCubic (720f, 0f, offset), 0f, 0f);
	}
}
