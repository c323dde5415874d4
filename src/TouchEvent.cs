/*
 * Follows one touch from finger-down through the drift after release, turning screen positions
 * into UI coordinates and button events for the current activity. TouchManager creates one per
 * touch and forwards down, move and up to it. Each call asks TouchManager for the buttons under
 * the finger and compares them with the earlier sets to fire hover, leave, tap and double-tap.
 * After the finger lifts, FixedUpdate keeps the indicator drifting with decaying velocity and
 * reports POTENIAL_MOVE. Once velocity reaches zero it reports POTENIAL_END and destroys the
 * object. Double-tap detection uses the lastFingerUpTime and lastFingerTapButtons held on
 * TouchManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TouchEvent : iMono {

  private TouchManager touchManger;
  public GameObject Indicator_GO;

  /// <summary>
  /// Velocity is multiplied by this factor on each fixed step while it decays.
  /// </summary>
  public static float FICTION = 0.9f;
  public static float FICTION_DECLINE = 0.7f;

  /// <summary>
  /// A global count, used here only to give each created object a unique name.
  /// </summary>
  public static int counter;

  [HideInInspector]
  public bool isStarted;

  [HideInInspector]
  public Vector2 currentPosition = Vector2.zero;
  private Vector2 _lastPosition = Vector2.zero;
  [HideInInspector]
  public Vector2 velocity = Vector2.zero;

  /// <summary>
  /// These are the buttons under the finger at down; hover and leave callbacks fire only for
  /// buttons in this list.
  /// </summary>
  public List<Button> fingerDownButtons = new List<Button>();
  public List<Button> lastCaptureButtons = new List<Button>();

  public List<Button> finderUpButtons = new List<Button>();

  public static TouchEvent Create(TouchManager touchManger, Transform t) {
    counter++;
    TouchEvent touchEvent = PrefabLoader.Load<TouchEvent>(PrefabID.TouchEvent_Prefab, t);
    touchEvent.name = "TouchEvent #" + counter;
    touchEvent.touchManger = touchManger;
    return touchEvent;
  }

  public void SetCurrentPosition(Vector2 vector, bool isInit = false) {
    currentPosition = vector;

    // Converts a screen point into input-rect coordinates. y is flipped from bottom-up to
    // top-down, both axes are clamped to the rect, and the result is divided by the camera ratio.
    // For example, with resolution height 1000, the rect at (0,0) and ratio 2, screen (300,800)
    // becomes (300,200) and then (150,100).
    Rect inputRect = Game.GetActivityCamera().touchInputRect;
    Vector2 resolution = Game.GetActivityCamera().screenResolution;
    float ratio = Game.GetActivityCamera().ratio;

    float x = Mathf.Clamp(currentPosition.x - inputRect.x, 0, inputRect.width);
    float y = Mathf.Clamp(Mathf.Abs(Mathf.Min(currentPosition.y, resolution.y) - resolution.y) - inputRect.y, 0, inputRect.height);
    currentPosition = new Vector2(x, y);
    currentPosition = new Vector2(currentPosition.x / ratio, currentPosition.y / ratio);

    // Seeding the last position at finger-down keeps the first FixedUpdate from computing velocity
    // against (0,0).
    if (isInit)
      this._lastPosition = new Vector2(currentPosition.x, currentPosition.y);
  }

  new public void FixedUpdate() {
    if (isStarted) {
      Indicator_GO.SetActive(true);
      // The indicator follows in local space with y negated, because currentPosition's y grows
      // downward.
      transform.localPosition = new Vector3(currentPosition.x, -currentPosition.y, 0f);

      // While the finger is held, velocity is the movement since the last fixed step. If the
      // finger stays still, the old velocity decays by FICTION instead of dropping straight to
      // zero.
      if (_lastPosition != currentPosition) {
        velocity = new Vector2(currentPosition.x - _lastPosition.x, currentPosition.y - _lastPosition.y);
        _lastPosition = new Vector2(currentPosition.x, currentPosition.y);
      }
      else if (velocity.x != 0 || velocity.y != 0) {
        velocity = new Vector2(velocity.x * FICTION, velocity.y * FICTION);
      }
    }
    else if (velocity.x != 0 || velocity.y != 0) {
      // After release the indicator keeps drifting by velocity, which shrinks to 0.9 of itself
      // each step.
      transform.localPosition = new Vector3(transform.localPosition.x + velocity.x, transform.localPosition.y - velocity.y, 0f);
      currentPosition = new Vector2(currentPosition.x + velocity.x, currentPosition.y + velocity.y);
      velocity = new Vector2(velocity.x * FICTION, velocity.y * FICTION);

      // A component below 0.1 in size snaps to zero, e.g. 0.09 times 10 floors to 0. Once both
      // components are zero, the next step ends the touch.
      if (Mathf.FloorToInt(Mathf.Abs(velocity.x) * 10) == 0) {
        velocity = new Vector2(0f, velocity.y);
      }

      if (Mathf.FloorToInt(Mathf.Abs(velocity.y) * 10) == 0) {
        velocity = new Vector2(velocity.x, 0f);
      }

      Game.GetActivity().OnButtonEventListener(ButtonEventId.POTENIAL_MOVE, this);
    }
    else {
      // Reached once the finger is up and no velocity remains. The object then destroys itself,
      // and TouchManager's reference to it compares equal to null.
      Game.GetActivity().OnButtonEventListener(ButtonEventId.POTENIAL_END, this);
      Indicator_GO.SetActive(false);
      Destroy(this.gameObject);
    }
  }

  public void OnFingerDown(Vector2 vector) {
    isStarted = true;
    SetCurrentPosition(vector, true);
    // A fresh list on every down, so buttons pressed in an earlier touch are not carried over.
    fingerDownButtons = new List<Button>();

    touchManger.GetAvailableButtons(vector).ForEach((button) => {
      fingerDownButtons.Add(button);
      if (button.onHover != null)
        button.onHover();
      Game.GetActivity().OnButtonEventListener(ButtonEventId.DOWN, this, button);
    });

    // Both fields point to the same list until the first move replaces lastCaptureButtons.
    lastCaptureButtons = fingerDownButtons;
  }

  public void OnFingerMove(Vector2 vector) {
    SetCurrentPosition(vector, false);
    List<Button> buttons = touchManger.GetAvailableButtons(vector);

    // Buttons entered since the last move get MOVE_OVER. Hover runs again only for buttons pressed
    // at down, so dragging onto some other button does not highlight it.
    buttons.Except(lastCaptureButtons).ToList().ForEach((button) => {
      if (button.onHover != null) {
        if (fingerDownButtons.Contains(button))
          button.onHover();
      }
      Game.GetActivity().OnButtonEventListener(ButtonEventId.MOVE_OVER, this, button);
    });

    // Buttons left since the last move get onLeave under the same down-only rule, but no leave
    // event is sent to the activity.
    lastCaptureButtons.Except(buttons).ToList().ForEach((button) => {
      if (button.onLeave != null) {
        if (fingerDownButtons.Contains(button))
          button.onLeave();
      }
    });

    Game.GetActivity().OnButtonEventListener(ButtonEventId.MOVE, this);
    lastCaptureButtons = buttons;
  }

  public void OnFingerUp(Vector2 vector) {
    isStarted = false;
    finderUpButtons = new List<Button>();

    // Each button under the lift point gets UP; onLeave runs only for those that were pressed at
    // down.
    touchManger.GetAvailableButtons(vector).ForEach((button) => {
      finderUpButtons.Add(button);
      Game.GetActivity().OnButtonEventListener(ButtonEventId.UP, this, button);
      if (button.onLeave != null)
        if (fingerDownButtons.Contains(button))
          button.onLeave();
    });

    List<Button> fingerTapButtons = new List<Button>();

    // A tap is any button under the finger at both down and up, wherever the finger went in
    // between.
    finderUpButtons.Intersect(fingerDownButtons).ToList().ForEach((button) => {
      fingerTapButtons.Add(button);

      // TAP fires even when isEnable is false; the sound and ENABLE only for enabled buttons.
      if (button.isEnable) {
        if (button.tapSound != SfxIds.CLEAR) {
          AudioManager.sfx.Play(button.tapSound);
        }
        Game.GetActivity().OnButtonEventListener(ButtonEventId.ENABLE, this, button);
      }

      Game.GetActivity().OnButtonEventListener(ButtonEventId.TAP, this, button);
    });

    // On the first touch lastFingerUpTime still holds the default DateTime, so the interval is
    // huge and the first tap never counts as a double.
    double touchIntervalTime = (DateTime.UtcNow - touchManger.lastFingerUpTime).TotalSeconds;

    // Within 0.8 s, buttons tapped both times get DOUBLE_TAP. The stored list is then cleared if
    // it held anything, so a third quick tap starts a new pair; otherwise this tap becomes the
    // first of a pair. For example, tap A, then A again 0.5 s later: DOUBLE_TAP fires and the list
    // is cleared. A third tap 0.5 s after that finds the list empty, fires nothing and stores A.
    if (touchIntervalTime < 0.8f) {
      fingerTapButtons.Intersect(touchManger.lastFingerTapButtons).ToList().ForEach((button) => {
        Game.GetActivity().OnButtonEventListener(ButtonEventId.DOUBLE_TAP, this, button);
      });

      if (touchManger.lastFingerTapButtons.Count > 0) {
        touchManger.lastFingerTapButtons = new List<Button>();
      }
      else {
        touchManger.lastFingerTapButtons = fingerTapButtons;
      }
    }
    else {
      touchManger.lastFingerTapButtons = fingerTapButtons;
    }

    touchManger.lastFingerUpTime = DateTime.UtcNow;
  }

  /// <summary>
  /// Sends onLeave to every pressed button, skipping destroyed ones, then forgets them, so later
  /// move and up events no longer run their hover or leave callbacks.
  /// </summary>
  public void LeaveButton() {
    fingerDownButtons.ForEach((button) => {
      if (button != null) {
        if (button.onLeave != null) {
          button.onLeave();
        }
      }
    });

    fingerDownButtons = new List<Button>();
  }
}
