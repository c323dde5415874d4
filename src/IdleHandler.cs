/*
 * Keeps the local player's Photon presence in step with the signed-in user and relays
 * friend-request packages. The constructor publishes the handler as the static instance and starts
 * LoopChecking, which reschedules itself every 5 seconds. Each pass reconnects when disconnected.
 * When connected it re-joins the lobby under the user's search key if the name is not ready, looks
 * up online friends at most every 8 seconds while outside a room, republishes the user JSON and
 * summary properties only when they differ, and rebuilds the game invitation list. Friend requests
 * go privately to roommates whose Photon name equals the target's search key, and incoming ones
 * fire the matching callback with the sender's ID.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Data;
using static ApiJson.GameApi;
using BaseUser = Data.BaseUser;
using MiniJSON;
using ExitGames.Client.Photon;

//checking users' info in lobby, in room, playing game; sending global invitations
public class IdleHandler : PhotonBase
{
    /// <summary>
    /// Time of the last friend lookup; it stays null until the first connected pass, which makes
    /// that pass look up friends at once.
    /// </summary>
    ITime lastUpdateFriendList;
    public Action<int> onFriendRequestReceived;
    public Action<int> onFriendRequestAccepted;
    public IdleHandler()
    {
        // Each new handler overwrites the static instance and starts its own loop.
        instance = this;
        LoopChecking();
    }

    public static IdleHandler instance { get; private set; }

    public void LoopChecking()
    {
        // With no signed-in user, nothing is attempted and the next pass tries again 5 seconds
        // later.
        if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            if (Game.runtimeData.user != null)
            {
                MultiplayController.Connect(Game.runtimeData.user);
            }
        }
        else if (PhotonNetwork.connectedAndReady)
        {

            if (!MultiplayController.isPlayerNameReady && Game.runtimeData.user != null)
            {
                // The lobby is left, both name fields are set to the search key, and then the SQL
                // lobby is joined again, in that order.
                PhotonNetwork.LeaveLobby();
                PhotonNetwork.player.name = Game.runtimeData.user.searchKeyObject.key.ToString();
                PhotonNetwork.playerName = Game.runtimeData.user.searchKeyObject.key.ToString();
                PhotonNetwork.JoinLobby(MultiplayController.sqlLobby);
            }

            if (Game.runtimeData.user != null)
            {
                //Request friend list from photon
                if (lastUpdateFriendList == null || lastUpdateFriendList.GetSecondFromNow() > 8)
                {
                    lastUpdateFriendList = new ITime();
                    // Collects owned friends' search keys as strings, skipping any key already
                    // added.
                    List<string> onlineFriends = new List<string>(); ;
                    if (Game.runtimeData.ownedFriends != null)
                    {
                        List<int> friendKeys = Game.runtimeData.ownedFriends.Keys.ToList();
                        foreach (int searchKey in friendKeys)
                        {
                            if (!onlineFriends.Contains(searchKey.ToString()))
                            {
                                onlineFriends.Add(searchKey.ToString());
                            }
                        }
                    }
                    // The timestamp has already been reset, so when there are no friends or the
                    // player is in a room, the next lookup waits another 8 seconds.
                    if (onlineFriends.Count > 0)
                    {
                        if (!MultiplayController.isInRoom)
                        {
                            PhotonNetwork.FindFriends(onlineFriends.ToArray());
                        }
                    }
                }

                //If user is not same, update user json
                //check if newer data
                string userJson = Game.runtimeData.user.GetBaseUserJsonCache();
                // If the property is absent, isSameUser stays false and the JSON is published.
                object cacheUser = string.Empty;
                bool isSameUser = false;
                if (PhotonNetwork.player.customProperties.TryGetValue("userJson", out cacheUser))
                {
                    isSameUser = ((string)cacheUser == userJson);
                }
                if (!isSameUser)
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("userJson", userJson);
                    PhotonNetwork.player.SetCustomProperties(hashtable);
                }

                //create/update user json in room 
                //Hack to prevent while updating, it will receive NULL
                object userSummaryJsonObj;
                ApiJson.UserSummary cacheUserSummary = null;
                // Errors while reading or rebuilding the summary are swallowed, so the invitation
                // merge and the rescheduling still run.
                try
                {
                    PhotonNetwork.player.customProperties.TryGetValue("userSummaryJson", out userSummaryJsonObj);
                    if (userSummaryJsonObj != null)
                    {
                        cacheUserSummary = new ApiJson.UserSummary((string)userSummaryJsonObj);
                    }

                    //isSame will check lack of any information
                    if (cacheUserSummary == null || !cacheUserSummary.isSyncWithUser(Game.runtimeData.user))
                    {
                        //cache new summary
                        cacheUserSummary = new ApiJson.UserSummary((BaseUser)Game.runtimeData.user);

                        //send userJson to other lobby users
                        Hashtable hashtable = new Hashtable();
                        hashtable.Add("userSummaryJson", cacheUserSummary.Serialize());
                        PhotonNetwork.player.SetCustomProperties(hashtable);
                    }
                }
                catch (Exception) { }


                //merge friend invitation
                try
                {
                    // The list is rebuilt from scratch on each pass, so invitations from friends
                    // no longer online, invalid ones and rejected hashes drop out.
                    Game.runtimeData.gameInvitations = new List<Data.GameInvitation>();
                    foreach (Data.Friend onlineFriend in Game.runtimeData.ownedOnlineFriends.Values)
                    {

                        Data.GameInvitation gameInvitation = onlineFriend.GetGameInvitation();

                        if (gameInvitation != null)
                        {
                            if (!gameInvitation.isValid)
                            {
                                //not valid. area, etc
                            }
                            else if (Game.runtimeData.rejectedInvitationHashs.Contains(gameInvitation.invitationHash))
                            {
                                //rejected
                            }
                            else
                            {
                                Game.runtimeData.gameInvitations.Add(gameInvitation);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }


        }
        // Reached in every connection state, including Connecting, so the check repeats every 5
        // seconds for the handler's lifetime.
        Common.RunDelayAction(() => {
            LoopChecking();
        }, 5f);
    }

    /// <summary>
    /// Does nothing outside a room. The match relies on LoopChecking having set each player's name
    /// to their search key.
    /// </summary>
    public void SendFriendInvitation(BaseUser target)
    {
        if (!MultiplayController.isInRoom)
        {
            return;
        }

        MultiplayController.roommates.ToList().ForEach((player) =>
        {
            if (player.name == target.searchKey.ToString())
            {
                PrivateRpcSend(PackageType.FRIEND_REQUEST_SENT, string.Empty, player);
            }
        });
    }

    /// <summary>
    /// Same matching as SendFriendInvitation, but the package is sent as an acceptance.
    /// </summary>
    public void AcceptFriendInvitation(BaseUser target)
    {
        if (!MultiplayController.isInRoom)
        {
            return;
        }

        MultiplayController.roommates.ToList().ForEach((player) =>
        {
            if (player.name == target.searchKey.ToString())
            {
                PrivateRpcSend(PackageType.FRIEND_REQUEST_ACCEPTED, string.Empty, player);
            }
        });
    }

    /// <summary>
    /// Both checks run on each package, and callbacks receive the Photon actor ID, not the search
    /// key.
    /// </summary>
    public override void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message)
    {
        if (packageType == PackageType.FRIEND_REQUEST_SENT)
        {
            if (onFriendRequestReceived != null)
            {
                onFriendRequestReceived(sender.ID);
            }
        }
        if (packageType == PackageType.FRIEND_REQUEST_ACCEPTED)
        {
            if (onFriendRequestAccepted != null)
            {
                onFriendRequestAccepted(sender.ID);
            }
        }
    }

    /// <summary>
    /// The remaining Photon callbacks need no handling here.
    /// </summary>
    public override void OnPhotonStatusChanged(PhotonStatus photonStatus)
    {
    }
    public override void OnRoomStatusChanged(RoomStatus roomStatus)
    {
    }

    public override void OnNewPlayerJoined(PhotonPlayer player)
    {
    }

    public override void OnPlayerLeft(PhotonPlayer player)
    {
    }

    public override void OnMasterClientChanged(PhotonPlayer newMaster)
    {
    }
}
