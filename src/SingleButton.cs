/*
 * A configurable button sprite built in two phases. Create loads the prefab and makes the title
 * label, and the Set methods only store values and return the button for chaining. Commit then
 * applies everything at once to the sprites, label and collider. Colors come from a ColorSet,
 * either picked from the preset table or passed directly. Hover and leave callbacks fade the face
 * and its bottom strip between the set's normal and hover colors, and the alpha property rescales
 * the sprites and label without another Commit.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleButton : Button {
  public enum Preset{
    NORMAL,
    HUD_HEADER,
    FACEBOOK,
    GRAY,
    FLAT_WHITE1,
    ACCEPT,
    REJECT
  }


  /// <summary>
  /// Holds the text color plus normal and hover colors for the button face and its bottom strip.
  /// Constructors that omit colors leave them fully transparent, and the parameterless one also
  /// sets a dark gray text color.
  /// </summary>
  public class ColorSet{
    public Color textColor;

    public Color mainColorNormal;
    public Color mainColorHover;

    public Color shadowColorNormal;
    public Color shadowColorHover;

    public ColorSet(){
      this.textColor = new Color(0.2f, 0.2f, 0.2f);

      this.mainColorNormal = new Color(0f, 0f, 0f, 0f);
      this.mainColorHover = new Color(0f, 0f, 0f, 0f);

      this.shadowColorNormal = new Color(0f, 0f, 0f, 0f);
      this.shadowColorHover = new Color(0f, 0f, 0f, 0f);
    }

    public ColorSet(Color textColor, Color mainColorNormal, Color mainColorHover){
      this.textColor = textColor;

      this.mainColorNormal = mainColorNormal;
      this.mainColorHover = mainColorHover;

      this.shadowColorNormal = new Color(0f, 0f, 0f, 0f);
      this.shadowColorHover = new Color(0f, 0f, 0f, 0f);
    }

    public ColorSet(Color textColor, Color mainColorNormal, Color mainColorHover, Color shadowColorNormal, Color shadowColorHover){
      this.textColor = textColor;

      this.mainColorNormal = mainColorNormal;
      this.mainColorHover = mainColorHover;

      this.shadowColorNormal = shadowColorNormal;
      this.shadowColorHover = shadowColorHover;
    }
  }

  private float width;
  private float height;
  private bool hasShadow;
  private DrawLayerIds drawOrderLayer;

  public Transform mainContainer;
  public tk2dSlicedSprite shadowSprite;
  public tk2dSlicedSprite buttonSprite;
  public tk2dSlicedSprite buttonShadowSprite;
  public Transform titleContainer;
  private Label titleLabel;

  /// <summary>
  /// Built per instance, with an entry for every Preset member, so SetColor(Preset) always finds
  /// its key.
  /// </summary>
  private Dictionary<Preset, ColorSet> presets = new Dictionary<Preset, ColorSet>{
    { Preset.NORMAL,
      new ColorSet(Common.HexToColor("#5f2d19"), Common.HexToColor("#ffd228"), Common.HexToColor("#ffe664"),
                   Common.HexToColor("#ff8c28"), Common.HexToColor("#ffbe28"))
    },
    { Preset.HUD_HEADER,
      new ColorSet(new Color(1f,1f,1f, 1f), new Color(0f,0f,0f, 0f), new Color(1f,1f,1f, 0.05f))
    },
    { Preset.FACEBOOK,
      new ColorSet(new Color(1f,1f,1f, 1f), Common.HexToColor("#3b569d"), Common.HexToColor("#4765b4"),
                   Common.HexToColor("#2a3f74"), Common.HexToColor("#3353a3"))
    },
    { Preset.GRAY,
      new ColorSet(new Color(1f,1f,1f, 1f), new Color(0.3f,0.3f,0.3f, 1f), new Color(0.4f,0.4f,0.4f, 1f),
                   new Color(0.25f,0.25f,0.25f, 1f), new Color(0.3f,0.3f,0.3f, 1f))
    },
    { Preset.FLAT_WHITE1,
      new ColorSet(new Color(1f,1f,1f, 0.8f), new Color(1f,1f,1f, 0.1f), new Color(1f,1f,1f, 0.3f))
    },
    { Preset.ACCEPT,
      new ColorSet(new Color(1f,1f,1f, 1f), Common.HexToColor("#13a3bd"), Common.HexToColor("#47ccfd"),
                   Common.HexToColor("#087b9c"), Common.HexToColor("#087b9c"))
    },
    { Preset.REJECT,
      new ColorSet(new Color(1f,1f,1f, 1f), Common.HexToColor("#bd1313"), Common.HexToColor("#df3232"),
                   Common.HexToColor("#900b0b"), Common.HexToColor("#900b0b"))
    }
  };

  private string title = string.Empty;
  private float titleSize = 10f;
  private int drawOrder = 1;
  /// <summary>
  /// Until SetColor is called, Commit draws a transparent face and strip with dark gray text.
  /// </summary>
  private ColorSet colorSet = new ColorSet();
  private bool isBold = true;
  /// <summary>
  /// Holds the enum's default value unless SetAnchor is called. A value that matches no case in
  /// Commit's switch leaves the container position and collider center unchanged.
  /// </summary>
  private AnchorIds anchorIds;

  private float _alpha;
  public float alpha{
    get{
      return _alpha;
    }
    set{
      _alpha = value;
      // The outer shadow takes value as its alpha directly, while the face and strip scale the
      // normal color's alpha. For example, FLAT_WHITE1 has a face alpha of 0.1, so setting 0.5
      // gives 0.05.
      this.shadowSprite.color = new Color(shadowSprite.color.r, shadowSprite.color.g, shadowSprite.color.b, value);
      this.buttonSprite.color = new Color(buttonSprite.color.r, buttonSprite.color.g, buttonSprite.color.b, colorSet.mainColorNormal.a*value);
      this.buttonShadowSprite.color = new Color(buttonShadowSprite.color.r, buttonShadowSprite.color.g, buttonShadowSprite.color.b, colorSet.shadowColorNormal.a*value);
      if(titleLabel != null){
        titleLabel.alpha = value;
      }
    }
  }

  public static SingleButton Create(Transform parent){
    SingleButton sb = PrefabLoader.Load<SingleButton>(PrefabID.SingleButton_Prefab, parent);
    sb.Init();

    return sb;
  }

  private void Init(){
    // The label is made once with the starting size; later text and size settings reach it only
    // through Commit.
    this.titleLabel = Label.Create(this.titleContainer)
      .SetSize(titleSize)
      .SetTextAnchor(TextAnchor.MiddleCenter)
      .SetBold(true);

    // Routes Button's hover and leave callbacks to the color fades below.
    this.onHover = OnButtonHover;
    this.onLeave = OnButtonLeave;
  }

  public SingleButton SetText(string title){
    this.title = title;
    return this;
  }

  public SingleButton SetText(string title, float size){
    this.title = title;
    return this.SetTextSize(size);
  }


  public SingleButton SetTextSize(float size){
    this.titleSize = size;
    return this;
  }

  public SingleButton SetSize(float x, float y){
    return this.SetSize(new Vector2(x, y));
  }

  public SingleButton SetSize(Vector2 size){
    width = size.x;
    height = size.y;
    return this;
  }

  public SingleButton SetShadow(bool hasShadow){
    this.hasShadow = hasShadow;
    return this;
  }

  public SingleButton SetColor(Preset preset){
    return this.SetColor(presets[preset]);
  }

  /// <summary>
  /// The ColorSet is kept by reference, so later edits to that object show on the next Commit or
  /// hover.
  /// </summary>
  public SingleButton SetColor(ColorSet colorSet){
    this.colorSet = colorSet;
    return this;
  }

  public SingleButton SetDrawOrder(int drawOrder, DrawLayerIds layer = DrawLayerIds.DEFAULT){
    this.drawOrder = drawOrder;
    this.drawOrderLayer = layer;
    return this;
  }

  public SingleButton SetAnchor(AnchorIds anchorIds){
    this.anchorIds = anchorIds;
    return this;
  }

  public SingleButton SetBold(bool isBold){
    this.isBold = isBold;
    return this;
  }

  /// <summary>
  /// Must follow the Set calls, since they change nothing on screen by themselves; calling it again
  /// reapplies every stored value.
  /// </summary>
  public void Commit(){
    this.buttonSprite.color = colorSet.mainColorNormal;
    this.buttonShadowSprite.color = colorSet.shadowColorNormal;

    this.shadowSprite.GetComponent<Renderer>().enabled = this.hasShadow;
    if(hasShadow){
      // The outer shadow extends 100 beyond the button in each dimension and is resized only when
      // enabled.
      this.shadowSprite.dimensions = new Vector2(width+100f, height+100f);
    }
    this.buttonSprite.dimensions = new Vector2(width, height);
		// The strip is 5 tall and sits at -height, just under the bottom edge of the face, which
		// grows downward from the container origin.
		this.buttonShadowSprite.dimensions = new Vector2(width, 5f);
    this.buttonShadowSprite.transform.localPosition = new Vector3(0f, -height, 0f);

    this.titleLabel
      .SetText(this.title)
      .SetDrawOrder(drawOrder+3, drawOrderLayer)
      .SetColor(colorSet.textColor)
      .SetBold(this.isBold)
      .SetSize(this.titleSize)
      .Commit();
    this.titleLabel.transform.localPosition = new Vector3(width/2, -height/2, 0f);

    this.boxCollider.size = new Vector3(width, height, 0f);
    // Within the layer, the draw order runs outer shadow, face, strip, then the label at
    // drawOrder+3, so each draws over the one before.
    this.shadowSprite.GetComponent<Renderer>().sortingLayerID = (int)drawOrderLayer;
    this.buttonSprite.GetComponent<Renderer>().sortingLayerID = (int)drawOrderLayer;
    this.buttonShadowSprite.GetComponent<Renderer>().sortingLayerID = (int)drawOrderLayer;
    this.shadowSprite.SortingOrder = this.drawOrder;
    this.buttonSprite.SortingOrder = this.drawOrder+1;
    this.buttonShadowSprite.SortingOrder = this.drawOrder+2;

    // Moves the container so the chosen anchor point of the button sits at this transform's
    // origin, and centers the collider on the button from there. For MIDDLE_CENTER with width 200
    // and height 60, the container moves to (-100, 30) and the collider center is (0, 0).
    switch(this.anchorIds){
    case AnchorIds.TOP_LEFT:
      mainContainer.localPosition = new Vector3(0f, 0f, 0f);
      boxCollider.center = new Vector3(width/2, -height/2, 0);
      break;
    case AnchorIds.TOP_CENTER:
      mainContainer.localPosition = new Vector3(-width/2, 0f, 0f);
      boxCollider.center = new Vector3(0, -height/2, 0);
      break;
    case AnchorIds.TOP_RIGHT:
      mainContainer.localPosition = new Vector3(-width, 0f, 0f);
      boxCollider.center = new Vector3(-width/2, -height/2, 0);
      break;

    case AnchorIds.MIDDLE_LEFT:
      mainContainer.localPosition = new Vector3(0f, height/2, 0f);
      boxCollider.center = new Vector3(width/2, 0, 0);
      break;
    case AnchorIds.MIDDLE_CENTER:
      mainContainer.localPosition = new Vector3(-width/2, height/2, 0f);
      boxCollider.center = new Vector3(0, 0, 0);
      break;
    case AnchorIds.MIDDLE_RIGHT:
      mainContainer.localPosition = new Vector3(-width, height/2, 0f);
      boxCollider.center = new Vector3(-width/2, 0, 0);
      break;

    case AnchorIds.BOTTOM_LEFT:
      mainContainer.localPosition = new Vector3(0f, height, 0f);
      boxCollider.center = new Vector3(width/2, height/2, 0);
      break;
    case AnchorIds.BOTTOM_CENTER:
      mainContainer.localPosition = new Vector3(-width/2, height, 0f);
      boxCollider.center = new Vector3(0, height/2, 0);
      break;
    case AnchorIds.BOTTOM_RIGHT:
      mainContainer.localPosition = new Vector3(-width, height, 0f);
      boxCollider.center = new Vector3(-width/2, height/2, 0);
      break;
    }
  }

  private void OnButtonHover(){
    // Passes 0.05 and 0.1 as SpriteColorChange's last argument, against 0.2 for both sprites on
    // leave.
    Common.SpriteColorChange(this.buttonSprite, GetCurrentColorSet().mainColorHover, 0.05f);
    Common.SpriteColorChange(this.buttonShadowSprite, GetCurrentColorSet().shadowColorHover, 0.1f);
  }

  private void OnButtonLeave(){
    Common.SpriteColorChange(this.buttonSprite, GetCurrentColorSet().mainColorNormal, 0.2f);
    Common.SpriteColorChange(this.buttonShadowSprite, GetCurrentColorSet().shadowColorNormal, 0.2f);
  }

  private ColorSet GetCurrentColorSet(){
    return this.colorSet;
  }
}
