// Finding a player and viewing the profile, friend requests, unfriending, the friend list, the Facebook link and
// friends, reporting a player.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class SocialJobsTests
	{
		static DialogController Dialogs() { return Game.GetActivity().dialogCameraContainer_T.gameObject.GetComponentInChildren<DialogController>(); }

		/// <summary>
		/// Null while no profile dialog is open.
		/// </summary>
		static UserDetailDialog Profile() { return Get<UserDetailDialog>(Dialogs(), "currentUserDetailDialog"); }

		/// <summary>SOCIAL, the friend requests mode, the UID typed into the search panel and its search button tapped.</summary>
		static Social_Search_InputPanel Search(int key)
		{
			Open(ViewIndex.SOCIAL);
			var view = View<Social_View>();
			RunUntil(() => !Get<bool>(view, "isBusy"), "social view ready");
			view.SwitchMode(SocialViewMode.FRIEND_REQUEST);
			RunUntil(() => !Get<bool>(view, "isBusy"), "friend requests mode");
			var search = Get<Social_FriendRequestsPanel>(view, "friendRequestsPanel").searchController;
			search.currentSearchKey = new GameSearchKey(key.ToString());
			Tap(Get<GrowButton>(search, "confirmButton"));
			return search;
		}

		static void OpenProfile(int key)
		{
			Search(key);
			RunUntil(() => Profile() != null, "the profile dialog");
		}

		static NavigationButton ProfileButton(string icon)
		{
			// Null when the profile has no button with that icon. This is how a removed button is
			// detected.
			return Profile().navButtonDict.Keys.FirstOrDefault(b => b.iconSprite.spriteName == icon);
		}

		/// <summary>Taps the profile's navigation button with that icon.</summary>
		static void TapProfile(string icon)
		{
			// Profile buttons may appear after the dialog opens, so the wait comes before the tap.
			RunUntil(() => ProfileButton(icon) != null, "the profile button " + icon);
			Tap(ProfileButton(icon));
		}

		/// <summary>As that account: the player with the key found through the API and sent a friend request; then back.</summary>
		internal static void RequestFrom(Data.AccountData from, int to)
		{
			// A snapshot of the account signed in now, read before switching so the last step can
			// return to it.
			var me = new Data.AccountData();
			As(from);
			Data.BaseUser target = null;
			Call(new API.Friend.Search(new GameSearchKey(to), u => target = u, null, null), () => target != null, "search " + to);
			target.SendFriendRequest(null);
			RunUntil(() => Game.runtimeData.sentfriendRequestIds.Contains(to), "request sent to " + to);
			As(me);
		}

		internal static void Befriend(Data.AccountData other, int key)
		{
			// The other account sends the request, then the current account accepts it. The key
			// must be the other player's.
			RequestFrom(other, Game.runtimeData.user.searchKey);
			Game.runtimeData.friendRequests[key].AcceptFriendRequest(null);
			RunUntil(() => Game.runtimeData.ownedFriends.ContainsKey(key), "friend " + key);
		}

		[Fact]
		public void SearchingAUidShowsThatPlayersProfile()
		{
			using var h = new Harness();
			StartToHome();
			var other = Other("Searched");
			OpenProfile(other.key);
			Assert.Equal(other.key, Get<Data.BaseUser>(Profile(), "baseUser").searchKey);
			// Opening the profile also caches that player under its key, with the name given at
			// creation.
			Assert.Equal("Searched", Game.runtimeData.cachedBaseUsers[other.key].name);
		}

		[Fact]
		public void SearchingYourOwnUidShowsTheAddYourselfError()
		{
			using var h = new Harness();
			// Searching your own key must show an error instead of opening a profile.
			Search(StartToHome().searchKey);
			RunUntil(() => Dialog()?.dialogSetting.subTitle == "@error.social.friend.add.addmyself.description", "the add-yourself error");
			Assert.Null(Profile());
		}

		[Fact]
		public void SearchingAUidNobodyHasShowsNoResult()
		{
			using var h = new Harness();
			StartToHome();
			// A key that no player is expected to have.
			Search(987654321);
			RunUntil(() => Dialog()?.dialogSetting.subTitle == "@error.social.friend.search.noresult.description", "the no-result error");
			Assert.Null(Profile());
		}

		[Fact]
		public void AddOnTheProfileSendsAFriendRequest()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			var other = Other();
			OpenProfile(other.key);
			TapProfile("UI_Icon_FriendRequest_Send");
			RunUntil(() => Game.runtimeData.sentfriendRequestIds.Contains(other.key), "request sent");
			As(other.account);
			// The request has to reach the other account, not just the sender's sent list.
			Assert.Contains(me, Game.runtimeData.friendRequests.Keys);
		}

		[Fact]
		public void AcceptOnTheProfileMakesTheRequesterAFriend()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			var other = Other();
			RequestFrom(other.account, me);
			OpenProfile(other.key);
			TapProfile("UI_Icon_FriendRequest_Accept");
			RunUntil(() => Game.runtimeData.ownedFriends.ContainsKey(other.key), "friend added");
			// Accepting removes the request as well as adding the friend.
			Assert.DoesNotContain(other.key, Game.runtimeData.friendRequests.Keys);
			As(other.account);
			Assert.Contains(me, Game.runtimeData.ownedFriends.Keys);
		}

		[Fact]
		public void RejectOnTheProfileDropsTheRequest()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			var other = Other();
			RequestFrom(other.account, me);
			OpenProfile(other.key);
			TapProfile("UI_Icon_FriendRequest_Reject");
			RunUntil(() => !Game.runtimeData.friendRequests.ContainsKey(other.key), "request dropped");
			bool listed = false;
			// Lists again from the server, so the empty lists below show the rejection was stored
			// there.
			Call(new API.Friend.List(() => listed = true, true), () => listed, "friend list");
			Assert.Empty(Game.runtimeData.friendRequests);
			Assert.Empty(Game.runtimeData.ownedFriends);
		}

		[Fact]
		public void RejectOnARequestRowDropsTheRequest()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			var other = Other();
			RequestFrom(other.account, me);
			Open(ViewIndex.SOCIAL);
			var view = View<Social_View>();
			RunUntil(() => !Get<bool>(view, "isBusy"), "social view ready");
			// Button index 2 opens the friend requests list.
			Tap(Get<NavigationButton[]>(Get<NavigationPanel>(view, "navigationPanel"), "navButtons")[2]);
			RunUntil(() => !Get<bool>(view, "isBusy"), "friend requests mode");
			var list = Get<Social_FriendRequests_ListPanel>(Get<Social_FriendRequestsPanel>(view, "friendRequestsPanel"), "listPanel");
			// Single throws unless exactly one request row is shown.
			Tap(Get<ListArea>(list, "listArea").GetCurrentListObjects<Social_FriendRequests_ListObject>().Single().rejectButton);
			RunUntil(() => !Game.runtimeData.friendRequests.ContainsKey(other.key), "request dropped");
			bool listed = false;
			Call(new API.Friend.List(() => listed = true, true), () => listed, "friend list");
			Assert.Empty(Game.runtimeData.friendRequests);
			Assert.Empty(Game.runtimeData.ownedFriends);
		}

		[Fact]
		public void UnfriendOnTheProfileRemovesTheFriendOnBothSides()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			var other = Other();
			Befriend(other.account, other.key);
			OpenProfile(other.key);
			TapProfile("UI_Icon_Unfriend");
			RunUntil(() => !Game.runtimeData.ownedFriends.ContainsKey(other.key), "friend removed");
			As(other.account);
			Assert.DoesNotContain(me, Game.runtimeData.ownedFriends.Keys);
		}

		[Fact]
		public void SocialViewLoadsFriendsAndRequestsFromTheServer()
		{
			using var h = new Harness();
			StartToHome();
			var friend = Other();
			var asking = Other();
			Befriend(friend.account, friend.key);
			RequestFrom(asking.account, Game.runtimeData.user.searchKey);
			// With the local lists and the update time cleared, opening SOCIAL must load both
			// lists from the server. The time being set again marks that load.
			Game.runtimeData.ownedFriends.Clear();
			Game.runtimeData.friendRequests.Clear();
			Game.runtimeData.lastFriendListUpdateTime = null;
			Open(ViewIndex.SOCIAL);
			RunUntil(() => Game.runtimeData.lastFriendListUpdateTime != null, "friend list loaded");
			// Exactly the befriended player and the requester, each in its own list.
			Assert.Equal(new[] { friend.key }, Game.runtimeData.ownedFriends.Keys);
			Assert.Equal(new[] { asking.key }, Game.runtimeData.friendRequests.Keys);
		}

		[Fact]
		public void ReportOnAProfileFromARaceIsSentOncePerRoom()
		{
			using var h = new Harness();
			StartToHome();
			var other = Other();
			Data.BaseUser target = null;
			Call(new API.Friend.Search(new GameSearchKey(other.key), u => target = u, null, null), () => target != null, "search");
			// The report record key is the room id followed by the player's key, e.g. "room-1" and
			// 1234 give "room-11234".
			DialogController.Show(target, "room-1");
			TapProfile("UI_Icon_Report");
			RunUntil(() => Game.runtimeData.reportRecords.Contains("room-1" + other.key), "report recorded");
			// Once reported in this room, the profile no longer offers the report button.
			Assert.Null(ProfileButton("UI_Icon_Report"));
		}

		/// <summary>SOCIAL's Facebook mode (not linked yet: the link panel) and its Facebook button tapped, signed in as that token.</summary>
		static Social_View TapFacebookLink(string token)
		{
			// The token decides which Facebook account the link signs in as.
			FB.TestAccessToken = token;
			Open(ViewIndex.SOCIAL);
			var view = View<Social_View>();
			RunUntil(() => !Get<bool>(view, "isBusy"), "social view ready");
			view.SwitchMode(SocialViewMode.FACEBOOK_FRIENDS);
			RunUntil(() => !Get<bool>(view, "isBusy"), "facebook mode");
			Tap(Get<GrowButton>(Get<Social_FacebookBindPanel>(view, "facebookBindPanel"), "facebookBindButton"));
			return view;
		}

		[Fact]
		public void FacebookButtonLinksTheSignedInAccountAndOpensTheFacebookFriends()
		{
			using var h = new Harness();
			StartToHome();
			var view = TapFacebookLink("fb-linked");
			RunUntil(() => Game.runtimeData.lastFacebookFriendUpdateTime != null, "the facebook friend list loaded");
			Assert.Equal("fb-linked", Game.runtimeData.user.facebook.facebookUid);
			Assert.NotNull(Get<Social_FacebookPanel>(view, "facebookPanel"));
		}

		[Fact]
		public void AFacebookAccountLinkedToAnotherPlayerIsRefused()
		{
			using var h = new Harness();
			StartToHome();
			var me = new Data.AccountData();
			var other = Other();
			bool bound = false;
			As(other.account);
			// Binds the Facebook token to the other player first, so linking it again has to fail.
			Call(new API.Facebook.Bind("fb-taken", () => bound = true, null, null), () => bound, "facebook bind");
			As(me);
			TapFacebookLink("fb-taken");
			RunUntil(() => Dialog()?.dialogSetting.subTitle == "@error.social.facebook.bind.description", "the already linked dialog");
			// A refused link leaves the player unlinked and also signed out of Facebook.
			Assert.False(Game.runtimeData.user.facebook.isFacebookConnected);
			Assert.False(FB.IsLoggedIn);
		}

		[Fact]
		public void AddingAFacebookFriendMakesThemAGameFriend()
		{
			using var h = new Harness();
			int myKey = StartToHome().searchKey;
			var me = new Data.AccountData();
			var other = Other();
			bool bound = false;
			As(other.account);
			Call(new API.Facebook.Bind("fb-other", () => bound = true, null, null), () => bound, "facebook bind");
			As(me);
			// Makes the other player's Facebook account the only Facebook friend, so the list
			// shows exactly one row.
			FB.TestFriends["fb-other"] = "Other";
			var view = TapFacebookLink("fb-me");
			RunUntil(() => Get<Social_FacebookPanel>(view, "facebookPanel") != null && !Get<bool>(view, "isBusy"), "the facebook friends");
			var list = Get<Social_Facebook_ListPanel>(Get<Social_FacebookPanel>(view, "facebookPanel"), "listPanel");
			var row = Get<ListArea>(list, "listArea").GetCurrentListObjects<Social_Facebook_ListObject>().Single();
			Assert.Equal("fb-other", ((Social_Facebook_ListData)row.listData).facebookUser.facebookUid);
			Tap(row.addFriendButton);
			PressDialog("@dialog.social.facebook.add.confirm");
			RunUntil(() => Game.runtimeData.ownedFriends.ContainsKey(other.key), "the facebook friend added");
			As(other.account);
			Assert.Contains(myKey, Game.runtimeData.ownedFriends.Keys);
		}
	}
}
