/*
 * Draws one stat row: a name label, a numeric value label and a bar whose width is a fraction of
 * 140 units. Create loads the prefab and builds both labels, and that has to happen before Setup
 * is called.
 */
using UnityEngine;

public class AttributeSinglePanel : UIComponent {

  public Transform nameContainer_T;
  public Transform valueContainer_T;

  public tk2dSlicedSprite powerSprite;

  Label nameLable;
  Label valueLable;
  float powerWitdh = 140f;

  public static AttributeSinglePanel Create(Transform parent) {
    AttributeSinglePanel attributePanel = PrefabLoader.Load<AttributeSinglePanel>(PrefabID.AttributeSinglePanel_Prefab, parent);
    attributePanel.Init();
    return attributePanel;
  }

  void Init() {
    nameLable = Label.Create(nameContainer_T).SetColor(new Color(0.3f, 0.3f, 0.3f)).SetSize(7.5f).SetTextAnchor(TextAnchor.MiddleLeft);
    valueLable = Label.Create(valueContainer_T).SetColor(new Color(0.3f, 0.3f, 0.3f)).SetSize(8f).SetTextAnchor(TextAnchor.MiddleLeft);

    nameLable.drawOrder = 5;
    valueLable.drawOrder = 5;
  }

  public void Setup(string name, int value, float ratio) {
    // The width is powerWitdh times ratio and the height is kept. For example, ratio 0.75 gives
    // 105. The ratio is not clamped, so a value above 1 draws the bar wider than 140.
    powerSprite.dimensions = new Vector2(powerWitdh * ratio, powerSprite.dimensions.y);
    nameLable.SetText(name).Commit();
    valueLable.SetText(value.ToString()).Commit(); 
  }
}
