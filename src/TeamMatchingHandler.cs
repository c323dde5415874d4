/*
 * Runs one matching session inside a Photon room through PhotonBase callbacks. The invitation
 * table, keyed by targetSearchKey, starts from the room's current invitations and is published as
 * a "|"-joined room property by AddInvitations and PublicRoom. An INIT package moves mode to
 * WAIT_MATCH_RESPONSE, and MATCH_DATA builds a Match for onMatchComplete, while emotion packages
 * are relayed to onEmotionRecieved. Leaving the room, losing the connection and a master-client
 * change all end in CancelAndQuit, which destroys the handler and reports through onMatchFail.
 */
using System.Collections.Generic;
using static ApiJson.GameApi;
using Data;
using HTTP;
using MiniJSON;
using System;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// PVP대전, Team대전 매칭 처리
/// </summary>
public class TeamMatchingHandler : PhotonBase
{
    /// <summary>
    /// The field starts at WAIT_START, the enum's default, and only an INIT package changes it.
    /// </summary>
    public enum Mode
    {
        WAIT_START,
        WAIT_MATCH_RESPONSE
    }

    /// <summary> 실패 이유 </summary>
    public enum FailType
    {
        /// <summary> 포톤서버와 연결에 실패 </summary>
        NETWORK_ERROR,

        TIMEOUT,

        /// <summary> 방장이 나감 </summary>
        HOST_QUIT,
    }

    public Mode mode;

    /// <summary>
    /// Only a host publishes the room properties and sends INIT in PublicRoom.
    /// </summary>
    private bool isHost;
    private Action<Match> onMatchComplete;
    private Action onMatchFail;
    private Action<int, int> onEmotionRecieved;

    /// <summary> 이번 초대에 포함된 친구 리스트 </summary>
    public Dictionary<int, GameInvitation> invitations = new Dictionary<int, GameInvitation>();

    // 팀호출 시각
    public ITime startSearchTime = new ITime();

    /// <summary>
    /// The invitations are seeded with Dictionary.Add, which throws on a repeated targetSearchKey,
    /// unlike AddInvitations, which skips repeats.
    /// </summary>
    public TeamMatchingHandler(bool isHost, Action<Match> onMatchComplete, Action onMatchFail, Action<int, int> onEmotionRecieved)
    {
        this.onMatchFail = onMatchFail;
        this.isHost = isHost;
        this.onMatchComplete = onMatchComplete;
        this.onEmotionRecieved = onEmotionRecieved;

        // 발신 및 방에 수락했던 친구 리스트 입력
        MultiplayController.GetRoomInvitations().ForEach(invitation => invitations.Add(invitation.targetSearchKey, invitation));
    }

    /// <summary> 같이 플레이하는 친구 목록 추가 </summary>
    public void AddInvitations(List<GameInvitation> _invitations)
    {
        foreach (var newInivitation in _invitations)
        {
            // An existing entry for the same key is kept, not replaced.
            if (!invitations.ContainsKey(newInivitation.targetSearchKey))
                invitations.Add(newInivitation.targetSearchKey, newInivitation);
        }

        // The room property is overwritten, so the whole table is republished, not just the new
        // invitations.
        List<string> invitationPackageList = new List<string>();
        foreach (var invitation in this.invitations.Values)
            invitationPackageList.Add(invitation.GetPackage());

        PhotonNetwork.room.SetCustomProperties(new Hashtable() { { "invitation", string.Join("|", invitationPackageList.ToArray()) } });
    }

    /// <summary> index 번째의 유저 BaseUser 추출, 0 : 내 정보 </summary>
    public Data.BaseUser GetBaseUser(int index)
    {
        // 내 유저 정보는 캐싱된 정보로 처리
        if (index == 0)
            return new Data.BaseUser(new ApiJson.GameApi.BaseUser(Game.runtimeData.user.GetBaseUserJsonCache()));

        // prop 에 userJosn 이 포함되어 있을 경우 validation 이후 BaseUser 리턴
        if (MultiplayController.roommates.Length > index - 1)
        {
            // Roommates are shifted by one, because index 0 is the local user; index 2 reads
            // roommates[1].
            int userId = 0;
            if (int.TryParse(MultiplayController.roommates[index - 1].name, out userId))
            {
                // userJson is used only for a player whose name parses to an invited user id, or
                // for the master client; any other case returns null.
                if (invitations.ContainsKey(userId) || MultiplayController.roommates[index - 1].isMasterClient)
                {
                    object userJson;
                    if (MultiplayController.roommates[index - 1].customProperties.TryGetValue("userJson", out userJson))
                    {
                        return new Data.BaseUser(new ApiJson.GameApi.BaseUser((string)userJson));
                    }
                }
            }
        }

        return null;
    }

    /// <summary> 매칭 취소 </summary>
    public void CancelAndQuit(FailType failType, bool isForceCancel)
    {
        Destroy();

        if (MultiplayController.isInRoom)
            PhotonNetwork.LeaveRoom();

        // A forced cancel calls onMatchFail at once; otherwise it is handed to the dialog's OK
        // button.
        if (isForceCancel)
        {
            onMatchFail.Invoke();
            return;
        }

        DialogSetting setting = new DialogSetting();

        // TIMEOUT matches neither branch, so its dialog gets no title or subtitle here.
        if (failType == FailType.HOST_QUIT)
        {
            setting.SetTitle("@ui.teamMatch.roomlost.byHost.title");
            setting.SetSubTitle("@ui.teamMatch.roomlost.byHost.description");
        }
        else if (failType == FailType.NETWORK_ERROR)
        {
            setting.SetTitle("@ui.teamMatch.roomlost.title");
            setting.SetSubTitle("@ui.teamMatch.roomlost.description");
        }

        setting.SetDialogIcon("UI_Icon_PrivateRoom", 1.0f);
        setting.AddButton("@button.ok", onMatchFail, true);
        DialogController.Show(setting);
    }

