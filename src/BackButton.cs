/*
 * A back button that fades in and out and crossfades between a normal sprite and a hover sprite.
 * Each sprite's color is the product of its state color, the overall alpha and the tint passed to
 * Create. Refresh recomputes these whenever alpha or a state color changes. Show and Dismiss tween
 * alpha on the button's own object, while the leave fade runs on tweeningObject.
 */
using UnityEngine;
using System;

public class BackButton : Button {

  public Transform joint_T;

  public bool isEnabled;

  public tk2dSprite normalSprite;
  public tk2dSprite hoverSprite;

  Color color;

  Color currentNormalSpriteColor;
  Color currentHoverSpriteColor;

  /// <summary>
  /// _alpha starts at 0, so after Setup both sprites stay invisible until Show runs.
  /// </summary>
  float _alpha;
  float alpha {
    get {
      return _alpha;
    }
    set {
      _alpha = value;
      Refresh();
    }
  }

  public GameObject tweeningObject;

  public static BackButton Create(Transform parent, Color color, int drawOrder = 0, DrawLayerIds layer = DrawLayerIds.UI) {
    BackButton backButton = PrefabLoader.Load<BackButton>(PrefabID.BackButton_Prefab, parent);
    backButton.Setup(color, drawOrder, layer);
    return backButton;
  }

  void Setup(Color color, int drawOrder, DrawLayerIds layer) {
    this.color = color;
    // The button starts with the normal sprite opaque and the hover sprite transparent; the tint
    // and alpha are still applied on top.
    SetColor(new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f));

    normalSprite.SortingOrder = drawOrder;
    hoverSprite.SortingOrder = drawOrder;

    normalSprite.GetComponent<Renderer>().sortingLayerID = (int)layer;
    hoverSprite.GetComponent<Renderer>().sortingLayerID = (int)layer;

    onHover = OnHover;
    onLeave = OnLeave;
  }

  void Refresh() {
    normalSprite.color = currentNormalSpriteColor * new Color(1f, 1f, 1f, alpha) * color;
    hoverSprite.color = currentHoverSpriteColor * new Color(1f, 1f, 1f, alpha) * color;
  }

  void SetColor(Color normalColor, Color hoverColor) {
    currentNormalSpriteColor = normalColor;
    currentHoverSpriteColor = hoverColor;
    Refresh();
  }

  public void Show(Action onComplete = null) {
		// Any running tween on this object is stopped first, so a Dismiss in progress does not
		// keep fading alpha against this one.
		iTween.Stop(gameObject);
		Common.iTweenChange(gameObject, 0.2f, delegate(float offset) {
      this.alpha = Easing.EaseInCubic(0f, 1f, offset);
    }, delegate() {
      // isEnabled turns true only once the fade-in finishes.
      this.isEnabled = true;

      if (onComplete != null)
        onComplete();
    });
  }

	public void Dismiss(bool destoryAfter = true) {
		iTween.Stop(gameObject);
		// Unlike Show, the button is disabled at once, before the fade starts.
		isEnabled = false;

		Common.iTweenChange(gameObject, 0.3f, delegate(float offset) {
			this.alpha = Easing.EaseInCubic(1f, 0f, offset);
		}, delegate() {
			if (destoryAfter)
				DestroyObject(gameObject);
		});
	}

  void OnHover() {
    iTween.Stop(tweeningObject);

    float currentNormalAlpha = this.currentNormalSpriteColor.a;
    float currentHoverAlpha = this.currentHoverSpriteColor.a;

    // An easing offset of 1 is the end of the curve, so hover switches straight to normal alpha 0
    // and hover alpha 1 with no tween.
    SetColor(
      new Color(1f, 1f, 1f, Easing.EaseInCubic(currentNormalAlpha, 0f, 1f)),
      new Color(1f, 1f, 1f, Easing.EaseInCubic(currentHoverAlpha, 1f, 1f)));
  }

  void OnLeave() {
    iTween.Stop(tweeningObject);

    // Starting from the current alphas lets leave smoothly reverse a half-finished hover over 0.25
    // seconds.
    float startNormalAlpha = this.currentNormalSpriteColor.a;
    float startHoverAlpha = this.currentHoverSpriteColor.a;

    Common.iTweenChange(tweeningObject, 0.25f, delegate(float offset) {
      SetColor(
        new Color(1f, 1f, 1f, Easing.EaseInCubic(startNormalAlpha, 1f, offset)),
        new Color(1f, 1f, 1f, Easing.EaseInCubic(startHoverAlpha, 0f, offset)));
    }, null);
  }
}
