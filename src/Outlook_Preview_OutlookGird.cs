/*
 * Lays out the outlook parts for one body position as a grid of icons under the selection panel.
 * SetupGrid picks the parts that fit the current character and keeps one icon per part id. Upper
 * and lower parts must match the character's id, accessories must not be restricted by the
 * equipped upper or lower part, and every effect is included. RefreshGrid sorts the icons, places
 * them in rows and sets each icon's selected flag and status. The dictionary is the one source the
 * sort, the tap check, the fade and the height all read. Tapping a new icon selects it and tells
 * the parent panel; tapping the selected icon again asks the parent to apply it if the part is
 * owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Outlook_Preview_OutlookGird : UIComponent
{
    Outlook_Preview_SelectionPanel parentPanel;
    OutlookPosition currentOutlookPosition;

    // Jointers
    public Transform mainJoint_T;

    /// <summary>
    /// For upper and lower parts this starts as the equipped part's id; for accessories and effects
    /// it starts at 0.
    /// </summary>
    int selectedOutlookId;
    Dictionary<int, OutlookIcon> outlookIconDict = new Dictionary<int, OutlookIcon>();
    public Transform gridIconsContainer_T;

    /// <summary>
    /// Each cell is iconWidth plus iconMargin, 140 in total; gridMargin offsets the first cell and
    /// pads the height.
    /// </summary>
    static float gridMargin = 10f;
    static float iconMargin = 20f;
    static float iconWidth = 120f;

    public static Outlook_Preview_OutlookGird Create(Outlook_Preview_SelectionPanel parentPanel, OutlookPosition position)
    {
        // Load component
        Outlook_Preview_OutlookGird outlookGrid = PrefabLoader.Load<Outlook_Preview_OutlookGird>
            (PrefabID.Outlook_Preview_OutlookGird_Prefab, parentPanel.outlookGridContainer_T);

        // Setup data
        outlookGrid.parentPanel = parentPanel;
        outlookGrid.currentOutlookPosition = position;

        // Init setup
        outlookGrid.Setup();

        return outlookGrid;
    }

    public float height
    {
        get
        {
            float containerWidth = iconWidth + iconMargin;
            // Example: a panel width of 700 gives 5 columns, and 7 icons need 2 rows, so the
            // height is 280 plus the container's vertical offset plus 10.
            int maxColumns = (int)Mathf.FloorToInt((parentPanel.panelWidth / containerWidth));
            int maxRows = (int)Mathf.CeilToInt((float)outlookIconDict.Count() / (float)maxColumns);
            return maxRows * containerWidth + Mathf.Abs(gridIconsContainer_T.localPosition.y) + gridMargin;
        }
    }

    void Setup()
    {
        // Init grid
        SetupGrid();

        // Init Position
        mainJoint_T.localPosition = new Vector3(720f, 0f, 0f);
        // Starts 720 to the right with the icons transparent; WalkIn slides the grid into place.
        OnWalkInOut(0f);
    }

    float SetupGrid()
    {
        // Get current select or parent panel select as selected
        switch (currentOutlookPosition)
        {
            case OutlookPosition.UPPER:
                selectedOutlookId = Game.runtimeData.user.currentCharacter.outlookSet.upper.id;
                break;
            case OutlookPosition.LOWER:
                selectedOutlookId = Game.runtimeData.user.currentCharacter.outlookSet.lower.id;
                break;
            case OutlookPosition.EFFECT:
            case OutlookPosition.ACCESSORIE:
                // No accessory or effect is marked selected at first, unless a part has id 0.
                selectedOutlookId = 0;
                break;
        }

        // A new dictionary replaces any previous one, so icons from an earlier call no longer pass
        // the check in OnButtonTap.
        outlookIconDict = new Dictionary<int, OutlookIcon>();
        Game.runtimeData.outlookDb.Values
            .ToList()
            .ForEach(delegate (OutlookData.PartsData outlookPartData)
            {
                // Pass category
                if (outlookPartData.position == currentOutlookPosition)
                {
                    // Check if currentCharacter can use outlook
                    if (outlookPartData.position == OutlookPosition.UPPER || outlookPartData.position == OutlookPosition.LOWER)
                    {
                        // Upper and lower parts are listed only for the character currently in
                        // use.
                        if (outlookPartData.characterId == Game.runtimeData.user.currentCharacter.characterId)
                        {
                            // Setup icon
                            OutlookIcon outlookIcon = OutlookIcon.Create(gridIconsContainer_T, 1f);
                            outlookIconDict.Add(outlookPartData.id, outlookIcon);
                            outlookIcon.Setup(OutlookIcon.Type.BUTTON, outlookPartData.id, 21);

                            outlookIcon.order = 2;
                        }
                    }
                    // Check if accessories usable with the equipped gear
                    else if (outlookPartData.position == OutlookPosition.ACCESSORIE)
                    {
                        // An accessory is skipped when its restrictIds holds the id of either
                        // equipped part.
                        if (!outlookPartData.restrictIds.Contains(Game.runtimeData.user.currentCharacter.outlookSet.upper.id)
                                && !outlookPartData.restrictIds.Contains(Game.runtimeData.user.currentCharacter.outlookSet.lower.id))
                        {
                            // Setup icon
                            OutlookIcon outlookIcon = OutlookIcon.Create(gridIconsContainer_T, 1f);
                            outlookIconDict.Add(outlookPartData.id, outlookIcon);
                            outlookIcon.Setup(OutlookIcon.Type.BUTTON, outlookPartData.id, 21);

                            outlookIcon.order = 2;
                        }
                    }
                    // Add all effects else
                    else if (outlookPartData.position == OutlookPosition.EFFECT)
                    {
                        // Setup icon
                        OutlookIcon outlookIcon = OutlookIcon.Create(gridIconsContainer_T, 1f);
                        // Effects have no character or gear check.
                        outlookIconDict.Add(outlookPartData.id, outlookIcon);
                        outlookIcon.Setup(OutlookIcon.Type.BUTTON, outlookPartData.id, 21);

                        outlookIcon.order = 2;
                    }
                }
            });

        // Refresh grid
        RefreshGrid();

        return 0f;
    }

    public void RefreshGrid()
    {
        List<OutlookIcon> outlookList = outlookIconDict.Values.ToList();
        outlookList.Sort(delegate (OutlookIcon x, OutlookIcon y)
        {
            // Owned parts come first (weight 4), then non-event before event (weight 2), then
            // ascending sorting value. Each CompareTo on bool or int gives -1, 0 or 1, so the two
            // lower terms add up to at most 3 and never outweigh ownership: x owned and y not
            // gives -4 plus at most 3, still negative, so x goes first.
            int result = Game.runtimeData.user.HaveOutlooks(y.partData.id).CompareTo(Game.runtimeData.user.HaveOutlooks(x.partData.id)) * 4;
            result += x.partData.isEventOutlook.CompareTo(y.partData.isEventOutlook) * 2;
            result += x.partData.sorting.CompareTo(y.partData.sorting);
            return result;
        });

        // Build the sorted List
        int index = 0;
        outlookList.ForEach(delegate (OutlookIcon outlookIcon)
        {
            // Position
            Vector2 gridPosition = GetPosition(index);
            outlookIcon.transform.localPosition = new Vector3(gridPosition.x, gridPosition.y);

            // Set is selected
            outlookIcon.isSelected = (selectedOutlookId == outlookIcon.partData.id);

            // Set status
            if (Game.runtimeData.user.currentCharacter.IsUsingOutlook(outlookIcon.partData.id))
            {
                outlookIcon.status = OutlookIcon.Status.USING;
            }
            else if (Game.runtimeData.user.HaveOutlooks(outlookIcon.partData.id))
            {
                outlookIcon.status = OutlookIcon.Status.NORMAL;
            }
            else if (outlookIcon.partData.isEventOutlook)
            {
                outlookIcon.status = OutlookIcon.Status.EVENT;
            }
            else if (outlookIcon.partData.isAvailable)
            {
                outlookIcon.status = OutlookIcon.Status.LOCKED;
            }
            else
            {
                outlookIcon.status = OutlookIcon.Status.BLOCKED;
            }
            outlookIcon.Refresh();

            index++;
        });
    }
    private Vector2 GetPosition(int index)
    {
        // Example with a panel width of 700: 5 columns, and index 7 falls in row 1, column 2, at
        // (290, -150).
        int maxColumns = (int)Mathf.FloorToInt(parentPanel.panelWidth / (iconWidth + iconMargin));
        int row = (int)Mathf.FloorToInt((float)index / (float)maxColumns);
        int column = (index % maxColumns);

        float posX = (float)(column * (iconWidth + iconMargin)) + gridMargin;
        float posY = (float)(row * (iconWidth + iconMargin)) + gridMargin;
        // y is negated so rows run downward from the container origin.
        return new Vector2(posX, -posY);
    }

    public override void OnButtonTap(Button button)
    {
        OutlookIcon tappedOutlookIcon = button.GetComponent<OutlookIcon>();
        // The guid must match the icon stored under that id, so a tap on an icon not held in the
        // current dictionary is ignored.
        if (tappedOutlookIcon != null && outlookIconDict != null
            && outlookIconDict.ContainsKey(tappedOutlookIcon.partData.id)
            && tappedOutlookIcon.guid == outlookIconDict[tappedOutlookIcon.partData.id].guid)
        {
            if (selectedOutlookId != tappedOutlookIcon.partData.id)
            {

                selectedOutlookId = tappedOutlookIcon.partData.id;
                RefreshGrid();
                // The grid is redrawn before the parent is told, so the highlight follows the new
                // selection.
                parentPanel.OnOutlookChanged(selectedOutlookId, currentOutlookPosition);
            }
            else
            {
                // A second tap on the selected icon applies it only when the part is owned.
                if (Game.runtimeData.user.HaveOutlooks(tappedOutlookIcon.partData.id))
                {
                    parentPanel.onApplyItem(tappedOutlookIcon.partData.id);
                }
            }
        }
        base.OnButtonTap(button);
    }

    public override void OnWalkInOut(float offset)
    {
        // The eased progress becomes every icon's alpha.
        offset = Easing.EaseInOutCubic(0f, 1f, offset);
        outlookIconDict.Values.ToList().ForEach(delegate (OutlookIcon outlookIcon)
        {
            outlookIcon.alpha = offset;
        });
    }

    public override void WalkIn(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time, (offset) =>
        {
            float walkDistance = Easing.EaseInOutCubic(720f, 0f, offset);
            mainJoint_T.localPosition = new Vector3(walkDistance, 0f, 0f);
        }, null);

        base.WalkIn(onComplete, time);
    }

    public override void WalkOut(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time, (offset) =>
        {
            // Slides out to the left, from 0 to -300.
            float walkDistance = Easing.EaseInOutCubic(0f, -300f, offset);
            mainJoint_T.localPosition = new Vector3(walkDistance, 0f, 0f);
        }, null);

        base.WalkOut(onComplete, time);
    }

    public void WalkInBack(Action onComplete, float time)
    {
        Common.iTweenChange(gameObject, time, (offset) =>
        {
            // Slides out to the right, from 0 to 500, and finishes through the base WalkOut.
            float walkDistance = Easing.EaseInOutCubic(0f, 500f, offset);
            mainJoint_T.localPosition = new Vector3(walkDistance, 0f, 0f);
        }, null);

        base.WalkOut(onComplete, time);
    }
}
