/*
 * Horizontal scrolling strip of home feature buttons built on a ListArea. Setup fills the item
 * list with badge-style counts from runtime data, builds the list, and starts both edge sprites
 * transparent. OnListPositionUpdated fades an edge sprite in or out whenever overflow on that side
 * changes. Taps come back through OnListItemTapped as a feature type for the caller, and button
 * events are passed to the ListArea before base handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class Home_NavigationPanel : UIComponent {

	/// <summary>
	/// The strip height in units. It is both the list canvas height and the walkInOut offset.
	/// </summary>
	private float height = 200;

	private ListArea listArea;
	private List<Home_FeatureButton_ListData> itemListDatas;
	public Transform mainJoint_T;
	private System.Action<Home_FeatureButton_ListData.Type> onItemSelected;

	public tk2dSprite overflowLeftSprite;
	public tk2dSprite overflowRightSprite;

	public void Setup(float width,System.Action<Home_FeatureButton_ListData.Type> onItemSelected) {
		this.onItemSelected = onItemSelected;

		ListArea.Setting setting = new ListArea.Setting () {
			direction = Direction.HORIZONTAL,
			canvasSize = new Vector2 (width, height),
			scrollBar = null,
			padding = new RectOffset (0,0,0,0),
			itemPrefabId = PrefabID.Home_FeatureButton_ListObject_Prefab,
			onListItemTapped = this.OnListItemTapped,
			sortingOrder = 50,
			onListPositionUpdated = this.OnListPositionUpdated
		};

		listArea = ListArea.Create (setting, mainJoint_T);

		itemListDatas = new List<Home_FeatureButton_ListData> ();
		// The order here is the display order, and OnListItemTapped relies on it to map indices
		// back to types. The last argument is the talent points left, the pending friend requests
		// and the unclaimed achievements for those three entries, and 0 for the others.
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.CHARACTER,0));
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.OUTLOOK,0));
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.TALENT,Game.runtimeData.user.userTalentManager.pointsLeft));
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.ITEM,0));
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.FAIRY,0));
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.SOCIAL,Game.runtimeData.filteredFriendRequests.Count));
		itemListDatas.Add (new Home_FeatureButton_ListData (0,Home_FeatureButton_ListData.Type.ACHIEVEMENT,Game.runtimeData.user.unclaimedAchievement));


		overflowLeftSprite.SortingOrder = 70;
		overflowRightSprite.SortingOrder = 70;

		// Places the sprites 2 units outside each edge and centers them vertically. A height of
		// 200 gives y -100.
		overflowLeftSprite.transform.localPosition = new Vector3 (-2f, height / -2f, 0f);
		overflowRightSprite.transform.localPosition = new Vector3 (width + 2f, height / -2f, 0f);


		listArea.Build (itemListDatas.ToArray ());

		// Both sprites start transparent. With both last-overflow flags false, the call below
		// fades in only the sides that overflow now.
		overflowLeftSprite.color = new Color (1, 1, 1, 0);
		overflowRightSprite.color = new Color (1, 1, 1, 0);
		OnListPositionUpdated (Vector2.zero);
		walkInOut = 0f;
	}


	/// <summary>
	/// The last overflow state seen for each side. A fade starts only when that state changes, so
	/// scroll updates that leave overflow the same do nothing.
	/// </summary>
	private bool lastOverflowLeft = false;
	private bool lastOverflowRight = false;
	private void OnListPositionUpdated(Vector2 vect) {
		if (lastOverflowLeft != listArea.isOverflowLeft) {
			lastOverflowLeft = listArea.isOverflowLeft;
			// Stops any running fade and starts from the current alpha, so a reversal mid-fade
			// goes on from where it was. Each fade takes 0.35 seconds.
			iTween.Stop (overflowLeftSprite.gameObject);
			Color c = overflowLeftSprite.color;
			float oriAlpha = c.a;
			Vector2 alphaVect = new Vector2 (oriAlpha, lastOverflowLeft? 1 : 0);
			Common.iTweenChange(overflowLeftSprite.gameObject,0.35f,offset=>{
				overflowLeftSprite.color = new Color(1,1,1,Mathf.Lerp(alphaVect.x,alphaVect.y,offset));
			},null);
		}
		if (lastOverflowRight != listArea.isOverflowRight) {
			lastOverflowRight = listArea.isOverflowRight;
			iTween.Stop (overflowRightSprite.gameObject);
			Vector2 alphaVect = new Vector2 (overflowRightSprite.color.a, lastOverflowRight? 1 : 0);
			Common.iTweenChange(overflowRightSprite.gameObject,0.35f,offset=>{
				overflowRightSprite.color = new Color(1,1,1,Mathf.Lerp(alphaVect.x,alphaVect.y,offset));
			},null);
		}

	}

	public void Refresh() {
		// Items whose list object has not been created yet are skipped.
		foreach (Home_FeatureButton_ListData itemListData in itemListDatas) {
			if (itemListData.listObject != null) {
				itemListData.listObject.Reset ();
			}			
		}
	}

	private void OnListItemTapped(int index, ListAreaItemData listItemData, ListAreaItemObject listItemObject) {
		// The index lines up with itemListDatas because Build was given that list as an array.
		onItemSelected (itemListDatas [index].type);
	}


	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (listArea != null) {
			listArea.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}

	public float walkInOut {
		set {			
			// Value 0 leaves mainJoint_T at y 0 and value 1 raises it by height, which is 200
			// units. Item objects that exist get the same value.
			mainJoint_T.localPosition = new Vector3 (0f, Mathf.Lerp (0f, height, value), 0f);
			for (int i = 0; i < itemListDatas.Count; i++) {
				if (itemListDatas [i].listObject != null) {
					Home_FeatureButton_ListObject listObject = (Home_FeatureButton_ListObject)itemListDatas [i].listObject;
					listObject.walkInOut = value;
				}

			}
		}
	}

}
