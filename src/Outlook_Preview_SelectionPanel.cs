/*
 * Builds the selection side of the outlook screen for one position: an item detail panel, a grid
 * header, an item grid, and a vertical scroll area that moves the grid container. Setup and
 * ChangePosition both rebuild all three children for the given position and then recreate the
 * scroll area, whose content size comes from the new grid's height. A replaced child is detached
 * from its parent, walked out and destroyed in its completion callback, so old and new children
 * animate at the same time. Taps and raw button events are passed on to the children and the
 * scroll area, and a selection from the grid is reported to the owner through onOutlookChanged.
 */
using UnityEngine;
using System.Linq;

public class Outlook_Preview_SelectionPanel : UIComponent
{
    OutlookPosition position;

    /// <summary>
    /// Invoked by OnOutlookChanged with the picked id and this panel's position argument.
    /// </summary>
    System.Action<int, OutlookPosition> onOutlookChanged;

    public System.Action<int> onUnlockItem;
    public System.Action<int> onApplyItem;
    public System.Action<int> onRemoveItem;

    public Transform outlookDetailContainer_T;
    Outlook_Preview_OutlookDetail currentOutlookDetail;

    public Transform outlookGridHeaderContainer_T;
    Outlook_Preview_OutlookGirdHeader currentOutlookGridHeader;

    public Transform outlookGridContainer_T;
    Outlook_Preview_OutlookGird currentOutlookGrid;

    public Transform mainJoint_T;

    ScrollArea scrollArea;

    public Transform scrollAreaContainer_T;

    public float panelWidth = 700f;

    /// <summary>
    /// Read from the activity camera each time, so the scroll area takes the height current when it
    /// is rebuilt.
    /// </summary>
    public float panelHeight { get { return Game.GetActivityCamera().canvasResolution.y; } }

    public void Setup(
        OutlookPosition position,
        System.Action<int, OutlookPosition> onOutlookChanged,
        System.Action<int> onUnlockItem,
        System.Action<int> onApplyItem,
        System.Action<int> onRemoveItem
        )
    {
        this.position = position;
        this.onOutlookChanged = onOutlookChanged;
        this.onUnlockItem = onUnlockItem;
        this.onApplyItem = onApplyItem;
        this.onRemoveItem = onRemoveItem;

        SetOutlookDetail(position);
        // The grid must exist before SetScrollArea, which reads currentOutlookGrid.height.
        SetOutlookGrid(position);
        SetScrollArea();
    }

    void SetScrollArea()
    {
        // Each rebuild destroys the previous scroll area, so only one is live.
        if(scrollArea != null) { Destroy(scrollArea.gameObject); }

        // The viewport is panelWidth wide and 390 shorter than the canvas height, e.g. 1280 gives
        // 890, and the content height is the grid's height.
        scrollArea = ScrollArea.Create(
               scrollAreaContainer_T,
               new Vector2(panelWidth, panelHeight - 390f),
               new Vector2(panelWidth, currentOutlookGrid.height),
               OnScrollUpdate);

        scrollArea.scrollX = false;
        scrollArea.scrollY = true;

        scrollArea.scrollArea_Button.order = 10;
    }


    #region Outlook detail
    public void SetOutlookDetail(OutlookPosition position)
    {
        if(currentOutlookDetail != null)
        {
            Outlook_Preview_OutlookDetail tempPanel = currentOutlookDetail;
            // Detaching lets the outgoing detail keep animating on its own while the new one is
            // created under the container.
            tempPanel.transform.parent = null;
            tempPanel.WalkOut(() =>
            {
                Destroy(tempPanel.gameObject);
            }, 0.3f);
        }

        // Stays -1 when the position has no equipped item or is not one of the four cases, and the
        // detail is then created with -1.
        int outlookId = -1;

        switch (position)
        {
            case OutlookPosition.UPPER:
                if (Game.runtimeData.user.currentCharacter.outlookSet.upper != null) { outlookId = Game.runtimeData.user.currentCharacter.outlookSet.upper.id; }
                break;
            case OutlookPosition.LOWER:
                if (Game.runtimeData.user.currentCharacter.outlookSet.lower != null) { outlookId = Game.runtimeData.user.currentCharacter.outlookSet.lower.id; }
                break;
            case OutlookPosition.EFFECT:
                if (Game.runtimeData.user.currentCharacter.outlookSet.effect != null) { outlookId = Game.runtimeData.user.currentCharacter.outlookSet.effect.id; }
                break;
            case OutlookPosition.ACCESSORIE:
                // With several accessories equipped, only the first one is shown.
                if (Game.runtimeData.user.currentCharacter.outlookSet.haveAccessories) { outlookId = Game.runtimeData.user.currentCharacter.outlookSet.accessories.First().id; }
                break;
        }


        currentOutlookDetail = Outlook_Preview_OutlookDetail.Create(this, outlookId);
        currentOutlookDetail.WalkIn(()=>
        {
        }, 0.4f);
    }

