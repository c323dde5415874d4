/*
 * Renders one achievement as a prefab-loaded icon in either a big or a small layout. SetupBig or
 * SetupSmall sets the size flag first and then runs SetupBase. SetupBase stores the achievement,
 * adds a "_Big" suffix to sprite names when big, hides each renderer whose sprite name is empty,
 * and places and scales the joints for the chosen size. The alpha setter then fades the sprites
 * and the points label together. It reuses the stored achievement's sub-sprite color, so it tints
 * subSprite and markSprite only after a setup has run.
 */
using UnityEngine;

public class AchievementIcon : UIComponent {

  /// <summary>
  /// Has to be set before SetupBase runs, because SetupBase reads it for both the sprite suffixes
  /// and the joint layout.
  /// </summary>
  bool isBig;

  public Transform iconJoint;
  public Transform pointJoint;
  public Transform titlePanelJoint;

  public tk2dSprite platformSprite;
  public tk2dSprite mainSprite;
  public tk2dSprite subSprite;
  public tk2dSprite markSprite;

  public bool isShowTitlePanel;
  public bool isShowPointPanel = true;

  Label _pointLabel;
  /// <summary>
  /// The label is created lazily, so the alpha and drawOrder setters and SetupBase can each touch
  /// it first in any order; the localY offset of 12 is applied once, at creation.
  /// </summary>
  Label pointLabel {
    get {
      if (_pointLabel == null) {
        _pointLabel = AddLabel(pointJoint).SetTextAnchor(TextAnchor.MiddleCenter).SetSize(8.5f).SetBold(true).SetColor(new Color(0.95f ,0.95f, 0.95f, 1f)).SetBorder(true);
        _pointLabel.localY = 12f;
      }
      return _pointLabel;
    }
  }

  public float alpha {
    set {
      spritesAlpha = value;

      pointLabel.alpha = value;

      // Before any setup the achievement is null, so only the shared sprite alpha and the label
      // fade.
      if (achievement != null) {
        // Multiplying by (1,1,1,value) keeps the sub color's RGB and scales only its alpha, e.g.
        // alpha 0.5 on a color with a=1 gives a=0.5.
        subSprite.color = achievement.subSpriteColor * new Color(1f, 1f, 1f, value);
        markSprite.color = achievement.subSpriteColor * new Color(1f, 1f, 1f, value);
      }
    }
  }

  public int drawOrder {
    set {
      spritesDrawOrder = value;
      // The label is drawn 10 above the sprites so the points text stays on top of the icon.
      pointLabel.drawOrder = value + 10;
    }
  }

  public static AchievementIcon Create(Transform parent) {
    AchievementIcon achievementIcon = PrefabLoader.Load<AchievementIcon>(PrefabID.AchievementIcon_Prefab, parent);
    return achievementIcon;
  }

  Data.Achievement achievement;

  void SetupBase(Data.Achievement achievement) {
    this.achievement = achievement;

    titlePanelJoint.gameObject.SetActive(isShowTitlePanel);
    pointJoint.gameObject.SetActive(isShowPointPanel);
    pointLabel.SetText(achievement.points.ToString()).Commit();

    // A null or empty name disables the renderer instead of clearing the sprite, so the previous
    // sprite stays assigned but is not drawn.
    if (!string.IsNullOrEmpty(achievement.mainSpriteName)) {
      mainSprite.SetSprite(achievement.mainSpriteName + (isBig ? "_Big" : string.Empty));
      mainSprite.GetComponent<Renderer>().enabled = true;
    }
    else {
      mainSprite.GetComponent<Renderer>().enabled = false;
    }

    if (!string.IsNullOrEmpty(achievement.subSpriteName)) {
      subSprite.SetSprite(achievement.subSpriteName + (isBig ? "_Big" : string.Empty));
      subSprite.GetComponent<Renderer>().enabled = true;
      subSprite.color = achievement.subSpriteColor;
    }
    else {
      subSprite.GetComponent<Renderer>().enabled = false;
    }

    if (!string.IsNullOrEmpty(achievement.markSpriteName)) {
      markSprite.SetSprite(achievement.markSpriteName + (isBig ? "_Big" : string.Empty));
      markSprite.GetComponent<Renderer>().enabled = true;
      markSprite.color = achievement.subSpriteColor;
    }
    else {
      markSprite.GetComponent<Renderer>().enabled = false;
    }

    // The small layout uses a platform scale of 0.7, icon height 65, points panel at (-70,-70) and
    // scale 0.8; the big layout uses 1, 115, (-90,-90) and 1.
    platformSprite.scale = isBig ? new Vector3(1f, 1f, 1f) : new Vector3(0.7f, 0.7f, 0.7f);
    iconJoint.localPosition = isBig ? new Vector3(0f, 115f, 0f) : new Vector3(0f, 65f, 0f);
    pointJoint.localPosition = isBig ? new Vector3(-90, -90, 0f) : new Vector3(-70, -70, 0f);
    pointJoint.localScale = isBig ? new Vector3(1f, 1f, 1f) : new Vector3(0.8f, 0.8f, 0.8f);
  }

  public void SetupBig(Data.Achievement achievement) {
    this.isBig = true;
    SetupBase(achievement);
    // Resets to full opacity, which also reapplies the sub color to subSprite and markSprite with
    // alpha 1.
    alpha = 1f;
  }

  public void SetupSmall(Data.Achievement achievement) {
    this.isBig = false;
    SetupBase(achievement);
    alpha = 1f;
  }
}
