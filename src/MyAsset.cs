/*
 * Shows the user's coin and diamond amounts from Game.runtimeData, with buttons that start a
 * purchase. Setup builds the labels and hides the panel through walkInOut 0. Setup doesn't fill
 * the text, so Refresh must be called for the amounts to show.
 */
using UnityEngine;

public class MyAsset : UIComponent {
  public Transform mainJoint_T;

  public Transform coin_LabelJoint_T;
  Label coin_Label;

  public Transform diamond_LabelJoint_T;
  Label diamond_Label;

  public BoxCollider boxCollider;

  public Button buyCoinButton;
  public Button buyDiamondButton;

  Color textColor = Common.HexToColor("#f4ede4");

  public static MyAsset Create(Transform parent) {
    var instance = UIComponentPool.Load<MyAsset>(PrefabID.MyAsset_Prefab, parent);
    instance.Setup();
    return instance;
  }

  public float width {
    get {
      return boxCollider.size.x;
    }
  }

  void Setup() {
    coin_Label = AddLabel(coin_LabelJoint_T).SetColor(textColor).SetSize(7).SetDrawOrder(20).SetTextAnchor(TextAnchor.MiddleRight).SetBorder(true, new Color(0, 0, 0));
    diamond_Label = AddLabel(diamond_LabelJoint_T).SetColor(textColor).SetSize(7).SetDrawOrder(20).SetTextAnchor(TextAnchor.MiddleRight).SetBorder(true, new Color(0, 0, 0));

    walkInOut = 0;
  }

  public void Refresh() {
    coin_Label.SetText(Game.runtimeData.user.gameCoin.coinString).Commit();
    diamond_Label.SetText(Game.runtimeData.user.gameDiamond.diamondString).Commit();
  }

  /// <summary>
  /// The walk offset drives both the slide and the fade below.
  /// </summary>
  public override void OnWalkInOut(float offset) {
    base.OnWalkInOut(offset);
    walkInOut = offset;
  }

  /// <summary>
  /// 0 puts the joint at y -140 and fully transparent, and 1 puts it at y 0 and opaque. For
  /// example, 0.5 gives y -70 and alpha 0.5.
  /// </summary>
  public float walkInOut {
    set {
      mainJoint_T.localPosition = new Vector3(0, Mathf.Lerp(-140, 0, value), 0);
      coin_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, value)).Commit();
      diamond_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, value)).Commit();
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

  /// <summary>
  /// Re-reads both amounts from the runtime user data.
  /// </summary>
  void OnUserInfoUpdateBC() {
    Refresh();
  }
}
