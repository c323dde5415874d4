/*
 * Stacks announcer rows along the right edge. AddEvent increases a counter and adds the defender
 * to the row with the same item guid, or creates a new row. It then calls Reorder, which sorts the
 * rows newest first and sends each one to the slot matching its index. FixedUpdate removes at most
 * one row per tick whose last update is older than 5 seconds, then reorders.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Gameplay_Interface_AnnouncerPanel : UIComponent
{
  List<Gameplay_Interface_AnnouncerObject> announcerObjects = new List<Gameplay_Interface_AnnouncerObject>();
  int eventCounter = 0;
  public Gameplay_Interface gameplayInterface;
  public Transform MainJoint_T;
  public GameObject announcerObject_Prefab;
  public static Gameplay_Interface_AnnouncerPanel Create(Gameplay_Interface gameplayInterface) {
    var ui = UIComponentPool.Load<Gameplay_Interface_AnnouncerPanel> (PrefabID.Gameplay_Interface_AnnouncerPanel_Prefab, gameplayInterface.mainJoint_T);
    ui.gameplayInterface = gameplayInterface;
    ui.Setup ();
    return ui;
  }

  void Setup() {
    localY = -15f;
    localX = gameplayInterface.canvasWidth;
  }

  public void AddEvent(Data.PlayerItemData itemData, Data.Player defenser) {
    // Increases on every event, so the most recent row holds the highest value.
    eventCounter = eventCounter + 1;

    var exist = false;
    // The loop does not break, so every row with a matching guid receives the target.
    foreach (var ao in announcerObjects) {
      if (ao.guid == itemData.guid) {
        exist = true;
        ao.AddTarget (defenser, eventCounter);
      }
    }
    if (!exist) {
      var go = Common.InstantiateAt<Gameplay_Interface_AnnouncerObject> (announcerObject_Prefab, MainJoint_T);
      go.Setup (itemData, eventCounter);
      go.AddTarget (defenser, eventCounter);
      go.WalkIn (null, 0.2f);
      announcerObjects.Add (go);
    }

    Reorder ();
  }

  void Reorder() {
    // Sorts newest first. Rows at index 3 or beyond are clamped to slot 3, which is fully
    // transparent.
    announcerObjects.Sort ((x, y) => {
      return y.eventCounter.CompareTo(x.eventCounter);
    });

    for (int counter = 0; counter < announcerObjects.Count; counter++) {
      announcerObjects [counter].SetToPosition (counter);
    }
  }

  void FixedUpdate()
  {
    int removeIndex = -1;
    for (int i = 0; i < announcerObjects.Count; i++) {
      // The last expired row found wins. Any others are removed on later ticks.
      if (announcerObjects [i].lastUpdateTime.GetSecondFromNow () > 5) {
        removeIndex = i;
      }
    }
    if (removeIndex >= 0) {
      var removeObject = announcerObjects [removeIndex];
      removeObject.WalkOut (() => {
        GameObject.DestroyObject (removeObject.gameObject);
      }, 0.2f);
      // Dropped from the list at once, so Reorder skips the row while it fades out.
      announcerObjects.RemoveAt (removeIndex);
      Reorder ();
    }
  }
}