    /// <summary>
    /// Selecting by id: an id missing from outlookDb still walks the old detail out, but no new
    /// detail is created.
    /// </summary>
    public void SetOutlookDetail(int id)
    {
        if (currentOutlookDetail != null)
        {
            Outlook_Preview_OutlookDetail tempPanel = currentOutlookDetail;
            tempPanel.transform.parent = null;
            tempPanel.WalkOut(() =>
            {
                Destroy(tempPanel.gameObject);
            }, 0.3f);
        }


        if(Game.runtimeData.outlookDb.ContainsKey(id))
        {
            currentOutlookDetail = Outlook_Preview_OutlookDetail.Create(this, id);
            currentOutlookDetail.WalkIn(() =>
            {
            }, 0.4f);
        }
    }
    #endregion

    #region Outlook Grid 
    public void SetOutlookGrid(OutlookPosition position)
    {
        if (currentOutlookGrid != null)
        {
            Outlook_Preview_OutlookGird tempPanel = currentOutlookGrid;
            tempPanel.transform.parent = null;
            tempPanel.WalkOut(() =>
            {
                Destroy(tempPanel.gameObject);
            }, 0.3f);
        }

        // The grid enters over 0.5 s and the header over 0.45 s; both outgoing panels leave over
        // 0.3 s.
        currentOutlookGrid = Outlook_Preview_OutlookGird.Create(this, position);
        currentOutlookGrid.WalkIn(() =>
        {
        }, 0.5f);


        if (currentOutlookGridHeader != null)
        {
            Outlook_Preview_OutlookGirdHeader tempPanel = currentOutlookGridHeader;
            tempPanel.transform.parent = null;
            tempPanel.WalkOut(() =>
            {
                Destroy(tempPanel.gameObject);
            }, 0.3f);
        }        

        currentOutlookGridHeader = Outlook_Preview_OutlookGirdHeader.Create(this, position);
        currentOutlookGridHeader.WalkIn(() =>
        {
        }, 0.45f);
    }
    #endregion

    /// <summary>
    /// Updates the detail to the picked id before notifying the owner, so the panel already shows
    /// the item when the owner previews it.
    /// </summary>
    public void OnOutlookChanged(int outlookId, OutlookPosition position)
    {
        SetOutlookDetail(outlookId);

        onOutlookChanged(outlookId, position);
    }

    #region Button event
    /// <summary>
    /// Both children get the tap, detail first; either may be absent.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        if(currentOutlookDetail != null)
        {
            currentOutlookDetail.OnButtonTap(button);
        }

        if(currentOutlookGrid != null)
        {
            currentOutlookGrid.OnButtonTap(button);
        }

        base.OnButtonTap(button);
    }
    #endregion

    #region Animation
    /// <summary>
    /// Children leave with WalkInBack, sliding right, over the same duration as this panel's
    /// walk-out; their completion callbacks are empty.
    /// </summary>
    public override void WalkOut(System.Action onComplete, float time)
    {
        if(currentOutlookDetail != null)
        {
            currentOutlookDetail.WalkInBack(() =>
            {
            }, time);
        }


        if(currentOutlookGrid != null)
        {
            currentOutlookGrid.WalkInBack(() =>
            {
            }, time);
        }


        if(currentOutlookGridHeader != null)
        {
            currentOutlookGridHeader.WalkInBack(() =>
            {
            }, time);
        }

        base.WalkOut(onComplete, time);
    }
    #endregion

    void OnScrollUpdate(Vector2 offsetVect)
    {
        // Maps scroll offset to grid position: height 1200 and offset.y 0.25 give y = -300,
        // floored to whole units.
        float targetPosition = Mathf.FloorToInt(-1f * (currentOutlookGrid.height * offsetVect.y));
        outlookGridContainer_T.localPosition = new Vector3(0, targetPosition, 0);
    }

    #region Button event
    /// <summary>
    /// Raw button events go only to the scroll area; the base handler is not called here.
    /// </summary>
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if(scrollArea != null)
        {
            scrollArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
    }
    #endregion

    /// <summary>
    /// Expects Setup to have run, since all three children are dereferenced without null checks.
    /// </summary>
    public void Refresh()
    {
        currentOutlookDetail.Refresh();
        currentOutlookGrid.RefreshGrid();
        currentOutlookGridHeader.Refresh();
    }

    /// <summary>
    /// Rebuilds exactly as Setup does but keeps the callbacks already stored.
    /// </summary>
    public void ChangePosition(OutlookPosition position)
    {
        this.position = position;

        SetOutlookDetail(position);
        SetOutlookGrid(position);
        SetScrollArea();
    }
}
