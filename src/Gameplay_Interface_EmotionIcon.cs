/*
 * Button that shows one emotion preset's HUD icon over a background. Setup stores the id, looks up
 * the preset in the production data dictionary to set the icon, and makes both sprites opaque.
 * drawOrder puts the background and icon one and two orders above the given value.
 */
using UnityEngine;

public class Gameplay_Interface_EmotionIcon : Button
{
  public static Gameplay_Interface_EmotionIcon Create(Transform parent) {
    var ui = UIComponentPool.Load<Gameplay_Interface_EmotionIcon>(PrefabID.Gameplay_Interface_EmotionIcon_Prefab, parent);

    return ui;
  }

  EmotionPreset emotionPreset {
    get {
      return RSProductionData.Get ().emotionPresetDict [emotionId];
    }
  }

  public int emotionId;
  public tk2dSprite backgroundSprite;
  public tk2dSprite iconSprite;

  public int drawOrder {
    set {
      backgroundSprite.SortingOrder = value + 1;
      iconSprite.SortingOrder = value + 2;
    }
  }

  public float alpha {
    set {
      backgroundSprite.color = new Color (1, 1, 1, value);
      iconSprite.color = new Color (1, 1, 1, value);
    }
  }

  public void Setup(int emotionId) {
    this.emotionId = emotionId;
    iconSprite.SetSprite (emotionPreset.hudIconSpriteName);
    alpha = 1;
  }
}
