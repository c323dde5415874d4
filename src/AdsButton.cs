/*
 * Holds inspector-set sprite, label and button references; it has no behavior.
 */
using UnityEngine;

public class AdsButton : UIComponent
{
  public tk2dSprite sprite;
  public Label label;
  public Button button;
}
