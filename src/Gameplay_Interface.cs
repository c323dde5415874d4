/*
 * In-match HUD root. Create loads the prefab and calls Setup, which sizes a full-canvas fade mask,
 * builds the five panels and places the jump button. Each FixedUpdate refreshes the position,
 * item/skill and minimap panels while a main player control exists. Button presses and panel
 * callbacks go on to PlaygroundControl actions. ForceUnloadUI destroys the panels and sets isBusy;
 * from then on every input, refresh and event method returns early.
 */
using System;
using UnityEngine;

public class Gameplay_Interface : UIComponent
{
  public Transform mainJoint_T;
  public Button jumpButton;
  [HideInInspector]
  public Gameplay_Interface_ItemSkillPanel itemSkillPanel;
  [HideInInspector]
  public Gameplay_Interface_PositionPanel positionPanel;
  [HideInInspector]
  public Gameplay_Interface_EmotionPanel emotionPanel;
  [HideInInspector]
  public Gameplay_Interface_AnnouncerPanel announcerPanel;
  [HideInInspector]
  public Gameplay_Interface_MiniMapPanel miniMapPanel;
  public GameObject[] counterPrefab;
  public tk2dSlicedSprite maskSprite;

  public static Gameplay_Interface Create(Transform parent) {
    var ui = PrefabLoader.Load<Gameplay_Interface>(PrefabID.Gameplay_Interface_Prefab, parent);
    ui.Setup ();
    return ui;
  }

  public PlaygroundControl playgroundControl {
    get {
      return Game.GetActivity ().playgroundControl;
    }
  }

  public Data.Match match {
    get {
      return Data.Match.GetCurrentMatch ();
    }
  }

  public PlayerControl myPlayerControl {
    get {
      return playgroundControl.mainPlayerControl;
    }
  }

  public Data.Player me {
    get {
      return match.me;
    }
  }

  /// <summary>
  /// Set only by ForceUnloadUI and never cleared here. Each entry point checks it first because the
  /// panels it touches are destroyed by then.
  /// </summary>
  bool isBusy;

  public void ShowCounter(int index) {
    // index selects the prefab from counterPrefab. The counter is centered on the canvas, walks in
    // over 0.3 s, waits 0.6 s, then walks out over 0.2 s and is destroyed.
    var po = InstantiateAt<Gameplay_Interface_PositionObject> (counterPrefab [index], mainJoint_T);
    po.Setup ();
    po.localX = canvasWidth / 2f;
    po.localY = canvasHeight / -2f;
    po.WalkIn (() => {
      Common.RunDelayAction (() => {
        po.WalkOut (() => GameObject.DestroyObject (po.gameObject), 0.2f);
      }, 0.6f);
    }, 0.3f);
  }

  void Setup() {
    // Two extra units cover the canvas edges. The mask starts fully transparent and is centered,
    // with y negative because canvas y runs downward.
    maskSprite.dimensions = new Vector2 (canvasWidth+2, canvasHeight+2);
    maskSprite.color = new Color (0, 0, 0, 0);
    maskSprite.transform.localPosition = new Vector3 (canvasWidth / 2, canvasHeight / -2, 0);

    positionPanel = Gameplay_Interface_PositionPanel.Create (this);
    itemSkillPanel = Gameplay_Interface_ItemSkillPanel.Create (this, itemButtonClicked, SkillButtonClicked);
    emotionPanel = Gameplay_Interface_EmotionPanel.Create (transform, emotionClicked);
    announcerPanel = Gameplay_Interface_AnnouncerPanel.Create (this);
    miniMapPanel = Gameplay_Interface_MiniMapPanel.Create (this);
    
    // 120 units in from the right and bottom edges; on a 1280x720 canvas the button sits at (1160,
    // -600).
    jumpButton.localX = canvasWidth - 120f;
    jumpButton.localY = -canvasHeight + 120f;
    jumpButton.isPenetrable = false;
    jumpButton.order = 50;
  }

  public void SetMaskAlpha(float toAlpha, Action onComplete) {
    // Stops any running fade so a new one starts from the current alpha. It then runs a linear
    // 1-second tween.
    iTween.Stop (maskSprite.gameObject);
    float fromAlpha = maskSprite.color.a;
    Common.iTweenChange (maskSprite.gameObject, 1, (offset) => {
      maskSprite.color = new Color (0, 0, 0, Easing.Linear (fromAlpha, toAlpha, offset));
    }, onComplete);
  }

  public void ForceUnloadUI()
  {
    isBusy = true;
    GameObject.DestroyObject (positionPanel.gameObject);
    GameObject.DestroyObject (itemSkillPanel.gameObject);
    GameObject.DestroyObject (emotionPanel.gameObject);
    GameObject.DestroyObject (announcerPanel.gameObject);
    GameObject.DestroyObject (miniMapPanel.gameObject);
    jumpButton.gameObject.SetActive (false);
  }

  void FixedUpdate()
  {
    if (isBusy)
      return;

    // Skips refreshes until the playground has a main player control.
    if (myPlayerControl == null)
      return;
    positionPanel.Refresh ();
    itemSkillPanel.Refresh ();
    miniMapPanel.Refresh ();
  }

  void jumpButtonClicked()
  {
    if (isBusy)
      return;
    playgroundControl.PlayerActionFire ();
  }

  void itemButtonClicked()
  {
    if (isBusy)
      return;
    playgroundControl.PlayerItemFire ();
  }

  void SkillButtonClicked()
  {
    if (isBusy)
      return;
    playgroundControl.PlayerUseSkill ();
  }

  void emotionClicked(int emotionId)
  {
    if (isBusy)
      return;
    playgroundControl.PlayerEmotionSend (emotionId);
  }

  public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
  {
    if (isBusy)
      return;
    if (myPlayerControl == null)
      return;
    // Only DOWN events trigger actions, so the jump fires on press. Every DOWN button also goes to
    // itemSkillPanel, and base handling runs for all events.
    if (buttonEventId == ButtonEventId.DOWN) {
      if (button == jumpButton) {
        jumpButtonClicked ();
      }

      itemSkillPanel.OnTouchDown (button);
    }

    base.OnButtonEvent (button, buttonEventId, touchEvent);
  }

  public void AddAnnouncerEvent(Data.PlayerItemData itemData, Data.Player defenser) {
    if (isBusy)
      return;

    if (announcerPanel != null) {
      announcerPanel.AddEvent (itemData, defenser);
    }
  }

  public void AddMiniMapEvent(Data.Player player, MiniMapEvent miniMapEvent) {
    if (isBusy)
      return;

    if (miniMapPanel != null) {
      miniMapPanel.AddEvent (player, miniMapEvent);
    }
  }
}
