/*
 * Drag-to-scroll area with an edge bounce. Positions are fractions of content size, running from 0
 * at the start to -maxWidth or -maxHeight at the end, where max = 1 - canvas/content. DOWN on the
 * area button starts a drag, MOVE past 10 units moves the content, and POTENIAL_MOVE and UP flag
 * overscroll. FixedUpdate then pulls overscroll back step by step. Each position goes through
 * UpdatePosition, which reports it to onUpdate and sizes the vertical scroll bar. Setup is
 * private, so Create is what configures an instance.
 */
using UnityEngine;
using System;

public class ScrollArea : UIComponent {
    /// <summary>
    /// Fraction of the overshoot removed on each FixedUpdate step.
    /// </summary>
    private static float BOUNCING = 0.2f;

    [SerializeField]
    public Button scrollArea_Button;

    [SerializeField]
    public Button scrollArea_Block;

    public bool scrollX;
    public bool scrollY;

    public Vector2 contentSize;

    Action<Vector2> onUpdate;

    float maxHeight = 0;
    float maxWidth = 0;

    ScrollBar scrollBarX;
    ScrollBar scrollBarY;

    Vector2 canvasSize;

    public static ScrollArea Create(Transform parent, Vector2 canvasSize, Vector2 contentSize, Action<Vector2> onUpdate, ScrollBar scrollBarX = null, ScrollBar scrollBarY = null, float restoredX = 0f, float restoredY = 0f)
    {
        var component = PrefabLoader.Load<ScrollArea>(PrefabID.ScrollArea_Prefab, parent);
        component.Setup(canvasSize, contentSize, new Vector2(restoredX, restoredY), onUpdate, scrollBarX, scrollBarY);
        return component;
    }

    private Vector2 startPosition = Vector2.zero;
    /// <summary>
    /// Guid of the touch that started the drag; MOVE, POTENIAL_MOVE and UP from other touches are
    /// ignored.
    /// </summary>
    public string capturingTouchEvent = string.Empty;

    /// <summary>
    /// Position of the content when the current drag began; drag deltas are added to it.
    /// </summary>
    private Vector2 contentPosition = Vector2.zero;

    public bool isOverflowLeft
    {
        get
        {
            if (!scrollX)
            {
                return false;
            }
            // True once the content has moved from the start. For example, with maxWidth 0.5 and x
            // = -0.2, both isOverflowLeft and isOverflowRight are true.
            return lastContentPosition.x < 0f;
        }
    }

    public bool isOverflowRight
    {
        get
        {
            if (!scrollX)
            {
                return false;
            }
            return lastContentPosition.x > -maxWidth;
        }
    }

    public bool isOverflowTop
    {
        get
        {
            if (!scrollY)
            {
                return false;
            }
            return lastContentPosition.y < 0f;
        }
    }

    public bool isOverflowBottom
    {
        get
        {
            if (!scrollY)
            {
                return false;
            }
            return lastContentPosition.y > -maxHeight;
        }
    }

    void Setup(Vector2 size, Vector2 contentSize, Vector2 restoredPosition, Action<Vector2> onUpdate, ScrollBar scrollBarX, ScrollBar scrollBarY)
    {
        this.canvasSize = size;
        this.startPosition = restoredPosition;
        this.lastContentPosition = restoredPosition;
        this.contentSize = contentSize;
        this.onUpdate = onUpdate;
        this.scrollBarX = scrollBarX;
        this.scrollBarY = scrollBarY;

        // A 400-high canvas over 1000-high content gives 0.6. Content that fits gives 0 or less,
        // and UpdatePosition then pins that axis to 0.
        this.maxHeight = (1f - (size.y / contentSize.y));

        this.maxWidth = (1f - (size.x / contentSize.x));

        scrollArea_Button.boxCollider.size = new Vector3(size.x, size.y, 0f);
        scrollArea_Block.boxCollider.size = new Vector3(size.x, size.y, 0f);

        float x = size.x / 2f;
        float y = size.y / 2f;
        // The colliders extend right and down from the area's origin.
        scrollArea_Button.boxCollider.center = new Vector3(x, -y, 0f);
        scrollArea_Block.boxCollider.center = new Vector3(x, -y, 0f);

        // The restored offset reaches onUpdate and the scroll bar right away.
        UpdatePosition(this.startPosition);
    }

