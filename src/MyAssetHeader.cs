/*
 * Shows the user's coin, diamond, egg and quality egg counts from Game.runtimeData, with buttons
 * to buy coins and diamonds. Setup builds four labels, hides the header through walkInOut 0, and
 * then fills the text with Refresh. When the user info update hook fires, it refreshes again.
 * OnWalkInOut slides and fades the header in together with its sprites.
 */
using UnityEngine;

public class MyAssetHeader : UIComponent {
  public Transform mainJoint_T;

  public Transform coin_LabelJoint_T;
  Label coin_Label;

  public Transform diamond_LabelJoint_T;
  Label diamond_Label;

  public Transform egg_LabelJoint_T;
  Label egg_Label;

  public Transform qualityEgg_LabelJoint_T;
  Label qualityEgg_Label;

  public Button buyCoinButton;
  public Button buyDiamondButton;

  public BoxCollider boxCollider;

  Color textColor = Common.HexToColor("#f4ede4");

  public static MyAssetHeader Create(Transform parent) {
    var instance = UIComponentPool.Load<MyAssetHeader>(PrefabID.MyAssetHeader_Prefab, parent);
    instance.Setup();
    return instance;
  }

  public float width {
    get {
      return boxCollider.size.x;
    }
  }

  void Setup() {
    coin_Label = AddLabel(coin_LabelJoint_T).SetColor(textColor).SetSize(6.5f).SetDrawOrder(20).SetTextAnchor(TextAnchor.MiddleRight).SetBorder(true, new Color(0, 0, 0));
    diamond_Label = AddLabel(diamond_LabelJoint_T).SetColor(textColor).SetSize(6.5f).SetDrawOrder(20).SetTextAnchor(TextAnchor.MiddleRight).SetBorder(true, new Color(0, 0, 0));
    egg_Label = AddLabel(egg_LabelJoint_T).SetColor(textColor).SetSize(7).SetDrawOrder(20).SetTextAnchor(TextAnchor.MiddleRight).SetBorder(true, new Color(0, 0, 0));
    qualityEgg_Label = AddLabel(qualityEgg_LabelJoint_T).SetColor(textColor).SetSize(7).SetDrawOrder(20).SetTextAnchor(TextAnchor.MiddleRight).SetBorder(true, new Color(0, 0, 0));

    walkInOut = 0;
    Refresh();
  }

  public void Refresh() {
    coin_Label.SetText(Game.runtimeData.user.gameCoin.coinString).Commit();
    diamond_Label.SetText(Game.runtimeData.user.gameDiamond.diamondString).Commit();
    // The egg counts go through Common.NumberText, while coins and diamonds use their own
    // preformatted strings.
    egg_Label.SetText(Common.NumberText(Game.runtimeData.user.fairyEggs)).Commit();
    qualityEgg_Label.SetText(Common.NumberText(Game.runtimeData.user.qualityEggs)).Commit();
  }

  public override void OnWalkInOut(float offset) {
    base.OnWalkInOut(offset);
    walkInOut = offset;
  }

  public float walkInOut {
    set {
      // Slides from the collider height at 0 down to y 0 at 1. For example, a height of 40 at 0.25
      // gives y 30. The label alpha and sprite alpha follow the same value.
      mainJoint_T.localPosition = new Vector3(0, Mathf.Lerp(boxCollider.size.y, 0, value), 0);
      coin_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, value)).Commit();
      diamond_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, value)).Commit();
      egg_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, value)).Commit();
      qualityEgg_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, value)).Commit();
      spritesAlpha = value;
    }
  }

  /// <summary>
  /// Both purchases are given an empty completion callback.
  /// </summary>
  public override void OnButtonTap(Button button) {
    if (button == buyCoinButton) {
      BuyAssetController.BuyCoin(() => {});
    }
    if (button == buyDiamondButton) {
      BuyAssetController.BuyDiamond(() => {});
    }
  }

  void OnUserInfoUpdateBC() {
    Refresh();
  }
}
