/*
 * The base clickable element. TouchEvent calls its hover and leave actions, and TouchManager sorts
 * hits by zIndex and order and stops at the first button that is not penetrable.
 */
using System;
using UnityEngine;

public class Button : UIComponent {

  public int order;

  public SfxIds tapSound;
  public bool isPenetrable = false;

  public Action onHover;
  public Action onLeave;
  public Action onHold;

  /// <summary>
  /// Toggling the BoxCollider also takes the button out of TouchManager's raycast hits.
  /// </summary>
  public bool isEnable {
    get {
      return boxCollider.enabled;
    }
    set {
      boxCollider.enabled = value;
    }
  }

  public BoxCollider boxCollider {
    get {
      return gameObject.GetComponent<BoxCollider>();
    }
  }

  public float zIndex {
    get {
      return transform.position.z;
    }
  }

  public void ResetActions() {
    onHover = null;
    onLeave = null;
    onHold = null;
  }
}
