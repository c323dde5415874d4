/*
 * Shows the local player's current rank as a badge and swaps in the matching prefab whenever
 * Refresh sees the rank change.
 */
using UnityEngine;

public class Gameplay_Interface_PositionPanel : UIComponent
{
	public Gameplay_Interface gameplayInterface;

	public Transform MainJoint_T;
	public GameObject[] positionPrefabs;

	[HideInInspector]
	public Gameplay_Interface_PositionObject currentPosition_PO;

	public static Gameplay_Interface_PositionPanel Create(Gameplay_Interface gameplayInterface)
	{
		var positionPanel = UIComponentPool.Load<Gameplay_Interface_PositionPanel>(PrefabID.Gameplay_Interface_PositionPanel_Prefab, gameplayInterface.mainJoint_T);

		positionPanel.gameplayInterface = gameplayInterface;
		positionPanel.Setup();

		return positionPanel;
	}

	private void Setup()
	{
		localX = 0;
		localY = 0;
	}

	private void OnPositionChange(int position)
	{
		// Ranks are 1-based and arrive here minus 1, so rank 1 uses positionPrefabs[0]. Clamping
		// to 3 makes every rank past 4 reuse the fourth prefab.
		position = Mathf.Clamp(position, 0, 3);

		if (currentPosition_PO != null)
		{
			currentPosition_PO.WalkOut(() =>
			{
			}, 0.3f);
			// Destroying at 0.4 s leaves time for the 0.3 s walk-out to finish.
			DestroyObject(currentPosition_PO.gameObject, 0.4f);
			currentPosition_PO = null;
		}

		currentPosition_PO = Common.InstantiateAt<Gameplay_Interface_PositionObject>(positionPrefabs[position], MainJoint_T);
		currentPosition_PO.WalkIn(null, 0.2f);
	}

	/// <summary>
	/// The value -1 matches no rank, so the first on-track Refresh always shows a badge.
	/// </summary>
	private int currentRank = -1;
	public void Refresh()
	{
		if (gameplayInterface.myPlayerControl.player.isOnTrack == false)
		{
			return;
		}

		int myRank = (gameplayInterface.myPlayerControl.physicsControl.rank - 1);

		if (myRank != currentRank)
		{
			OnPositionChange(myRank);
			currentRank = myRank;
		}
	}
}
