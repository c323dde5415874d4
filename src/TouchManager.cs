/*
 * Receives finger down, move and up events from the required FingerGestures detectors and passes
 * them to a single live TouchEvent. It also answers that event's queries for the buttons under a
 * screen point. GetAvailableButtons raycasts through the dialog camera, buyAssetCamera and the
 * activity camera in that order, sorts each camera's hits front to back, and cuts the list after
 * the first non-penetrable button. The class also keeps the last finger-up time and the last
 * tapped buttons, which TouchEvent uses for double taps, and sends the Escape key to the current
 * view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(FingerDownDetector))]
[RequireComponent(typeof(FingerUpDetector))]
[RequireComponent(typeof(FingerMotionDetector))]
public class TouchManager : iMono {

  private FingerGestures _fingerGestures;
  /// <summary>
  /// Loaded lazily on first access; Setup touches the property so the prefab is loaded up front.
  /// </summary>
  private FingerGestures fingerGestures {
    get {
      if (_fingerGestures == null) {
        _fingerGestures = PrefabLoader.Load<FingerGestures>(PrefabID.FingerGestures_Prefab, transform);
      }

      return _fingerGestures;
    }
  }

  public void Setup() {
    fingerGestures.transform.parent = transform;
  }

  public float defaultHoldingTimer = 0.4f;

  public DateTime lastFingerUpTime;
  public List<Button> lastFingerTapButtons = new List<Button>();

  #region fingerDowb

  TouchEvent currentTouchEvent;

  void OnFingerDown(FingerDownEvent e) {
    // A new down replaces any existing event and destroys the old one even if it is still
    // drifting, so only one touch is tracked at a time.
    if (IsAcceptTouchEvent()) {
      if (currentTouchEvent != null)
        DestroyObject(currentTouchEvent.gameObject);

      currentTouchEvent = TouchEvent.Create(this, transform);
      currentTouchEvent.OnFingerDown(e.Position);
    }
  }
  #endregion

  #region fingerMotionEvent
  void OnFingerMove(FingerMotionEvent e) {
    // Move is ignored when there is no current event, e.g. if the down was refused.
    if (IsAcceptTouchEvent() && currentTouchEvent != null) {
      currentTouchEvent.OnFingerMove(e.Position);
    }
  }
  #endregion

  #region fingerUpEvent
  void OnFingerUp(FingerUpEvent e) {
    // Up is ignored under the same rule, so a refused or already-finished touch produces no taps.
    if (IsAcceptTouchEvent() && currentTouchEvent != null) {
      currentTouchEvent.OnFingerUp(e.Position);
    }
  }

  #endregion

  #region util
  /// <summary>
  /// Touches are refused while the debugger is in use or while InputManager.isEnabled is true.
  /// </summary>
  bool IsAcceptTouchEvent() {
    if (Debugger.isUsing)
      return false;

    if (InputManager.isEnabled)
      return false;

    return true;
  }

  List<Camera> _GetAvailableCameras() {
    List<Camera> cameras = new List<Camera>();

    // The order matters: dialog hits come first, then buyAssetCamera, then the activity camera, so
    // an open dialog's buttons are checked before anything behind them.
    if (Game.GetActivity().dialogCamera.enabled) {
      cameras.Add(Game.GetActivity().dialogCamera.GetComponent<Camera>());
    }

    if (Game.GetActivity().buyAssetCamera.enabled) {
      cameras.Add(Game.GetActivity().buyAssetCamera.GetComponent<Camera>());
    }

    if (Game.GetActivityCamera().enabled) {
      cameras.Add(Game.GetActivityCamera().GetComponent<Camera>());
    }

    return cameras;
  }

  public List<Button> GetAvailableButtons(Vector2 vector) {
    List<Button> buttons = new List<Button>();

    _GetAvailableCameras().ForEach((camera) => {
      List<Button> userCameraButtons = new List<Button>();

      // The ray is cast to 1.5 times the far clip plane.
      RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(vector), camera.farClipPlane * 1.5f);
      hits.ToList().ForEach((hit) => {
        Button button = hit.collider.gameObject.GetComponent<Button>();
        if (button != null) {
          userCameraButtons.Add(button);
        }
      });

      // Doubling the depth comparison lets it outweigh the order comparison: smaller z sorts
      // first, and at equal z the higher order does. For example, z -1 against 0 gives -2, plus at
      // most one from order, so the result stays negative.
      userCameraButtons.Sort((x, y) => { return (2 * x.zIndex.CompareTo(y.zIndex) + y.order.CompareTo(x.order)); });
      buttons.AddRange(userCameraButtons);

    });

    List<Button> filteredButtons = new List<Button>();

    // Buttons are kept in order up to and including the first one whose isPenetrable is false; [A
    // penetrable, B solid, C] yields [A, B]. This runs across cameras, so a solid dialog button
    // hides everything on later cameras.
    bool isPenetrable = true;
    buttons.ForEach((button) => {
      if (!isPenetrable)
        return;

      isPenetrable = button.isPenetrable;
      filteredButtons.Add(button);
    });

    return filteredButtons;
  }
  #endregion

  void Update() {
    // Escape calls OnNativeBack on the current view, except when no view is shown or the view is
    // SceneCraft_InitialItem.
    if (Input.GetKeyDown(KeyCode.Escape)) {
      if (ViewController.currentViewIndex != ViewIndex.EMPTY && ViewController.currentViewIndex != ViewIndex.SceneCraft_InitialItem) {

        if (ViewController.currentView != null) {
          ViewController.currentView.OnNativeBack();
        }
      }
    }
  }
}
