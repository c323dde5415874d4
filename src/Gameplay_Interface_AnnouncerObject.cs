/*
 * One row in the announcer list. It shows an item's announcer sprite, the item owner's avatar and
 * a stack of avatars for each target. Setup binds the guid, sprite and main avatar. AddTarget adds
 * a target avatar and updates eventCounter and lastUpdateTime, which the panel uses for ordering
 * and expiry. SetToPosition tweens the row into slot 0 to 3, shrinking and fading it per slot. The
 * alpha setter pushes one value to both sprites and every avatar.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gameplay_Interface_AnnouncerObject : UIComponent
{
  private float _alpha;
  public float alpha {
    get {
      return _alpha;
    }
    set {
      _alpha = value;
      panelSprite.color = new Color (1, 1, 1, value);
      // The event sprite keeps a half-grey tint and only its alpha follows the row.
      eventSprite.color = new Color (0.5f, 0.5f, 0.5f, value);
      if (mainAvatar != null) {
        mainAvatar.alpha = value;
      }
      if (subAvatars != null) {
        foreach (var sa in subAvatars) {
          sa.alpha = value;
        }
      }

    }
  }
  private float _drawOrder;
  public int drawOrder {
    set {
      panelSprite.SortingOrder = value;
      eventSprite.SortingOrder = value + 1;
      // mainAvatar has no null check, so Setup must run before drawOrder is set.
      mainAvatar.drawOrder = value + 1;
      if (subAvatars != null) {
        int counter = 0;
        foreach (var sa in subAvatars) {
          // Each later target avatar draws 5 orders higher. At a value of 10 the avatars get 11,
          // 16 and 21.
          sa.drawOrder = value + 1 + counter*5;
          counter++;
        }
      }
    }
  }

  public int eventCounter;
  public tk2dSprite panelSprite;
  public tk2dSprite eventSprite;
  UserAvatar mainAvatar;
  List<UserAvatar> subAvatars = new List<UserAvatar>();
  public Transform mainAvatarContainer_T;
  public Transform subAvatarContainer_T;
  public Transform mainJoint_T;
  public Transform subJoint_T;
  [HideInInspector]
  public string guid = string.Empty;

  public void Setup(Data.PlayerItemData playerItemData, int eventCounter) {
    this.guid = playerItemData.guid;
    eventSprite.SetSprite (playerItemData.announcerSpriteName);
    mainAvatar = UserAvatar.Create (mainAvatarContainer_T, 0.75f);
    mainAvatar.SetAvatar (playerItemData.owner);
    this.eventCounter = eventCounter;
  }

  public void AddTarget(Data.Player player, int eventCounter) {
    var userAvatar = UserAvatar.Create (subAvatarContainer_T, 0.75f);
    userAvatar.SetAvatar (player);
    subAvatars.Add (userAvatar);
    this.eventCounter = eventCounter;
    // Resets the idle timer that the panel uses to drop rows after 5 seconds.
    lastUpdateTime = new ITime ();

    SortingSubAvater ();
  }

  public void SortingSubAvater() {
    var count = subAvatars.Count;
    var counter = 0;
    foreach (var sa in subAvatars) {
      counter++;
      // Earlier avatars are offset further. With three avatars the offsets are (20,-5*2), (10,-5)
      // and (0,0), so the newest target sits at the origin.
      sa.localX = (count-counter) * 10;
      sa.localY = (count-counter) * -5;
    }

    ResetDrawOrder ();
  }

  /// <summary>
  /// Starts at -1 so the first SetToPosition call always runs.
  /// </summary>
  int currentPosition = -1;

  public ITime lastUpdateTime = new ITime();

  public void SetToPosition(int position) {
    if (currentPosition == position)
      return;
    position = Mathf.Clamp (position, 0, 3);
    currentPosition = position;
    ResetDrawOrder ();
    iTween.Stop (mainJoint_T.gameObject);
    float fromPosition = localY;
    // Slots are 100 units apart, going downward.
    float toPosition = currentPosition * -100;
    float fromScale = subJoint_T.localScale.x;
    // Scale and alpha shrink by 0.9 per slot, so slot 2 gives 0.81. Slot 3 then has its alpha
    // forced to 0, which hides it.
    float toScale = Mathf.Pow (0.9f, currentPosition);
    float fromAlpha = alpha;
    float toAlpha = Mathf.Pow (0.9f, currentPosition);
    if (position == 3) {
      toAlpha = 0;
    }

    Common.iTweenChange (mainJoint_T.gameObject, 0.3f, (offset) => {
      localY = Easing.EaseOutCubic(fromPosition, toPosition, offset);
      var scale = Easing.EaseOutCubic(fromScale, toScale, offset);
      subJoint_T.localScale = new Vector3(scale, scale, scale);
      alpha = Easing.EaseOutCubic(fromAlpha, toAlpha, offset);
    }, null);

  }

  void ResetDrawOrder() {
    // Slot n draws from order n*10.
    drawOrder = currentPosition * 10;
  }

  public override void OnWalkIn(float offset)
  {
    alpha = offset;
    base.OnWalkIn (offset);
  }

  public override void OnWalkOut(float offset)
  {
    // Scales the current alpha rather than a stored start, so the fade compounds across frames.
    alpha = alpha * (1-offset);
    base.OnWalkOut (offset);
  }
}
