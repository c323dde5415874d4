/*
 * Right-hand ranking list of the result screen: four rows instantiated from a prefab and assigned
 * to the match's players in list order. FixedUpdate refreshes every row about once a second, so
 * rows reorder and show finish times as results arrive. Tapping a row switches the detail view to
 * that player, and a second tap on the same player within 0.3 seconds also opens the player
 * dialog. Received emotions go to the row whose player's photonId matches the sender.
 */
using UnityEngine;
using Data;
using System.Collections.Generic;

public class Result_RightPanel : UIComponent {
	public GameObject result_Option_Prefab;
	public Transform mainJoint_T;

	public Transform container_T;
	Result_Option[] resultOptions;

	Dictionary<int, Result_Option> resultOptionsMap = new Dictionary<int, Result_Option>();

	System.Action<Player> onSwitchPlayer;

	string roomId = string.Empty;
	public void Setup(System.Action<Player> onSwitchPlayer, string roomId){
		this.roomId = roomId;
		this.onSwitchPlayer = onSwitchPlayer;
		// Always exactly four rows; the i-th player in the match list gets row i and starting slot
		// i.
		resultOptions = new Result_Option[4];
		resultOptions[0] = InstantiateAt<Result_Option>(result_Option_Prefab, container_T);
		resultOptions[1] = InstantiateAt<Result_Option>(result_Option_Prefab, container_T);
		resultOptions[2] = InstantiateAt<Result_Option>(result_Option_Prefab, container_T);
		resultOptions[3] = InstantiateAt<Result_Option>(result_Option_Prefab, container_T);

		int i = 0;
		Match.GetCurrentMatch().players.ForEach(player => {
			resultOptions[i].Setup(player, i);
			// Keyed by search key so GetGoalPosition can find a player's row directly.
			resultOptionsMap.Add(player.searchKey, resultOptions[i]);
			i++;
		});
		walkInOut = 0;
	}

	float updateInterval;
	public void FixedUpdate(){
		if(Match.GetCurrentMatch() == null) return;
		updateInterval += Time.deltaTime;
		// The timer runs in FixedUpdate and refreshes once it passes one second.
		if(updateInterval > 1f){
			updateInterval = 0;
			resultOptions[0].Refresh();
			resultOptions[1].Refresh();
			resultOptions[2].Refresh();
			resultOptions[3].Refresh();
		}
	}

	/// <summary>
	/// Returns -1 for a null or unmapped player. Otherwise returns the row's goalPosition, which is
	/// also -1 until a Refresh has placed it.
	/// </summary>
	public int GetGoalPosition(Player player){
		if(player == null) return -1;
		if(!resultOptionsMap.ContainsKey(player.searchKey)){
			return -1;
		}else{
			return resultOptionsMap[player.searchKey].goalPosition;
		}
	}

	public override void OnButtonTap (Button button)
	{
		if(button == resultOptions[0]) SelectedPlayer(resultOptions[0].player);
		if(button == resultOptions[1]) SelectedPlayer(resultOptions[1].player);
		if(button == resultOptions[2]) SelectedPlayer(resultOptions[2].player);
		if(button == resultOptions[3]) SelectedPlayer(resultOptions[3].player);
	}

	int lastSearchKey;
	ITime lastTapTime = null;
	void SelectedPlayer(Player player){

		// Double-tap check: lastTapTime is null before the first tap, so a single tap only
		// switches players.
		if(lastTapTime != null && lastTapTime.GetSecondFromNow() < 0.3f &&  lastSearchKey == player.searchKey){
			DialogController.Show(player, roomId);
		}
		// Reset on every tap, so each rapid tap is timed against the previous one.
		lastTapTime = new ITime();
		lastSearchKey = player.searchKey;

		onSwitchPlayer(player);
	}

	public override void OnWalkInOut (float offset)
	{
		this.walkInOut = offset;

		base.OnWalkInOut (offset);
	}

	public float walkInOut{
		set{
			resultOptions[0].walkInOut = value;
			// Staggered entry: at value 0.5 the rows get 0.5, 0.4, 0.3 and 0.2. Max clamps them to
			// 0 at the start, and all reach 1 together.
			resultOptions[1].walkInOut = Mathf.Max(0, value - 0.2f * (1 - value));
			resultOptions[2].walkInOut = Mathf.Max(0, value - 0.4f * (1 - value));
			resultOptions[3].walkInOut = Mathf.Max(0, value - 0.6f * (1 - value));
			mainJoint_T.localEulerAngles = new Vector3(0, 15, 0);
		}
	}

	public void OnEmotionRecieved(int senderId, int emotionId){
		for(int i = 0; i < resultOptions.Length; i++){
			if(resultOptions[i] != null && resultOptions[i].player != null){
				// Rows without a player are skipped.
				if(resultOptions[i].player.photonId == senderId){
					resultOptions[i].PopUpEmotion(emotionId);
				}
			}
		}
	}
}
