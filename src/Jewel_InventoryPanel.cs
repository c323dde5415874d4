/*
 * Builds the scrollable jewel inventory. The panel lays out header labels, splits the user's
 * jewels into rows of five, and fills a vertical list area whose row objects create five icons
 * once and reuse them. Tapping an icon passes that jewel's uid through the row data's callback to
 * OnItemSelected. OnItemSelected stores the uid as the selection, updates the detail and action
 * panels, and refreshes every live row so the selection state follows. Rows pick jewels by
 * position in the dictionary's key order, so the key order must stay the same while the list is
 * built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data;

public class Jewel_InventoryPanel : UIComponent
{
    public Transform mainJoint_T;
    public Transform containerJoint_T;

    public tk2dSlicedSprite backgroundSprite;

    ListArea listArea;
    private List<Jewel_InventoryPanel_ListData> listDatas;

    Jewel_JewelDetailPanel detailPanel;
    Jewel_InventoryActionPanel actionPanel;

    #region Color
    private Color headerTextColor = Common.HexToColor("#ffffff");
    private Color mainTextColor = UIConfig.titleTextColor;
    #endregion

    #region Label
    private Label[] labels = new Label[10];
    #endregion

    public float contentHeight
    {
        get
        {
            // This is the height left after reserving (10 + 70) units above and below; a 720-high
            // canvas gives 560.
            return canvasHeight - (10 + 70) * 2;
        }
    }

    public void SetupAndShow(System.Action onComplete, Jewel_JewelDetailPanel detailPanel, Jewel_InventoryActionPanel actionPanel)
    {
        this.detailPanel = detailPanel;
        this.actionPanel = actionPanel;

        StartCoroutine(_SetupAndShow (onComplete));
    }

    public IEnumerator _SetupAndShow(System.Action onComplete)
    {
        OnWalkInOut (0);

        yield return null;
    
        // The width of 720 equals the slide distance in OnWalkInOut, so offset 0 shifts the panel
        // exactly one background width to the right.
        backgroundSprite.dimensions = new Vector2 (720, contentHeight);

        // The header labels are created only once, so a repeat setup reuses them.
        if (labels [0] == null)
        {
            labels [0] = AddLabel (containerJoint_T).SetPosition (190, -40).SetSize (6f).SetTextAnchor (TextAnchor.MiddleLeft).SetColor (headerTextColor).SetBold (true).SetText("@ui.jewel.gallery.title").Commit ();
        }

        if (labels [1] == null)
        {
            labels [1] = AddLabel ( containerJoint_T).SetPosition (190, -65).SetSize (5f).SetTextAnchor (TextAnchor.UpperLeft).SetColor (mainTextColor).SetBold (true).SetText("@ui.jewel.gallery.description").SetWordWarp(490).Commit ();
        }

        // The count rounds up so a partial last row still gets a row: 12 jewels give 12 / 5.0 =
        // 2.4, so 3 rows, and zero jewels give no rows.
        int rows = Mathf.CeilToInt (Game.runtimeData.user.userJewelsDict.Count / 5.0f);
        listDatas = new List<Jewel_InventoryPanel_ListData> ();
        for (int index = 0; index < rows; ++index)
        {
            listDatas.Add (new Jewel_InventoryPanel_ListData (OnItemSelected, index));
        }

        ListArea.Setting listSetting = new ListArea.Setting{
            direction = Direction.VERTICAL,
            canvasSize = new Vector2 (720f, contentHeight - 140f- 20),
            scrollBar = null,
            padding = new RectOffset (20, 20, 5, 5),
            itemPrefabId = PrefabID.Jewel_Inventory_ListItem_Prefab,
        };

        this.listArea = ListArea.Create(listSetting, containerJoint_T);
        this.listArea.localY = -140f;
        this.listArea.Build (listDatas.ToArray());
        this.listArea.topMask.GetComponent<Renderer> ().sortingOrder = 500;
        this.listArea.bottomMask.GetComponent<Renderer> ().sortingOrder = 500;

        yield return null;

        drawOrder = 10;
        WalkIn (onComplete, 0.3f);
    }

    void OnItemSelected(int jewelUid)
    {
        // The uid is kept in runtime data, which each icon's selection predicate reads during
        // Reset, so the selection survives row reuse.
        Game.runtimeData.viewPref_jewelPanel_SelectedJewelUid = jewelUid;

        // Both panels get the same UserJewel object, and each returns early if it already shows
        // that object.
        detailPanel.SetupAndShow (Game.runtimeData.user.userJewelsDict[jewelUid]);
        actionPanel.SetupAndShow (Game.runtimeData.user.userJewelsDict[jewelUid]);

        // Only list objects that currently exist are refreshed; this is how the previously
        // selected and newly selected icons both update their state.
        listArea.GetCurrentListObjects<Jewel_InventoryPanel_ListObject> ().ForEach ((Jewel_InventoryPanel_ListObject listObj) => {
            listObj.Refresh();
        });
    }

    #region Attribute
    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;

            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i] != null)
                {
                    labels[i].drawOrder = value + 30;
                }
            }
        }
    }
    #endregion

    #region Animation
    public override void OnWalkInOut (float offset)
    {
        // The panel slides from x = 720 at offset 0 to its resting x = 0 at offset 1.
        mainJoint_T.localPosition = new Vector3 ((Easing.EaseOutCubic(720f - 0.0f, 0.0f, offset)), 0, 0);
    }
    #endregion

    public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        base.OnButtonEvent (button, buttonEventId, touchEvent);

        // Every button event is also forwarded to the list area once it exists. Until the setup
        // coroutine builds it, events reach only the base class.
        if (listArea != null)
        {
            listArea.OnButtonEvent (button, buttonEventId, touchEvent);
        }


    }

}

/// <summary>
/// Holds the data for one list row: up to five jewel uids for row index, plus the tap callback that
/// all rows share.
/// </summary>
public class Jewel_InventoryPanel_ListData : ListAreaItemData
{
    public Action<int> onJewelTap;

    public List<int> userJewelUids;

    //구슬 갯수를 기준으로 초기화한다 
    int rowItemsCount = 5;

    public Jewel_InventoryPanel_ListData(Action<int> onJewelTap, int index)
    {
        this.index = index;

        this.onJewelTap = onJewelTap;

        //패널에 있는 구슬들의 유id 값
        this.userJewelUids = new List<int>();
        // Each row takes its own snapshot of the keys, and rows built in the same pass see the
        // same order.
        List<int> userJewelUidKeys = Game.runtimeData.user.userJewelsDict.Keys.ToList ();

        //5개의 구슬들 영역 세팅
        for (int i = 0; i < rowItemsCount; ++i)
        {
            // Row index 2 covers key positions 10 to 14. Positions past the key count are skipped,
            // so the last row may hold fewer than five uids.
            int idx = index * 5 + i;

            if (idx < userJewelUidKeys.Count)
            {
                userJewelUids.Add (userJewelUidKeys[idx]);
            }
        }
    }

    public override float GetHeight()
    {
        return 140;
    }

    public override float GetWidth()
    {
        return 680;
    }

    /// <summary>
    /// Returns null for an empty slot or for a uid that is no longer in the dictionary; the list
    /// object hides the icon for that slot.
    /// </summary>
    public Data.UserJewel GetJewel(int index)
    {
        if (index < userJewelUids.Count)
        {
            return Game.runtimeData.user.userJewelsDict.ContainsKey (userJewelUids[index]) ? Game.runtimeData.user.userJewelsDict[userJewelUids[index]] : null;
        }
        else
        {
            return null;
        }
    }
}

/// <summary>
/// A row view that the list area reuses; Reset rebinds it to whatever ListData it currently holds.
/// </summary>
public class Jewel_InventoryPanel_ListObject : ListAreaItemObject
{
    //5개의 컨테이너
    public Transform[] containers_Ts;
    //5개의 내부 컨테이너
    public Transform[] innerContainers_Ts;

    Jewel_InventoryPanel_ListData inventoryListData;

    JewelGalleryIcon[] jewelGalleryIcons = new JewelGalleryIcon[0];

    public int drawOrder
    {
        set
        {
            foreach (var item in jewelGalleryIcons)
            {
                item.drawOrder = value + 1;
            }
        }
    }

    public void BuildIcons()
    {
        // The icons are created once per object and kept, because Reset runs again each time the
        // row is bound to new data.
        if (jewelGalleryIcons == null || jewelGalleryIcons.Length == 0)
        {
            jewelGalleryIcons = new JewelGalleryIcon[5];

            for (int i = 0; i < 5; ++i)
            {
                //컨테이너에 기반을 둔 아이콘
                jewelGalleryIcons [i] = JewelGalleryIcon.Create (innerContainers_Ts [i]);
                jewelGalleryIcons [i].localScale = 0.9f;
            }
        }
    }

    public override void Reset()
    {
        inventoryListData = (Jewel_InventoryPanel_ListData)listData;
        BuildIcons ();

        for (int i = 0; i < 5; ++i)
        {
            Data.UserJewel userJewelData = inventoryListData.GetJewel (i);

            if (userJewelData != null)
            {
                jewelGalleryIcons[i].SetActive (true);
                jewelGalleryIcons[i].Setup (userJewelData,
                                            (int itemId, int userItemUid) => {
                                                // Each icon checks this predicate against the stored
                                                // selected uid, so a row knows its selection state
                                                // without consulting the other rows.
                                                return Game.runtimeData.viewPref_jewelPanel_SelectedJewelUid == userItemUid;
                                            });
                jewelGalleryIcons[i].tapSound = SfxIds.UI_TAP_LIGHT;
            }
            else
            {
                jewelGalleryIcons[i].SetActive (false);
            }
        }
        // Applied before base.Reset; each icon ends up at 511.
        drawOrder =510;
        base.Reset ();
    }

    public override void OnButtonTap (Button button)
    {
        base.OnButtonTap (button);

        // Icon index i lines up with uid index i because Reset fills the icons in the same order
        // as userJewelUids.
        for (int i = 0; i < jewelGalleryIcons.Length; ++i)
        {
            if (jewelGalleryIcons[i] == button)
            {
                inventoryListData.onJewelTap(inventoryListData.userJewelUids[i]);
            }
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < jewelGalleryIcons.Length; ++i)
        {
            if (jewelGalleryIcons[i] != null)
            {
                jewelGalleryIcons [i].Refresh ();
            }
        }
    }
}