    private Vector2 lastContentPosition = Vector2.zero;

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        // Touches are ignored unless some enabled axis has content larger than the canvas.
        if ((this.scrollY && this.contentSize.y > this.canvasSize.y) || (this.scrollX && this.contentSize.x > this.canvasSize.x))
        {
            switch (buttonEventId)
            {
                case ButtonEventId.DOWN:
                    if (button.guid == this.scrollArea_Button.guid)
                    {
                        this.capturingTouchEvent = touchEvent.guid;
                        this.startPosition = touchEvent.currentPosition;
                        // A new drag starts from the current position, including any overshoot.
                        this.contentPosition = this.lastContentPosition;

                        // Grabbing the content stops any bounce in progress.
                        backToEdageY = false;
                        backToEdageX = false;
                    }
                    break;
                case ButtonEventId.MOVE:
                    if (touchEvent.guid == this.capturingTouchEvent)
                    {
                        // Movement within 10 units is not treated as a drag; beyond it,
                        // LeaveButton is called and the content follows the touch.
                        if ((this.startPosition - touchEvent.currentPosition).magnitude > 10f)
                        {
                            touchEvent.LeaveButton();

                            OnPositionMove(touchEvent);
                        }
                    }
                    break;
                case ButtonEventId.POTENIAL_MOVE:
                    if (touchEvent.guid == this.capturingTouchEvent)
                    {
                        OnPositionPotenialMove(touchEvent);
                    }
                    break;
                case ButtonEventId.UP:
                    if (touchEvent.guid == this.capturingTouchEvent)
                    {
                        OnTouchUp(touchEvent);
                    }
                    break;
            }
        }

    }

    private void OnPositionMove(TouchEvent touchEvent)
    {
        // Drag deltas are measured from the touch start: starting at y = -0.2 on 1000-high
        // content, a 100-unit drag gives -0.1.
        this.lastContentPosition = this.GetNormalizedOffset(touchEvent);
        this.UpdatePosition(this.lastContentPosition);
    }

    /// <summary>
    /// Once an axis is past an edge, it is frozen at its last position and flagged to bounce, while
    /// the other axis keeps following the touch.
    /// </summary>
    private void OnPositionPotenialMove(TouchEvent touchEvent)
    {
        Vector2 currentContentPosition = this.GetNormalizedOffset(touchEvent);

        float currentContentX = currentContentPosition.x;
        float currentContentY = currentContentPosition.y;

        if (!backToEdageY)
        {
            if (lastContentPosition.y > 0f || lastContentPosition.y < -maxHeight)
            {
                backToEdageY = true;
            }
        }
        else
        {
            currentContentY = lastContentPosition.y;
        }

        if (!backToEdageX)
        {
            if (lastContentPosition.x > 0f || lastContentPosition.x < -maxWidth)
            {
                backToEdageX = true;
            }
        }
        else
        {
            currentContentX = lastContentPosition.x;
        }

        this.lastContentPosition = new Vector2(currentContentX, currentContentY);
        this.UpdatePosition(this.lastContentPosition);
    }

    private void OnTouchUp(TouchEvent touchEvent)
    {
        Vector2 currentContentPosition = this.GetNormalizedOffset(touchEvent);

        float currentContentY = currentContentPosition.y;
        float currentContentX = currentContentPosition.x;

        // Release only flags the out-of-range axes; the bounce itself happens in FixedUpdate.
        if (currentContentY != Mathf.Clamp(currentContentY, -maxHeight, 0f))
        {
            backToEdageY = true;
        }
        if (currentContentX != Mathf.Clamp(currentContentX, -maxWidth, 0f))
        {
            backToEdageX = true;
        }
    }

    public bool backToEdageY = false;
    public bool backToEdageX = false;

    void FixedUpdate()
    {
        if (backToEdageY)
        {
            float moveVector = 0f;
            if (this.lastContentPosition.y > 0f)
            {
                moveVector = this.lastContentPosition.y;
                // Overshoot shrinks by 20% per step: y = 0.1 moves by -0.02 to 0.08. The flags are
                // cleared only by the next DOWN, so UpdatePosition keeps running each step even
                // when in range.
                moveVector = -(moveVector * BOUNCING);
            }
            else if (this.lastContentPosition.y < -this.maxHeight)
            {
                // Past the end the pull is the other way: with maxHeight 0.6 and y = -0.7, the
                // overshoot is -0.1, so y moves by +0.02 to -0.68.
                moveVector = this.lastContentPosition.y - -this.maxHeight;
                moveVector = -(moveVector * BOUNCING);
            }
            this.lastContentPosition = new Vector2(this.lastContentPosition.x, this.lastContentPosition.y + moveVector);
        }
        if (backToEdageX)
        {
            float moveVector = 0f;
            if (lastContentPosition.x > 0f)
            {
                moveVector = lastContentPosition.x;
                moveVector = -moveVector * BOUNCING;
            }
            else if (lastContentPosition.x < -maxWidth)
            {
                moveVector = lastContentPosition.x - -maxWidth;
                moveVector = -(moveVector * BOUNCING);
            }
            lastContentPosition = new Vector2(lastContentPosition.x + moveVector, lastContentPosition.y);
        }
        if (backToEdageY || backToEdageX)
        {
            UpdatePosition(lastContentPosition);
        }
    }

    /// <summary>
    /// Flags any axis left out of range, for example after contentSize changes, and pushes the
    /// current position through UpdatePosition.
    /// </summary>
    public void Refresh() {
        if (!backToEdageY)
        {
            if (lastContentPosition.y > 0f || lastContentPosition.y < -maxHeight)
            {
                backToEdageY = true;
            }
        }

        if (!backToEdageX)
        {
            if (lastContentPosition.x > 0f || lastContentPosition.x < -maxWidth)
            {
                backToEdageX = true;
            }
        }

        UpdatePosition(lastContentPosition);
    }

    private Vector2 GetNormalizedOffset(TouchEvent touchEvent)
    {
        float dx = this.scrollX ? touchEvent.currentPosition.x - this.startPosition.x : 0f;
        float dy = this.scrollY ? touchEvent.currentPosition.y - this.startPosition.y : 0f;

        // Pixel deltas are divided by content size: 50 units on 1000-wide content is 0.05. A
        // disabled axis stays at 0.
        float offsetX = this.scrollX ? this.contentPosition.x + dx / this.contentSize.x : 0f;
        float offsetY = this.scrollY ? this.contentPosition.y + dy / this.contentSize.y : 0f;

        return new Vector2(offsetX, offsetY);
    }

    private void UpdatePosition(Vector2 offset)
    {
        // An infinite offset, such as one from a zero content size, is dropped without any update;
        // NaN components become 0.
        if (float.IsInfinity(offset.x) || float.IsInfinity(offset.y))
        {
            return;
        }

        offset = new Vector2(((!float.IsNaN(offset.x)) ? offset.x : 0f), ((!float.IsNaN(offset.y)) ? offset.y : 0f));

        // An axis whose content fits the canvas is pinned to 0.
        if (this.contentSize.y <= this.canvasSize.y)
        {
            offset = new Vector2(offset.x, 0f);
        }

        if (this.contentSize.x <= this.canvasSize.x)
        {
            offset = new Vector2(0f, offset.y);
        }

        // onUpdate gets the offset before the scroll bar is updated.
        if (this.onUpdate != null)
        {
            this.onUpdate(offset);
        }

        if (this.scrollBarY != null)
        {
            // The thumb size is the visible fraction, reduced by any overshoot: 400/1000 gives
            // 0.4, and an overshoot of 0.1 gives 0.3.
            float offsetCanvasSize = scrollArea_Button.boxCollider.size.y / contentSize.y;
            float extra = 0f;
            if (offset.y > 0f)
            {
                extra = offset.y;
                offsetCanvasSize -= extra;
            }
            else if (offset.y < -maxHeight)
            {
                extra = offset.y - -maxHeight;
                offsetCanvasSize -= Mathf.Abs(extra);
            }

            // The bar offset is the scrolled fraction, clamped to 0..1, and the size never goes
            // below zero.
            float offsetY = Mathf.Abs(Mathf.Clamp(offset.y, -1f, 0f));
            float offsetSize = Mathf.Max(offsetCanvasSize, 0f);

            this.scrollBarY.OnUpdate(offsetY, offsetSize);
        }
    }
}
