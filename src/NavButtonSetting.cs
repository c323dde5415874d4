/*
 * Holds what one navigation button shows and does: its name, sprite name and tap action, plus a
 * badge count that defaults to zero.
 */
using UnityEngine;
using System;

public class NavButtonSetting {
  public Action buttonAction;
  public string buttonName;
  public string buttonSpriteName;
  public int badgeCount;

  public NavButtonSetting(string buttonName, string buttonSpriteName, Action buttonAction, int badgeCount = 0) {
    this.buttonName = buttonName;
    this.buttonSpriteName = buttonSpriteName;
    this.buttonAction = buttonAction;
    this.badgeCount = badgeCount;
  }
}
