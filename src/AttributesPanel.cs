/*
 * Shows a character's stats in a sliding panel: four AttributeSinglePanel rows plus skill and item
 * labels, each with a button that highlights on hover. Awake parks the container 500 units to the
 * left. Create then runs Init, which builds the rows and wires the hover handlers. Setup fills the
 * rows and turns each stat into a bar ratio out of 100. WalkIn and WalkOut tween the container's x
 * between -500 and 0.
 */
using UnityEngine;

public class AttributesPanel : UIComponent {

  public Transform mainContainer;

  public Transform titleContainer;
  public Transform attributeContainer;

  Label titleLabel;
  AttributeSinglePanel attributeSpeed; 
  AttributeSinglePanel attributeAccelerate; 
  AttributeSinglePanel attributePower;
  AttributeSinglePanel attributeEndurance;

  public Transform skillLabelContainer_T;
  public Transform itemLabelContainer_T;

  Label skillLabel;
  Label itemLabel;

  public Button skill_Button;
  public Button item_Button;

  public tk2dSlicedSprite skill_Sprite;
  public tk2dSlicedSprite item_Sprite;

  public static AttributesPanel Create(Transform parent) {
    AttributesPanel attributesPanel = PrefabLoader.Load<AttributesPanel>(PrefabID.AttributesPanel_Prefab, parent);
    attributesPanel.Init();
    return attributesPanel;
  }

  void Awake() {
    // Starting offscreen at -500 is what lets WalkIn's tween to 0 slide the panel into view;
    // WalkOut tweens it back to this same value.
    mainContainer.localPosition = new Vector3(-500f, 0f, 0f);
  }

  void Init() {
    skillLabel = Label.Create(skillLabelContainer_T).SetColor(new Color(0.3f, 0.3f, 0.3f)).SetSize(7.5f).SetTextAnchor(TextAnchor.MiddleLeft);
    itemLabel = Label.Create(itemLabelContainer_T).SetColor(new Color(0.3f, 0.3f, 0.3f)).SetSize(7.5f).SetTextAnchor(TextAnchor.MiddleLeft);
    skillLabel.drawOrder = 5;
    itemLabel.drawOrder = 5;

    // All four rows share one parent and are stacked by the localY values below, 70 units apart.
    attributeSpeed = AttributeSinglePanel.Create(this.attributeContainer);
    attributeAccelerate = AttributeSinglePanel.Create(this.attributeContainer);
    attributePower = AttributeSinglePanel.Create(this.attributeContainer);
    attributeEndurance = AttributeSinglePanel.Create(this.attributeContainer);

    attributeSpeed.localY = 0f;
    attributeAccelerate.localY = -70f;
    attributePower.localY = -140f;
    attributeEndurance.localY = -210f;

    // Hovering darkens the button sprite to 0.85 grey and leaving restores 0.95, each over 0.15
    // seconds.
    skill_Button.onHover = delegate() {
      Common.SpriteColorChange(skill_Sprite, new Color(0.85f, 0.85f, 0.85f), 0.15f);
    };

    skill_Button.onLeave = delegate() {
      Common.SpriteColorChange(skill_Sprite, new Color(0.95f, 0.95f, 0.95f), 0.15f);
    };

    item_Button.onHover = delegate() {
      Common.SpriteColorChange(item_Sprite, new Color(0.85f, 0.85f, 0.85f), 0.15f);
    };

    item_Button.onLeave = delegate() {
      Common.SpriteColorChange(item_Sprite, new Color(0.95f, 0.95f, 0.95f), 0.15f);
    };
  }

  public void Setup(string characterName, int speed, int accelerate, int power, int endurance) {
    // Each stat is divided by 100 to get its bar ratio, so 80 fills 0.8 of the 140-unit bar. The
    // "@"-prefixed names are passed to the labels as they stand.
    this.attributeSpeed.Setup("@attributePanel.speed", speed, speed / 100f);
    this.attributeAccelerate.Setup("@attributePanel.acceleration", accelerate, accelerate / 100f);
    this.attributePower.Setup("@attributePanel.power", power, power / 100f);
    this.attributeEndurance.Setup("@attributePanel.endurance", endurance, endurance / 100f);

    // The skill and item labels always get the same fixed keys, whatever arguments are passed.
    skillLabel.SetText("@skill.01.name").Commit();
    itemLabel.SetText("@item.01.name").Commit();
  }

  public void WalkIn() { 
    // The tween starts from the current x rather than from -500, so calling WalkIn partway through
    // a WalkOut carries on from wherever the panel is.
    float startX = mainContainer.localPosition.x;
    Common.iTweenChange(gameObject, 0.4f, delegate(float offset) {
      mainContainer.transform.localPosition = new Vector3(Easing.EaseOutCubic(startX, 0f, offset), mainContainer.transform.localPosition.y, mainContainer.transform.localPosition.z);
    }, null);
  }

  public void WalkOut() { 
    float startX = mainContainer.localPosition.x;
    // The exit takes 0.5 seconds against 0.4 for the entry; both use the ease-out cubic curve.
    Common.iTweenChange(gameObject, 0.5f, delegate(float offset) {
      mainContainer.transform.localPosition = new Vector3(Easing.EaseOutCubic(startX, - 500, offset), mainContainer.transform.localPosition.y, mainContainer.transform.localPosition.z);
    }, null);
  }
}
