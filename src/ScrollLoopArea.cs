/*
 * Turns drags on a collider-backed button into a wrapping scroll offset and reports it through the
 * callback passed to Create. A DOWN on scrollArea_Button records the touch's guid and its start
 * point. Later MOVE, POTENIAL_MOVE and UP events are accepted only from that same guid. Each move
 * turns the drag distance into a fraction of the content size and adds it to the offset saved at
 * DOWN. The result goes to onUpdate after infinite and NaN values are screened out.
 */
using UnityEngine;
using System;

public class ScrollLoopArea : UIComponent {
  public Button scrollArea_Button;

  public BoxCollider scrollArea_BoxCollider;
  public bool scrollX;
  public bool scrollY;
  private System.Action<Vector2> onUpdate;
  public bool isDragging{ get{ return !string.IsNullOrEmpty(capturingTouchEvent);}}

  private Vector2 contentSize = Vector2.zero;

  /// <summary>
  /// Guid of the touch that began the current drag; it stays empty until a DOWN lands on
  /// scrollArea_Button.
  /// </summary>
  public string capturingTouchEvent = string.Empty;
  private Vector2 startPosition = Vector2.zero;
  private Vector2 lastContentPosition = Vector2.zero;
  public Vector2 currentOffset = Vector2.zero;
  /// <summary>
  /// Saved at each DOWN, so a new drag continues from where the previous one left currentOffset.
  /// </summary>
  public Vector2 lastOffset = Vector2.zero;

  public static ScrollLoopArea Create(Transform parent, Vector2 canvasSize, Action<Vector2> onUpdate){
    ScrollLoopArea s = PrefabLoader.Load<ScrollLoopArea>(PrefabID.ScrollLoopArea_Prefab, parent);
    s.Setup(canvasSize, onUpdate);
    return s;
  }


  private void Setup(Vector2 size, System.Action<Vector2> onUpdate){
    this.onUpdate = onUpdate;

    this.contentSize = size;
    this.scrollArea_BoxCollider.size = new Vector3(size.x, size.y, 0f);
    // Centering at (width/2, -height/2) makes the collider span from the transform origin
    // rightward and downward.
    this.scrollArea_BoxCollider.center = new Vector3(size.x/2, -size.y/2, 0f);

    // startPosition is still zero here, so the first onUpdate call reports Vector2.zero.
    UpdatePosition(startPosition);
  }

  public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
  {
    switch(buttonEventId){
    case ButtonEventId.DOWN:
      {
        if(button.guid == this.scrollArea_Button.guid){
          lastOffset = currentOffset;
          capturingTouchEvent = touchEvent.guid;
          startPosition = touchEvent.currentPosition;
        }
        break;
      }
    case ButtonEventId.MOVE:
      {
        if(touchEvent.guid == capturingTouchEvent) {
          OnPositionMove(touchEvent);
        }
        break;
      }
    case ButtonEventId.POTENIAL_MOVE:
      {
        if(touchEvent.guid == capturingTouchEvent) {
          OnPositionPotenialMove(touchEvent);
        }
        break;
      }
    case ButtonEventId.UP:
      {
        if(touchEvent.guid == capturingTouchEvent){
          OnTouchUp(touchEvent);
        }
        break;
      }
    }
  }


  private void OnPositionMove(TouchEvent touchEvent) {
    this.lastContentPosition = GetNormalizedOffset(touchEvent);
    UpdatePosition(lastContentPosition);
  }

  private void OnPositionPotenialMove (TouchEvent touchEvent)
  {
    this.lastContentPosition = GetNormalizedOffset(touchEvent);
    UpdatePosition(lastContentPosition);
  }

  private void OnTouchUp(TouchEvent touchEvent){
    Vector2 offset = this.GetNormalizedOffset(touchEvent);
    float currentY = offset.y;
    float currentX = offset.x;

 }

  private Vector2 GetNormalizedOffset(TouchEvent touchEvent){
    float xMove = this.scrollX ? touchEvent.currentPosition.x - startPosition.x : 0f;
    float yMove = this.scrollY ? touchEvent.currentPosition.y - startPosition.y : 0f;

    // The remainder keeps the sign of the drag, so each drag adds a fraction between -1 and 1.
    // With contentSize.x at 200, a drag of 450 gives 50/200 = 0.25 and a drag of -450 gives -0.25.
    // A zero size yields NaN, which UpdatePosition reports as 0.
    xMove = (xMove % this.contentSize.x)/this.contentSize.x;
    yMove = (yMove % this.contentSize.y)/this.contentSize.y;
    currentOffset = new Vector2(this.lastOffset.x + xMove, this.lastOffset.y + yMove);

    return currentOffset;
  }


  private void UpdatePosition(Vector2 offset){
    // Infinite offsets are dropped without calling onUpdate; NaN components are reported as 0.
    if(float.IsInfinity(offset.x) || float.IsInfinity(offset.y)){
      return;
    }
    offset = new Vector2(float.IsNaN(offset.x) ? 0f : offset.x, float.IsNaN(offset.y) ? 0f : offset.y);

    if(onUpdate != null){
      onUpdate(offset);
    }
  }
}
