/*
 * A pooled button showing one talent, whose look comes from seven color slots. In order they are
 * background, type background, cannot-add border, non-added border, added border, icon, and the
 * alpha of the point counter. Setup with a Data.Talent shows a fixed demo look without the
 * counter. Setup with a manager resets the status and calls Refresh, which derives a Status and
 * picks a new target color array only when it differs from the last one. ColorTransition then
 * snapshots the live colors and moves them to that target, either at once or over a tween on
 * tweeningGO.
 */
using UnityEngine;

public class TalentIcon : Button {
  public enum Status{
    NONE,
    OUT_OF_POINT,
    NOT_FULFILL,
    CAN_ADD,
    ADDED
  }
  private Status lastStatus;
  private Status currentStatus;

  public Transform mainJoin_T;

  public tk2dSprite backgroundSprite;
  public tk2dSprite borderAddedSprite;
  public tk2dSprite borderCannotAddedSprite;
  public tk2dSprite borderNonAddedSprite;

  public tk2dSprite typeBackgroundSprite;
  public tk2dSprite iconSprite;

  public Transform talentPointContainer_T;
  private GrowButton _talentPointGrowButton;
  /// <summary>
  /// Created on first access, so even the demo setup, which reads and writes its alpha, builds the
  /// counter inside its hidden container.
  /// </summary>
  public GrowButton talentPointGrowButton{get{
      if(_talentPointGrowButton == null){
        _talentPointGrowButton = GrowButton.Create(talentPointContainer_T)
          .SetSize(50, 26)
          .SetBackgroundSprite("Grow_TalentPoint")
          .SetTextSize(6.5f)
          .SetTitleBold(false)
          .SetTextColor(new Color(1f, 1f, 1f))
          .SetDrawOrder(20, DrawLayerIds.DEFAULT)
          .SetAnchor(AnchorIds.MIDDLE_CENTER);
        _talentPointGrowButton.isPenetrable = true;
      }
      return _talentPointGrowButton;
    }}

  public Data.UserTalent talent;

  public GameObject tweeningGO;
  /// <summary>
  /// Starts at -1 so the first assignment always applies. Each alpha in currentColor is multiplied
  /// by value and applied at once, leaving currentColor itself unchanged.
  /// </summary>
  private float _alpha = -1f;
  public float alpha{set{
      if(_alpha != value){
        _alpha = value;
        ColorChange(currentColor, new Color[]{
          currentColor[0]*new Color(1f, 1f, 1f, value),
          currentColor[1]*new Color(1f, 1f, 1f, value),
          currentColor[2]*new Color(1f, 1f, 1f, value),
          currentColor[3]*new Color(1f, 1f, 1f, value),
          currentColor[4]*new Color(1f, 1f, 1f, value),
          currentColor[5]*new Color(1f, 1f, 1f, value),
          currentColor[6]*new Color(1f, 1f, 1f, value)}, 1f);
      }
    }
  }

  private Color[] currentColor = new Color[]{
    new Color(0f, 0f, 0f, 0f),
    new Color(0f, 0f, 0f, 0f),
    new Color(0f, 0f, 0f, 0f),
    new Color(0f, 0f, 0f, 0f),
    new Color(0f, 0f, 0f, 0f),
    new Color(0f, 0f, 0f, 0f),
    new Color(1f, 1f, 1f, 1f),
  };

  public static TalentIcon Create(Transform parent, float scale = 1f){
    TalentIcon ti = UIComponentPool.Load<TalentIcon>(PrefabID.TalentIcon_Prefab, parent);
    ti.mainJoin_T.localScale = new Vector3(scale, scale, scale);
    // The collider follows the scale, so at 0.5 it is 80 by 80.
    ti.boxCollider.size = new Vector3(160f*scale, 160f*scale, 0f);

    return ti;
  }

  public void Setup(Data.Talent talent){
    this.lastStatus = Status.NONE;
    this.currentStatus = Status.NONE;

    this.talentPointContainer_T.gameObject.SetActive(false);

    SetToDemo(talent);
  }

  public void Setup(UserTalentManager talentManager, int talentId){
    this.lastStatus = Status.NONE;
    // NONE is a value Refresh never computes, so resetting to it makes the next Refresh always
    // apply a look.
    this.currentStatus = Status.NONE;
    this.talent = talentManager.GetTalent(talentId);

    this.talentPointContainer_T.gameObject.SetActive(true);

    Refresh(talentManager, talentId, true);
  }

  /// <summary>
  /// All borders share one sorting order; which border shows depends only on its alpha in the color
  /// slots.
  /// </summary>
  public int drawOrder{set{
      backgroundSprite.SortingOrder = value+1;
      borderAddedSprite.SortingOrder= value+2;
      borderCannotAddedSprite.SortingOrder= value+2;
      borderNonAddedSprite.SortingOrder= value+2;
      typeBackgroundSprite.SortingOrder = value+3;
      iconSprite.SortingOrder = value+4;
      talentPointGrowButton
        .SetDrawOrder(value+5, DrawLayerIds.DEFAULT)
        .Commit();
    }
  }

