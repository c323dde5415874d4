/*
 * Shows a profile dialog for one user over a dark mask. A header and a character panel stay for
 * the life of the dialog, while SwitchMode swaps the content area between HOME (user info, league
 * panel and navigation buttons) and ACHIEVEMENT (an achievement list whose back action returns to
 * HOME). Create loads the prefab and runs Setup, which builds the buttons and panels and leaves
 * everything hidden at walk offset 0. Show then walks the dialog in and selects the user's current
 * character. navButtonDict holds each navigation button together with the action it runs on tap,
 * and Dismiss walks the dialog out and destroys it.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class UserDetailDialog : UIComponent 
{
  /// <summary>
  /// NONE is the default value, so the first SwitchMode has nothing to tear down.
  /// </summary>
  public enum Mode
  {
    NONE, 
    HOME,
    TITLE,
    ACHIEVEMENT,
  }
  
  public Canvas canvas;
  public tk2dSlicedSprite mask_Sprite;
  public Button mask_Button;
  
  public Transform centerJoint_T;
  public Transform headerJoint_T;
  
  public Transform leftContentJoint_T;
  public Transform contentJoint_T;
  
  public GameObject headerPanel_Prefab;
  UserDetailDialog_Header headerPanel;
  
  public GameObject userInfoPanel_Prefab;
  UserDetailDialog_UserInfo userInfoPanel;
  
  public GameObject leaguePanel_Prefab;
  UserDetailDialog_League leaguePanel;
  
  public GameObject charactersPanel_Prefab;
  UserDetailDialog_Characters charactersPanel;
  
  public GameObject achievementPanel_Prefab;
  UserDetailDialog_ACHV achievementPanel;
  
  public Transform buttonLeftJoint_T;
  public Transform buttonRightJoint_T;
  
  private string roomId = string.Empty;
  private int _drawOrder;
  private Data.BaseUser baseUser;
  
  public Button backButton;
  
  private UserDetailDialog.Mode currentMode;
  
  /// <summary>
  /// Number of buttons already placed on each side, used to space the next one.
  /// </summary>
  private int leftCount;
  private int rightCount;
  
  /// <summary>
  /// Maps each navigation button to the action run when it is tapped. SetupButtons destroys and
  /// rebuilds it.
  /// </summary>
  public Dictionary<NavigationButton, Action> navButtonDict = new Dictionary<NavigationButton, Action> ();
  
  private bool isScrollCharacter;
  
  public static UserDetailDialog Create(Transform parent, Data.BaseUser baseUser, string roomId)
  {
    var o = PrefabLoader.Load<UserDetailDialog>(PrefabID.UserDetailDialog_Prefab, parent);
    o.Setup (baseUser, roomId);
    return o;
  }
  
  #region implemented abstract members of SceneView
  
  void Awake()
  {
    canvas.worldCamera = Game.GetDialogCamera ().GetComponent<Camera> ();
  }
  
  /// <summary>
  /// Setting it pushes the value to the sprites and value + 10 to the nav buttons and both
  /// persistent panels, so headerPanel and charactersPanel must exist before it is set.
  /// </summary>
  int drawOrder 
  { 
    get { return _drawOrder; }
    set { 
      _drawOrder = value; 
      spritesDrawOrder = value;
      foreach (var pair in navButtonDict) pair.Key.drawOrder = value + 10;
      headerPanel.drawOrder = value + 10;
      charactersPanel.drawOrder = value + 10;
    }
  }
  
  void Setup (Data.BaseUser baseUser, string roomId)
  {
    this.roomId = roomId;
    
    this.baseUser = baseUser;
    // The mask is 2 units larger than the canvas and its button collider matches it, so it covers
    // touches over the whole screen.
    mask_Sprite.dimensions = new Vector2 (canvasWidth + 2, canvasHeight + 2);
    mask_Button.boxCollider.size = new Vector3 (mask_Sprite.dimensions.x,
                                                mask_Sprite.dimensions.y,
                                                0);
    
    SetupButtons ();
    
    headerPanel = this.InstantiateAt<UserDetailDialog_Header> (headerPanel_Prefab, headerJoint_T);
    headerPanel.Setup (baseUser);
    
    charactersPanel = this.InstantiateAt<UserDetailDialog_Characters> (charactersPanel_Prefab, transform);
    charactersPanel.Setup (baseUser);
    
    // Set before SwitchMode because the HOME panels are created with drawOrder + 10. It is set
    // again afterwards.
    drawOrder = -100;
    
    SwitchMode (Mode.HOME);
    
    drawOrder = -100;
    // Starts hidden, with zero scale and a transparent mask, until Show.
    OnWalkInOut (0);
  }
  
  /// <summary>
  /// Tears down what the old mode built, then builds the new mode; TITLE and NONE build nothing.
  /// Calling it with the current mode does nothing.
  /// </summary>
  public void SwitchMode (Mode mode)
  {
    if (currentMode == mode)
      return;
    
    switch (currentMode) 
    {
      case Mode.HOME:
        userInfoPanel.Destroy();
        leaguePanel.Destroy();
        buttonLeftJoint_T.gameObject.SetActive(false);
        buttonRightJoint_T.gameObject.SetActive(false);
        charactersPanel.SetActive(false);
        break;
      case Mode.ACHIEVEMENT:
        achievementPanel.Destroy();
        break;
    }
    
    currentMode = mode;
    
    switch (currentMode) 
    {
      case Mode.HOME:
        userInfoPanel = this.InstantiateAt<UserDetailDialog_UserInfo> (userInfoPanel_Prefab, contentJoint_T);
        userInfoPanel.Setup (baseUser);
        userInfoPanel.drawOrder = drawOrder + 10;
        
        leaguePanel = this.InstantiateAt<UserDetailDialog_League> (leaguePanel_Prefab, contentJoint_T);
        leaguePanel.Setup (baseUser);
        // Stacked 240 below the user info panel in the same joint.
        leaguePanel.localY = -240;
        leaguePanel.drawOrder = drawOrder + 10;
        
        buttonLeftJoint_T.gameObject.SetActive(true);
        buttonRightJoint_T.gameObject.SetActive(true);
        
        charactersPanel.SetActive(true);
        break;
      case Mode.ACHIEVEMENT:
        achievementPanel = this.InstantiateAt<UserDetailDialog_ACHV> (achievementPanel_Prefab, leftContentJoint_T);
        achievementPanel.Setup(() => 
        { 
          SwitchMode(Mode.HOME);
        }, baseUser);
        achievementPanel.drawOrder = drawOrder + 10;
        break;
    }
  }
  
  /// <summary>
  /// Rebuilds the buttons, then reapplies drawOrder so the new buttons get value + 10.
  /// </summary>
  void OnUserInfoUpdateBC()
  {
    SetupButtons();
    drawOrder = -100;
  }
  
  /// <summary>
  /// Resets both side counters and replaces every existing nav button, so it can run again after a
  /// friend or report change. The achievement button always goes on the left. The right-side
  /// buttons depend on the friend state, and none are added on the player's own profile.
  /// </summary>
  void SetupButtons()
  {
    leftCount = 0;
    rightCount = 0;
    
    if (navButtonDict != null) foreach (var pair in navButtonDict) DestroyObject(pair.Key.gameObject);
    navButtonDict = new Dictionary<NavigationButton, Action>();
    
    AddNavgationButton ("@feature.achievement", "UI_Icon_Achievement", true, () => 
    {
      SwitchMode(Mode.ACHIEVEMENT);
    });
    
    if (!baseUser.isMe) 
    {
      if (baseUser.isFriend)
      {
        // Unfriend is offered only from the social view. On success the dialog closes.
        if (ViewController.currentViewIndex == ViewIndex.SOCIAL)
        {
          AddNavgationButton ("Unfriend", "UI_Icon_Unfriend", false, () => 
          {
            baseUser.Unfriend (() => 
            {
              Dismiss();  
            });
          });
        }
      } 
      else if (baseUser.isFriendInvitingYou)
      {
        AddNavgationButton ("@ui.social.friendrequest.reject", "UI_Icon_FriendRequest_Reject", false, () =>
        {
          baseUser.RejectFriendRequest(null);
        });
        
        AddNavgationButton ("@ui.social.friendrequest.accept", "UI_Icon_FriendRequest_Accept", false, () => 
        {
          baseUser.AcceptFriendRequest(null);
        });
      }
      else if (!baseUser.isFriend)
      {
        // If an invitation was already sent, the button shows the sent text and is disabled.
        var mode = !baseUser.isFriendInvitationSent;
        var o = AddNavgationButton (mode ? "@ui.social.friendrequest.add" : "@ui.social.friendrequest.sent", "UI_Icon_FriendRequest_Send", false, () => 
        {
          baseUser.SendFriendRequest(null);
        });
        o.isEnable = mode;
        o.walkInOut = 1;
      }
      
      if (!string.IsNullOrEmpty(roomId))
      {
				// The report key joins roomId and searchKey and is checked against reportRecords.
				// After a report, the buttons are rebuilt so the check runs again.
				var hash = roomId + baseUser.searchKey;
				if (!Game.runtimeData.reportRecords.Contains (hash))
				{
					AddNavgationButton ("@dialog.report.title", "UI_Icon_Report", false, () =>
					{
						baseUser.ReportUser (roomId, () =>
						{
						  SetupButtons();
						});
					});
				}
      }
    }
  }
  
  /// <summary>
  /// Left buttons spread rightward from their joint at 0, 150 and 300. Right buttons spread
  /// leftward at -150 and -300, so the first one added (e.g. reject) sits nearest the joint.
  /// </summary>
  NavigationButton AddNavgationButton (string name, string spriteName, bool isLeft, Action action)
  {
    var parent = isLeft ? buttonLeftJoint_T : buttonRightJoint_T;
    var n = isLeft ? leftCount ++ : rightCount ++;
    var localX = 0f;
    if (isLeft) localX = n * 150;
    else localX = (n + 1) * -150;
    
    var o = NavigationButton.Create(parent);
    o.Setup(name, spriteName, 0);
    o.localX = localX;
    
    navButtonDict.Add(o, action);
    
    return o;
  }
  
  /// <summary>
  /// Only taps are handled here, but every event is also passed to the characters and achievement
  /// panels while they exist.
  /// </summary>
  public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) 
  {
    switch (buttonEventId) 
    {
      case ButtonEventId.TAP:
        OnButtonTap(button);
        break;
    }
    
    if (charactersPanel != null) 
    {
      charactersPanel.OnButtonEvent (button, buttonEventId, touchEvent);
    }
    
    if (achievementPanel != null) 
    {
      achievementPanel.OnButtonEvent (button, buttonEventId, touchEvent);
    }
  }
  
  public override void OnButtonTap(Button button)
  {
    if (button == backButton) Dismiss ();
    
    // Looks up the tapped button by guid among the nav buttons and runs its action. The back
    // button is checked above and still goes through this lookup.
    var btn = navButtonDict.Keys.ToList().Find(x=>x.guid == button.guid);
    if (btn != null && navButtonDict.ContainsKey(btn))
    {
      navButtonDict[btn]();
    }
  }
  #endregion
  
  /// <summary>
  /// EaseOutBack makes the content scale overshoot 1 before settling. The mask darkens to 70%
  /// opacity at offset 1.
  /// </summary>
  public override void OnWalkInOut (float offset)
  {
    base.OnWalkInOut (offset);
    charactersPanel.OnWalkInOut (offset);
    var val = Easing.EaseOutBack (0, 1, offset);
    centerJoint_T.localScale = new Vector3 (val, val, val);
    mask_Sprite.color = new Color (0, 0, 0, offset * 0.7f);
  }
  
  #region Animation
  
  public void Show ()
  {
    StartCoroutine (_Show ());
  }
  
  /// <summary>
  /// Waits one frame, then plays the sound and walks in over 0.35 s. The character is selected once
  /// the walk-in completes.
  /// </summary>
  IEnumerator _Show ()
  {
    yield return null;
    
    AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);
    
    WalkIn (() => 
    {
      charactersPanel.SwitchCharacter(baseUser.currentCharacter.characterId);
    }, 0.35f);
  }
  
  /// <summary>
  /// onComplete runs after the 0.2 s walk-out and before the object is destroyed.
  /// </summary>
  public void Dismiss (Action onComplete = null)
  {
    WalkOut (() => 
    {
      if (onComplete != null) onComplete ();
      DestroyObject (gameObject);
    }, 0.2f);
  }
  
  #endregion
}
