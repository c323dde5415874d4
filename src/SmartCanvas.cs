/*
 * Places this RectTransform once, in Awake, at an edge, corner or center of the activity camera's
 * canvas resolution, plus a fractional offset, and adds a Canvas if none exists.
 */
using UnityEngine;

public class SmartCanvas : UIComponent {
  public AnchorIds anchor = AnchorIds.MIDDLE_CENTER;
  public Vector2 offset = Vector2.zero;

  private Canvas canvas;
  private RectTransform rectTransform;

  void Awake ()
  {
    rectTransform = gameObject.GetComponent< RectTransform> ();
    rectTransform.anchorMax = new Vector2 (0.5f, 0.5f);
    rectTransform.anchorMin =  new Vector2 (0.5f, 0.5f);
    // Anchors sit at the parent's center and the pivot at the lower-left corner, so localPosition
    // is measured from the center and locates that corner.
    rectTransform.pivot =  Vector2.zero;

    canvas = gameObject.GetComponent<Canvas>();
    if(canvas == null){
      canvas = gameObject.AddComponent<Canvas>();
    }

    float x = Game.GetActivityCamera().canvasResolution.x;
    float y = Game.GetActivityCamera().canvasResolution.y;

    float xPos = 0f;
    float yPos = 0f;

    switch(anchor){
    case AnchorIds.TOP_LEFT:
    case AnchorIds.TOP_CENTER:
    case AnchorIds.TOP_RIGHT:
      yPos = y/2;
      break;
    
    case AnchorIds.MIDDLE_LEFT:
    case AnchorIds.MIDDLE_CENTER:
    case AnchorIds.MIDDLE_RIGHT:
      yPos = 0f;
      break;

    case AnchorIds.BOTTOM_LEFT:
    case AnchorIds.BOTTOM_CENTER:
    case AnchorIds.BOTTOM_RIGHT:
      yPos = -y/2;
      break;
    }

    switch(anchor){
    case AnchorIds.TOP_LEFT:
    case AnchorIds.MIDDLE_LEFT:
    case AnchorIds.BOTTOM_LEFT:
      xPos = -x/2;
      break;

    case AnchorIds.TOP_CENTER:
    case AnchorIds.MIDDLE_CENTER:
    case AnchorIds.BOTTOM_CENTER:
      xPos = 0;
      break;

    case AnchorIds.TOP_RIGHT:
    case AnchorIds.MIDDLE_RIGHT:
    case AnchorIds.BOTTOM_RIGHT:
      xPos = x/2;
      break;
    }

		// The offset is a fraction of the resolution, and its y is subtracted, so a positive y
		// moves down. With 1920 by 1080, TOP_LEFT and offset (0.1, 0.1), the position is
		// (-960+192, 540-108) = (-768, 432).
		Vector2 plusOffset = new Vector2 (offset.x * x, offset.y * y);
		rectTransform.localPosition = new Vector3 (xPos + plusOffset.x, yPos - plusOffset.y, rectTransform.localPosition.z);
  }
}
