/*
 * Builds a row of column headings from Section widths. Each title is centred in its column, and a
 * vertical divider line sits at each boundary between columns. Setup must run before drawOrder or
 * alpha, because both walk the arrays Setup creates.
 */
using UnityEngine;

public class ListHeaderBuilder : UIComponent {
  public Transform mainJoint_T;

  Label[] labels;
  tk2dSlicedSprite[] breakLines;
  public GameObject breakLineTemplate;

  public Color textColor = Common.HexToColor("#5f4635");
  public Color breakLineColor = Common.HexToColor("#e59100");

  public float height = 25;

  public class Section {
    public string title = string.Empty;
    public float width;
  }

  public static ListHeaderBuilder Create(Transform parent) {
    var instance = PrefabLoader.Load<ListHeaderBuilder>(PrefabID.ListHeaderBuilder_Prefab, parent);
    return instance;
  }

  public int drawOrder {
    set {
      // Labels sit one order above the divider lines.
      for (var i = 0; i < breakLines.Length; i++) {
        if (breakLines[i] != null) {
          breakLines[i].SortingOrder = value;
        }
      }
      for (var i = 0; i < labels.Length; i++) {
        if (labels[i] != null) {
          labels[i].drawOrder = value + 1;
        }
      }
    }
  }

  public float alpha {
    set {
      for (var i = 0; i < breakLines.Length; i++) {
        if (breakLines[i] != null) {
          // Scales only the alpha channel of breakLineColor.
          breakLines[i].color = breakLineColor * new Color(1, 1, 1, value);
        }
      }
      for (var i = 0; i < labels.Length; i++) {
        if (labels[i] != null) {
          labels[i].alpha = value;
        }
      }
    }
  }

  public ListHeaderBuilder Setup(Section[] sections) {
    textColor = textColor;

    // Init labels container
    labels = new Label[sections.Length];
    breakLines = new tk2dSlicedSprite[sections.Length];

    // Build labels
    var offsetX = 0f;
    for (var i = 0; i < sections.Length; i++) {
      if (i > 0) {
        // The first section gets no divider, so breakLines[0] stays null and the setters skip it.
        breakLines[i] = InstantiateAt<tk2dSlicedSprite>(breakLineTemplate, mainJoint_T);
        breakLines[i].gameObject.SetActive(true);
        breakLines[i].dimensions = new Vector2(1, height);
        breakLines[i].color = breakLineColor;
        breakLines[i].transform.localPosition = new Vector3(offsetX, 0, 0);
      }

      // For example, widths 60 and 40 put the label centres at 30 and 80, with a divider at x 60.
      labels[i] = AddLabel(mainJoint_T)
                  .SetPosition(offsetX + sections[i].width / 2f, 0)
                  .SetSize(4.5f)
                  .SetTextAnchor(TextAnchor.MiddleCenter)
                  .SetColor(textColor)
                  .SetBold(true)
                  .SetText(sections[i].title)
                  .Commit();

      offsetX += sections[i].width;
    }
    return this;
  }
}