  public void Refresh(UserTalentManager talentManager, int talentId, bool isInstant = false){
    Data.UserTalent talent = talentManager.GetTalent(talentId);

    // Takes currentColor[6] as it stands before the status is recomputed below.
    talentPointGrowButton
      .SetText(talent.currentLevel+"/"+ talent.maxLevel)
      .SetTextColor(currentColor[6])
      .Commit();

    // The checks run in order, so a learnt talent is ADDED whatever the points. OUT_OF_POINT needs
    // both an unmet requirement and no points left.
    if(talent.isLearnt){
      currentStatus = Status.ADDED;
    }
    else if(talentManager.isFulfillRequirement(talentId)){
      currentStatus = Status.CAN_ADD;
    }
    else if(talentManager.havePointLeft == true){
      currentStatus = Status.NOT_FULFILL;
    }
    else{
      currentStatus = Status.OUT_OF_POINT;
    }

    if(lastStatus != currentStatus){
      lastStatus = currentStatus;
      switch(lastStatus){
      case Status.ADDED:
        SetToAdded(talent, isInstant);
        break;

      case Status.CAN_ADD:
        SetToCanAdd(talent, isInstant);
        break;

      case Status.NOT_FULFILL:
        SetToNotFulfill(talent, isInstant);
        break;

      case Status.OUT_OF_POINT:
        SetToOutOfPoint(talent, isInstant);
        break;
      }
    }
  }

  private void SetToOutOfPoint(Data.Talent talent, bool isInstant = false){
    // Only the background and the icon, at 0.85 alpha, stay visible; every border, the type
    // background and the counter are hidden.
    currentColor = new Color[]{
      new Color(1,1,1, 1),
      new Color(0f, 0f, 0f, 0f),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 0.85f),
      new Color(1, 1, 1, 0),
    };

    ColorTransition(talent.noPointSpriteName, currentColor, isInstant);
  }

  private void SetToNotFulfill(Data.Talent talent, bool isInstant = false){
    // Shows the cannot-add border and the counter, while the type background stays hidden.
    currentColor = new Color[]{
      new Color(1,1,1, 1),
      new Color(0f, 0f, 0f, 0f),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 1),
    };

    ColorTransition(talent.noPointSpriteName, currentColor, isInstant);
  }

  private void SetToCanAdd(Data.Talent talent, bool isInstant = false){
    // The type color is darkened to 70% in red, green and blue, and the non-added border shows.
    currentColor = new Color[]{
      new Color(1, 1, 1, 1),
      talent.typeColor*new Color(0.7f, 0.7f, 0.7f, 1),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 1),
    };

    ColorTransition(talent.spriteName, currentColor, isInstant);
  }

  private void SetToAdded(Data.Talent talent, bool isInstant = false){
    // Full type color with the added border.
    currentColor = new Color[]{
      new Color(1, 1, 1, 1),
      talent.typeColor,
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 1),
    };

    ColorTransition(talent.spriteName, currentColor, isInstant);
  }

  private void SetToDemo(Data.Talent talent){
    // Demo look with full type color, the cannot-add border and the counter hidden, always applied
    // instantly.
    currentColor = new Color[]{
      new Color(1, 1, 1, 1),
      talent.typeColor*new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 0),
      new Color(1, 1, 1, 1),
      new Color(1, 1, 1, 0),
    };

    ColorTransition(talent.spriteName, currentColor, true);
  }

  private void ColorTransition(string spriteName, Color[] afterColors, bool isInstant = false){
    // Stopping the running tween first keeps an earlier transition from overwriting this one.
    iTween.Stop(tweeningGO);

    if(!string.IsNullOrEmpty(spriteName)){
      iconSprite.SetSprite(spriteName);
    }

    // An array of any other length changes only the icon sprite. The snapshot is taken once, so
    // each tween step interpolates from the same start colors, and slot 6 carries only the
    // counter's alpha.
    if(afterColors.Length == 7){
      Color[] currentColors = new Color[]{
        backgroundSprite.color,
        typeBackgroundSprite.color,
        borderCannotAddedSprite.color,
        borderNonAddedSprite.color,
        borderAddedSprite.color,
        iconSprite.color,
        new Color(1, 1, 1, talentPointGrowButton.alpha),
      };

      if(isInstant){
        ColorChange(currentColors, afterColors, 1f);
      }
      else{
        Common.iTweenChange(this.tweeningGO, 0.3f,
          (float offset)=>{
            ColorChange(currentColors, afterColors, offset);
          },
          null
        );
      }
    }
  }

  private void ColorChange(Color[] currentColors, Color[] afterColors, float offset){
    backgroundSprite.color          = GetCurrentColor(currentColors[0],  afterColors[0], offset);
    typeBackgroundSprite.color      = GetCurrentColor(currentColors[1],  afterColors[1], offset);
    borderCannotAddedSprite.color   = GetCurrentColor(currentColors[2],  afterColors[2], offset);
    borderNonAddedSprite.color      = GetCurrentColor(currentColors[3],  afterColors[3], offset);
    borderAddedSprite.color         = GetCurrentColor(currentColors[4],  afterColors[4], offset);
    iconSprite.color                = GetCurrentColor(currentColors[5],  afterColors[5], offset);
    // Only the alpha of slot 6 is used; its red, green and blue have no effect.
    talentPointGrowButton.alpha     = GetCurrentColor(currentColors[6],  afterColors[6], offset).a;    
  }

  private Color GetCurrentColor(Color before, Color after, float offset){
    // Interpolates each channel separately with Easing.Linear.
    return new Color(
      Easing.Linear(before.r, after.r, offset), Easing.Linear(before.g, after.g, offset), 
      Easing.Linear(before.b, after.b, offset), Easing.Linear(before.a, after.a, offset)
    );
  }
}
