/*
 * Shows the user's achievement point total and a localized line with the completed-achievement
 * count and points, using two labels that are created the first time they are read. Setup fills
 * both labels, then sets sprite draw order and the walk offset to 0. At offset 0 the main joint
 * sits one collider height up with transparent sprites. OnWalkInOut drives the same slide and fade
 * through the walkInOut setter as the walk animation runs.
 */
using UnityEngine;
using System.Linq;
using Data;

public class Achievement_ViewHeader : UIComponent
{
  public Transform mainJoint_T;
  public Transform pointJoint_T;
  public Transform innerJoint_T;

  private Label _pointLabel;
  private Label pointLabel {
    get {
      if (_pointLabel == null) {
        // Built on first read, so pointJoint_T must be assigned before Refresh or the drawOrder
        // setter runs.
        _pointLabel = AddLabel(pointJoint_T)
          .SetTextAnchor(TextAnchor.MiddleCenter)
          .SetSize(8.5f)
          .SetBold(true)
          .SetColor(new Color(0.95f, 0.95f, 0.95f, 1f))
          .SetBorder(true);
        _pointLabel.localY = 12;
      }
      return _pointLabel;
    }
  }

  private Label _descriptionLabel;
  private Label descriptionLabel {
    get {
      if (_descriptionLabel == null) {
        _descriptionLabel = AddLabel(innerJoint_T)
          .SetTextAnchor(TextAnchor.MiddleLeft)
          .SetSize(5.8f)
          .SetBold(true)
          .SetColor(new Color(0.95f, 0.95f, 0.95f, 1f))
          .SetBorder(true);
        _descriptionLabel.localY = -60;
        _descriptionLabel.localX = 110;
      }
      return _descriptionLabel;
    }
  }

  private Color mainColor = UIConfig.titleTextColor;
  private Color textColor = Common.HexToColor("#f4ede4");
  public BoxCollider boxCollider;
  public float width {
    get {
      return boxCollider.size.x;
    }
  }

  public void Setup() {
    Refresh();
    spritesDrawOrder = 0;
    walkInOut = 0;
  }

  public override void OnWalkInOut(float offset)
  {
    base.OnWalkInOut(offset);
    walkInOut = offset;
  }

  public float walkInOut {
    set {
      // Offset 0 lifts the joint by the collider height and offset 1 brings it to 0. With a height
      // of 40 and an offset of 0.5 the joint sits at y 20.
      mainJoint_T.localPosition = new Vector3 (0, Mathf.Lerp (boxCollider.size.y, 0, value), 0);
      spritesAlpha = value;
    }
  }

  public int drawOrder {
    set {
      spritesDrawOrder = value;
      // Keeps the point label 10 orders above the sprites so the text draws on top.
      pointLabel.drawOrder = value + 10;
    }
  }

  private void OnUserInfoUpdateBC() {
    Refresh();
  }

  private void Refresh() {
    pointLabel.SetText(Game.runtimeData.user.achievementPoints.ToString()).Commit();
    // The completed count covers every achievement value whose isCompleted is true.
    descriptionLabel.SetText("@ui.achievement.description",
      "@achievementCount", Game.runtimeData.user.achievementDict.Values.ToList().FindAll(x => x.isCompleted).Count.ToString(),
      "@point", Common.NumberText(Game.runtimeData.user.achievementPoints)
    ).Commit();
  }
}
