/*
 * Base for views whose content follows a finger drag. When the view has walked in, it builds a
 * scroll area on dragArea_T, sized to the activity camera's calculated resolution. Each drag
 * update is sent first to the character platform, if it is on stage, and then to the subclass
 * through OnDragAreaUpdate. Button events reach that area before the base handling.
 */
using UnityEngine;

public abstract class DragView : View
{
    protected ScrollLoopArea dragArea;
    public Transform dragArea_T;

    /// <summary>
    /// This is false until OnWalkedIn has created the drag area.
    /// </summary>
    public bool isDragging
    {
        get
        {
            if (dragArea == null) return false;

            return dragArea.isDragging;
        }
    }

    public bool dragX = false;
    public bool dragY = false;

    public override void OnWalkedIn()
    {
        dragArea = ScrollLoopArea.Create(dragArea_T, Game.GetActivityCamera().calculatedResoultion, (vect2) =>
        {
            if (characterPlatformControl.isOnStage)
            {
                characterPlatformControl.OnDrag(vect2.x);
            }

            this.OnDragAreaUpdate(vect2.x, vect2.y);
        });

        // Only the X flag is copied onto the area here.
        dragArea.scrollX = dragX;

        base.OnWalkedIn();
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (dragArea != null)
            dragArea.OnButtonEvent(button, buttonEventId, touchEvent);
        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }

    public abstract void OnDragAreaUpdate(float x, float y);


    /// <summary>
    /// Sets the last and current offsets to the same point, so both agree. Does nothing before
    /// OnWalkedIn has created the area.
    /// </summary>
    protected void SetDragOffset(float x, float y = 0)
    {
        if (dragArea == null)
            return;
        dragArea.lastOffset = new Vector2(x, y);
        dragArea.currentOffset = new Vector2(x, y);
    }
}
