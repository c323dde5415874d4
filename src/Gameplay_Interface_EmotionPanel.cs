/*
 * Row of emotion buttons, one per production emotion preset, spaced 100 units apart and centered
 * at the bottom of the canvas. OnTouchDown passes a tapped icon's emotion id to the callback given
 * to Create, at most once per 0.35 seconds. Walk fades and draw order are applied to every icon.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Gameplay_Interface_EmotionPanel : UIComponent
{
  Action<int> onEmotionButtonClick;

  public static Gameplay_Interface_EmotionPanel Create(Transform mainJoint_T, Action<int> onEmotionButtonClick) {
    var ui = UIComponentPool.Load<Gameplay_Interface_EmotionPanel>(PrefabID.Gameplay_Interface_EmotionPanel_Prefab, mainJoint_T);
    ui.onEmotionButtonClick = onEmotionButtonClick;
    ui.Setup ();
    return ui;
  }

  public Transform MainJoint_T;
  public List<Gameplay_Interface_EmotionIcon> emotionIcons = new List<Gameplay_Interface_EmotionIcon>();
  public ITime coolDown = new ITime();

  void Setup() {
    coolDown = new ITime ();
    int counter = 0;
    emotionIcons = new List<Gameplay_Interface_EmotionIcon> ();
    foreach (var emotionPreset in RSProductionData.Get().emotionPresets) {
      var emotionIcon = Gameplay_Interface_EmotionIcon.Create (MainJoint_T);
      emotionIcon.Setup (emotionPreset.id);
      // The first icon is at 0 and each next one is 100 units further right.
      emotionIcon.localX = (100 * counter);
      emotionIcons.Add (emotionIcon);

      counter++;
    }

    localY = -canvasHeight;
    // Centers the row: on a 1280-wide canvas with 4 icons, x is 640 - 200 = 440.
    localX = (canvasWidth / 2)-(emotionIcons.Count * 100f/2);
  }

  public void OnTouchDown(Button button) {
    var eb = button.GetComponent<Gameplay_Interface_EmotionIcon> ();
    // The cooldown starts in Setup and resets only on accepted taps. A tap within 0.35 s of setup
    // or of the last accepted tap is ignored, as is a button without an emotion icon.
    if (eb != null && coolDown.GetSecondFromNow() > 0.35f) {
      onEmotionButtonClick.Invoke (eb.emotionId);
      coolDown = new ITime ();
    }
  }

  public override void OnWalkInOut(float offset)
  {
    base.OnWalkInOut (offset);
    foreach (var icon in emotionIcons) {
      // Applies the walk fade to each icon's sprites as well as the panel's own.
      icon.spritesAlpha = offset;
    }
  }

  public int drawOrder {
    set {
      foreach (var icon in emotionIcons) {
        icon.drawOrder = value;
      }
    }
  }
}