    /// <summary> 팀 매칭중에 룸을 공개상태로 변경 </summary>
    public void PublicRoom()
    {
        if (MultiplayController.isInRoom)
        {
            if (isHost)
            {
                // Unlike AddInvitations, this publishes only the invitations of players currently
                // in the room.
                var roomOption = new Hashtable()
                {
                    {"publicGame", 1},
                    {"C0", 1},
                    {"C4", 0},
                    {"invitation", GetInvitationCollectionPackage()}
                };

                PhotonNetwork.room.SetCustomProperties(roomOption);
                // Receivers of INIT reset startSearchTime and move to WAIT_MATCH_RESPONSE.
                RpcSend(PackageType.INIT, string.Empty, true);
            }
        }
        else
        {
            // Not being in a room is reported as a network error, with a dialog.
            CancelAndQuit(FailType.NETWORK_ERROR, false);
        }
    }

    /// <summary> 현재 포톤 room에 입장한 유저들에 대한 invitation 정보만 추출 </summary>
    public List<GameInvitation> GetUpdatedInvitations()
    {
        List<GameInvitation> validInvitations = new List<GameInvitation>();
        // A roommate matches when its name equals the invitation's targetSearchKey as text.
        foreach (GameInvitation invitation in invitations.Values)
            if (MultiplayController.roommates.ToList().Exists(x => x.name == invitation.targetSearchKey.ToString()))
                validInvitations.Add(invitation);

        return validInvitations;
    }

    /// <summary> 현재 룸 안에 있는 invitation List를 패키지화해서 반환한다.</summary>
    public string GetInvitationCollectionPackage()
    {
        List<string> invitationPackage = new List<string>();

        foreach (var invitation in GetUpdatedInvitations())
            invitationPackage.Add(invitation.GetPackage());

        return string.Join("|", invitationPackage.ToArray());
    }

    public override void OnRoomStatusChanged(RoomStatus roomStatus)
    {
        switch (roomStatus)
        {
            // Only LEFT is handled; other statuses are ignored.
            case RoomStatus.LEFT:
                CancelAndQuit(FailType.NETWORK_ERROR, false);
                break;
        }
    }

    public override void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message)
    {
        switch (packageType)
        {
            case PackageType.INIT:
                startSearchTime = new ITime();
                mode = Mode.WAIT_MATCH_RESPONSE;
                break;
            case PackageType.MATCH_DATA:
                // result.data is turned back into JSON and parsed again as BattleMatchResult.
                ResultObj result = new ResultObj(message);
                ApiJson.GameApi.BattleMatchResult json = new ApiJson.GameApi.BattleMatchResult(Json.Serialize(result.data));
                Match match = new Match(json.roomId, json.players, json.tracks, json.themeId);

                // The pre-match level, accumulated exp and peak league point are stored before
                // onMatchComplete runs.
                Game.runtimeData.lastLevel = Game.runtimeData.user.gameLevel.level;
                Game.runtimeData.lastExp = Game.runtimeData.user.gameLevel.accumlateExp;
                Game.runtimeData.lastLeaguePeakPoint = Game.runtimeData.user.rank.peakPoint;

                // Destroy runs before the callback, so handling ends before the match starts.
                Destroy();
                onMatchComplete.Invoke(match);
                break;
            case PackageType.LOBBY_EMOTION:
                int emotionId = 0;
                // The message is the emotion id as decimal text; a non-numeric message is dropped.
                if (int.TryParse(message, out emotionId))
                    onEmotionRecieved.Invoke(sender.ID, emotionId);
                break;
        }
    }

    public void SendEmotion(int emotionId)
    {
        RpcSend(PackageType.LOBBY_EMOTION, emotionId.ToString(), false);
        // The local callback is called directly, so this player's own emotion shows without
        // waiting for a package.
        onEmotionRecieved.Invoke(PhotonNetwork.player.ID, emotionId);
    }

    public override void OnPhotonStatusChanged(PhotonStatus photonStatus)
    {
        switch (photonStatus)
        {
            // Both a disconnect and a failed connect end matching as a network error.
            case PhotonStatus.DISCONNECTED:
            case PhotonStatus.CONNECT_FAIL:
                CancelAndQuit(FailType.NETWORK_ERROR, false);
                break;
        }
    }

    public override void OnNewPlayerJoined(PhotonPlayer player)
    {
        int userId = 0;
        // The join sound plays only for a player whose name parses to an invited user id.
        if (int.TryParse(player.name, out userId))
        {
            if (invitations.ContainsKey(userId))
                AudioManager.sfx.Play(SfxIds.UI_PLAYER_JOIN);
        }
    }

    public override void OnPlayerLeft(PhotonPlayer player)
    {
        int userId = 0;
        if (int.TryParse(player.name, out userId))
        {
            if (invitations.ContainsKey(userId))
                AudioManager.sfx.Play(SfxIds.UI_MATCH_CANCEL);
        }
    }

    public override void OnMasterClientChanged(PhotonPlayer newMaster)
    {
        // Any change of master client cancels with HOST_QUIT, whoever the new master is.
        CancelAndQuit(FailType.HOST_QUIT, false);
    }
}
