/*
 * A pooled navigation Button with a title label, an icon sprite and a red count badge. The title
 * label is created on first use, and the badge is created on the first SetBadge.
 */
using UnityEngine;

public class NavigationButton : Button {
  public Transform titleContainer_T;
  Label _titleLabel;
  Label titleLabel {
    get {
      if (_titleLabel == null) {
        _titleLabel = AddLabel(titleContainer_T).SetSize(5.7f).SetDrawOrder(110).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(Common.HexToColor("#fff6d9")).SetBorder(true, Common.HexToColor("#3b2500")).SetBold(true);
      }
      return _titleLabel;
    }
  }

  public tk2dSprite iconSprite;

  public Transform badgeJoint_T;
  GrowButton badgeButton;

  public static NavigationButton Create(Transform parent) {
    var instance = UIComponentPool.Load<NavigationButton>(PrefabID.NavigationButton_Prefab, parent);
    return instance;
  }

  /// <summary>
  /// The icon and title are set before the badge, whose draw order is based on the icon's sorting
  /// order.
  /// </summary>
  public void Setup(string name, string spriteName, int badgeCount = 0) {
    titleLabel.SetText(name).Commit();
    iconSprite.SetSprite(spriteName);
    SetBadge(badgeCount);
  }

  /// <summary>
  /// The badge is created once and is not tappable itself. A count above 99 shows 99+, a negative
  /// count shows !!, and zero hides it.
  /// </summary>
  public void SetBadge(int badgeCount) {
    if (badgeButton == null) {
      badgeButton = GrowButton.Create(badgeJoint_T);
      badgeButton.SetSize(0, 35)
                 .SetTextSize(6.5f)
                 .SetWarpWidth(true)
                 .SetDrawOrder(iconSprite.SortingOrder + 1, DrawLayerIds.DEFAULT)
                 .SetTextColor(new Color(255f/255f, 255f/255f, 255f/255f))
                 .SetAnchor(AnchorIds.MIDDLE_CENTER)
                 .SetBackgroundSprite("GrowButton_Red", "GrowButton_Red");
      badgeButton.isEnable = false;
      badgeButton.isPenetrable = true;
    }
    if (badgeCount != 0) {
      badgeButton.SetActive(true);
      var actualBadgeCount = (badgeCount > 99) ? "99+" : ((badgeCount < 0) ? "!!" : badgeCount.ToString());
      badgeButton.SetText(actualBadgeCount).Commit();
    } else {
      badgeButton.SetActive(false);
    }
  }

  /// <summary>
  /// The badge and title are stacked above the sprites. This needs the badge from an earlier
  /// SetBadge.
  /// </summary>
  public int drawOrder {
    set {
      spritesDrawOrder = value;
      badgeButton.SetDrawOrder(value + 20, DrawLayerIds.DEFAULT);
      titleLabel.drawOrder = value + 10;
    }
  }

  /// <summary>
  /// A disabled button is dimmed to 40%, so a value of 1 gives 0.4. This reads _titleLabel
  /// directly, so the title must already exist.
  /// </summary>
  public float walkInOut {
    set {
      spritesAlpha = (isEnable) ? value : value * 0.4f;
      badgeButton.alpha = (isEnable) ? value : value * 0.4f;
      _titleLabel.alpha = (isEnable) ? value : value * 0.4f;
    }
  }
}
