/// <summary>
/// Base for objects that take part in multiplayer: each instance registers with MultiplayController
/// in its constructor and receives every broadcast until Destroy is called. Subclasses send string
/// payloads as Photon events coded by PackageType, to others, to everyone or to one player, never
/// outside a room.
/// </summary>
public abstract class PhotonBase
{
	/// <summary>
	/// 信息(包括事件信息和调用信息)传入
	/// </summary>
	public abstract void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message);

	/// <summary>
	/// 房间状态改变
	/// </summary>
	public abstract void OnRoomStatusChanged (RoomStatus roomStatus);

	/// <summary>
	/// 服务器状态改变
	/// </summary>
	public abstract void OnPhotonStatusChanged(PhotonStatus photonStatus);

	/// <summary>
	/// 有新玩家加入
	/// </summary>
	public abstract void OnNewPlayerJoined(PhotonPlayer player);

	/// <summary>
	/// 有玩家离开
	/// </summary>
	public abstract void OnPlayerLeft(PhotonPlayer player);

	/// <summary>
	/// master被转交
	/// </summary>
	public abstract void OnMasterClientChanged(PhotonPlayer newMaster);

	/// <summary>
	/// Each value becomes the byte event code in RaiseEvent and is cast back by the controller, so
	/// values must fit in a byte.
	/// </summary>
	public enum PackageType
	{
		NONE = 0,
		INIT = 1,
		MATCH_DATA = 5,
		LOADING = 10,
		LOBBY_EMOTION = 20,
		FRIEND_REQUEST_SENT = 21,  // 发送了好友申请
		FRIEND_REQUEST_ACCEPTED = 22,  // 同意了二维码好友请求
		GAME_START = 50,
		GAME_SYNC = 60,
		GAME_EVENT = 70,
		RACE_COMPLETE = 100,
		RACE_COMPLETE_API = 101
	}
	public enum RoomStatus
	{
		JOINED = 0,  // 已加入房间
		CREATED = 1,  // 房间创建成功
		LEFT = 2,  // 主动离开
		CREATE_FAIL = 3,  // 房间创建失败（找不到可用的游戏服务器）
		JOIN_FAIL = 4  // 加入房间失败（无法找到对应房间、房间已满等）
	}
	public enum PhotonStatus
	{
		CONNECTED = 0,  // 与服务器连接成功
		DISCONNECTED = 1,  // 主动断开与服务器连接
		CONNECT_FAIL = 2  // 与服务器连接失败（无法找到对应的服务器）
	}

	public string guid = string.Empty;

	public PhotonBase()
	{
		this.guid = System.Guid.NewGuid().ToString();
		// Base constructors run before the derived body, so a subclass may start network calls
		// from its own constructor and still get the replies.
		MultiplayController.AddPhotonHandler(this);
	}

	protected void RpcSend (PackageType packageType, string message, bool toAll = false){
		// Photon服务器应该知道它的发送者和它所属的房间（如果已加入）
		// Target room is known to Photon server as sender is part of it

		
		if (!MultiplayController.isInRoom) {
			return;
		}

		RaiseEventOptions options = new RaiseEventOptions ();
		// Others leaves out the sender; All also delivers the event back to this client's own
		// handlers.
		options.Receivers = toAll ? ExitGames.Client.Photon.ReceiverGroup.All : ExitGames.Client.Photon.ReceiverGroup.Others;

		PhotonNetwork.RaiseEvent ((byte)packageType, message, true, options);
	}

	protected void PrivateRpcSend (PackageType packageType, string message, PhotonPlayer target){

		if (!MultiplayController.isInRoom) {
			return;
		}

		RaiseEventOptions options = new RaiseEventOptions ();
		// target must not be null; only that actor receives the event.
		options.TargetActors = new int[]{target.ID};

		PhotonNetwork.RaiseEvent ((byte)packageType, message, true, options);
	}

	public void Destroy(){
		// Until this is called the controller keeps the handler and keeps calling it.
		MultiplayController.RemovePhotonHandler(this);
	}

	public double serverTime { get { return PhotonNetwork.time; } }
}
