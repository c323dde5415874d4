/*
 * Sizes and places a scroll bar thumb as fractions of canvasSize. OnUpdate truncates both values
 * to whole units and keeps the thumb at least 20 long.
 */
using UnityEngine;

public class BasicScrollBar : ScrollBar {

  public tk2dSlicedSprite sprite;

  public float canvasSize = 1f;
  float minSize = 20f;

  public static BasicScrollBar Create(Transform parent) {
    return PrefabLoader.Load<BasicScrollBar>(PrefabID.BasicScrollBar_Prefab, parent);
  }

  public override void OnUpdate(float offset, float size) {
    float length = (int)(size * canvasSize);
    float position = (int)(-(canvasSize * offset));

    // For example, canvasSize 400 and size 0.03 give length 12. diff is 8, so the thumb grows to
    // 20 and moves up by 8, capped at 0 so it never rises past the top.
    if (length < minSize) {
      var diff = minSize - length;
      length = Mathf.Max(length, minSize);
      position = Mathf.Min(0f, position + diff);
    }

    sprite.dimensions = new Vector2(sprite.dimensions.x, length);
    sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, position, sprite.transform.localPosition.z);
  }

  public override void Setup(float canvasSize) {
    this.canvasSize = canvasSize;
  }
}
