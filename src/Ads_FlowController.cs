/*
 * Static dialog flow for a reward. AskWatchVideoDialog shows the reward object and an OK button
 * whose action calls WatchVideo, with RewardSuccess for that reward as the completion action.
 * RewardSuccess plays the unbox sound and shows a dialog with the reward's title, description and
 * object.
 */
using UnityEngine;
using System;
using Data;

public class Ads_FlowController
{
  public static void DoubleLoginDialog()
  {
  }

  public static void AskWatchVideoDialog(Reward reward)
  {
    var ds = new DialogSetting ();
    ds.SetObject (reward.GetDialogObject (), 1);
    ds.SetDialogIcon ("UI_Icon_GiftUnbox", 1);
    ds.SetCancelButton (null);
    ds.AddButton ("@button.ok", () => WatchVideo (() => RewardSuccess (reward)), true);
    DialogController.Show (ds);
  }

  static void WatchVideo(Action onComplete = null)
  {
  }

  static void RewardSuccess(Reward reward, Action onComplete = null)
  {
    var ds = new DialogSetting ();
    ds.SetTitle (reward.dialogTitle);
    ds.SetSubTitle (reward.dialogDescription);
    ds.SetObject (reward.GetDialogObject (), 1);
    ds.SetDialogIcon ("UI_Icon_GiftUnbox", 1);
    // onComplete defaults to null, so the OK button may carry no action.
    ds.AddButton ("@button.ok", onComplete, true);
    AudioManager.sfx.Play (SfxIds.UI_UNBOX);
    DialogController.Show (ds);
  }
}
