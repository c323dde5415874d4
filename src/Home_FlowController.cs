/*
 * Runs the home screen's startup steps as a chain of callbacks, each step getting the next one as
 * its onComplete. The order is: a re-login refresh when a timer has expired, then the unread
 * announcements one by one, then every unclaimed reward, then the league season dialogs. A step
 * moves on only after its request succeeds or its dialog is closed, so the steps never overlap. A
 * failed login ends the chain on a restart dialog, and onFlowComplete is then never reached.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Data;
using API;
using API.User;

public class Home_FlowController {

	/// <summary>
	/// Building the controller starts the chain at once. onFlowComplete runs only after all four
	/// steps have called their continuations.
	/// </summary>
	public Home_FlowController (Action onFlowComplete) {
		DailyUpdateFlow (() => {
			AnnouncementFlow (() => {
				ClaimRewardFlow (() => {
					LeagueRelativeFlow (() => {
						onFlowComplete ();
					});
				});
			});
		});
	}

	public void DailyUpdateFlow(Action onComplete) {
		// The refresh runs only when either the daily timer or the league season end time has
		// expired. The login callback receives whether the account is set up, and false or any
		// error callback leads to the restart dialog.
		if (Game.runtimeData.dailyUpdateTimer.isExpired || Game.runtimeData.leagueData.seasonEndTime.isExpired) {
			AccountData accState = new AccountData ();
			Login login = new Login (accState.uid, accState.secret, accState.accName, accState.accPwd, isAccountSetup => {
				if (isAccountSetup) {
					onComplete ();
				} else {
					OnDailyUpdateFail();
				}
			}, OnDailyUpdateFail, e => OnDailyUpdateFail (), e => OnDailyUpdateFail (),e=> OnDailyUpdateFail(),e=>OnDailyUpdateFail());
			login.Request (true);

		} else {
			onComplete ();
		}
	}

	/// <summary>
	/// This is a dead end for the chain: the only button reloads scene index 1, and onComplete is
	/// never called from here.
	/// </summary>
	private void OnDailyUpdateFail() {
		DialogSetting setting = new DialogSetting ();
		setting.SetTitle ("@error.apireject.title");
		setting.SetSubTitle ("@error.system.message");
		setting.AddButton ("@button.restart", () => Application.LoadLevel(1),true);
		DialogController.Show (setting);
	}

	private void ClaimRewardFlow(Action onComplete) {
		// Claims the first key of the unclaimed map and re-enters itself from the claim callback.
		// Rewards are therefore claimed one request at a time until haveUnclaimedReward turns
		// false.
		if (Game.runtimeData.rewardController.haveUnclaimedReward) {
			Game.runtimeData.rewardController.ClaimReward (Game.runtimeData.rewardController.unclaimedRewards.Keys.First (),
				() => ClaimRewardFlow(onComplete));
		} else {
			onComplete ();
		}
	}

	private void LeagueRelativeFlow(Action onComplete) {
		if (Game.runtimeData.leagueData.haveNewLeagueData) {
			// newLeagueData is cleared only after both dialogs, because both of them read it.
			// Clearing it stops the dialogs from showing again.
			LastLeagueRewardsFlow (() => {
				NewLeagueFlow (() => {
					Game.runtimeData.leagueData.newLeagueData = null;
					onComplete ();
				});
			});
		} else {
			onComplete ();
		}
	}

	private void NewLeagueFlow(Action onComplete) {
		DialogSetting setting = new DialogSetting ();
		setting.SetTitle ("@dialog.league.newSeason.title");

		// New players get a plain text, while returning players see the previous season number and
		// their current point total.
		if (Game.runtimeData.leagueData.newLeagueData.isNewPlayer) {
			setting.SetSubTitle ("@dialog.league.newSeason.description.newPlayer");
		} else {
			setting.SetSubTitle ("@dialog.league.newSeason.description.oldPlayer",
				"@season",Common.NumberText (Game.runtimeData.leagueData.newLeagueData.fromSeason),
				"@point",Common.NumberText (Game.runtimeData.user.rank.currentPoint));
		}
		RankIcon rankIcon = RankIcon.Create (null);
		rankIcon.Setup (Game.runtimeData.user, false);
		rankIcon.drawOrder = 100;
		rankIcon.isShowPointPanel = true;
		setting.SetObject (rankIcon.gameObject, 0.8f);
		setting.SetDialogIcon ("UI_Icon_League_MyLeague", 1f);
		setting.AddButton ("@button.ok", onComplete,true);
		DialogController.Show (setting);
		AudioManager.sfx.Play (SfxIds.UI_UNBOX);
	}

	private void LastLeagueRewardsFlow(Action onComplete) {
		// A null or empty rewards list skips the dialog and continues at once.
		if (Game.runtimeData.leagueData.newLeagueData.rewards != null &&
			Game.runtimeData.leagueData.newLeagueData.rewards.Count > 0) {
			DialogSetting setting = new DialogSetting ();
			setting.SetTitle ("@dialog.league.reward.title",
				"@season",Common.NumberText (Game.runtimeData.leagueData.newLeagueData.fromSeason));

			RewardCollection rc = RewardCollection.Create (null, Game.runtimeData.leagueData.newLeagueData.rewards.ToArray ());
			rc.drawOrder = 100;
			setting.SetObject (rc, 1f);

			setting.SetDialogIcon ("UI_Icon_LeagueGift", 1f);
			setting.AddButton ("@button.ok", onComplete, true);
			DialogController.Show (setting);
			AudioManager.sfx.Play (SfxIds.UI_UNBOX);

		} else {
			onComplete ();
		}
	}


	private void AnnouncementFlow(Action onComplete) {
		// Shows only the first unread entry and marks it read first. Closing the dialog re-enters
		// this method, so FindAll returns the rest: three unread give three dialogs in turn, then
		// onComplete.
		List<Announcement> announcements = Game.runtimeData.announcements.FindAll (x => x.isRead == false);
		if (announcements != null && announcements.Count > 0) {
			announcements [0].isRead = true;

			DialogSetting setting = new DialogSetting ();
			setting.SetTitle (announcements [0].title);
			setting.SetSubTitle (announcements [0].content);
			if (announcements [0].haveButton) {
				// The optional button only opens the link. It is the cancel action that advances
				// the flow.
				setting.AddButton (announcements [0].buttonName, 
					() => Game.GetActivity().OpenURL(announcements[0].buttonUrl,()=>{},null,true), false);
			}
			setting.SetCancelButton (() => {
				AnnouncementFlow (onComplete);
			});
			setting.SetDialogIcon ("UI_Icon_Announcement", 1f);
			DialogController.Show (setting);

		} else {
			onComplete ();
		}

	}
}
