/*
 * Builds the lobby's left column from two child panels: a user info panel at the top and a team
 * match panel 290 units below it. It passes its own walk-in progress and button taps on to both.
 */
using Data;
using UnityEngine;

public class Lobby_LeftPanel : UIComponent {

	public Transform mainJoint_T;
	public GameObject userInfoPanel_Prefab;
	private Lobby_UserInfo_Panel userInfoPanel;

	public GameObject teamMatchPanel_Prefab;
	[HideInInspector]
	public Lobby_TeamMatchPanel teamMatchPanel;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	
	/// <summary>
	/// The two callbacks go straight to the team match panel.
	/// </summary>
	public void Setup(System.Action onCreateTeamMatch, System.Action<Data.GameInvitation> onJoinTeamMatch) {
		userInfoPanel = InstantiateAt<Lobby_UserInfo_Panel>(userInfoPanel_Prefab, mainJoint_T);
		userInfoPanel.localX = 0f;
		userInfoPanel.localY = 0f;
		userInfoPanel.Setup();

		teamMatchPanel = InstantiateAt<Lobby_TeamMatchPanel>(teamMatchPanel_Prefab, mainJoint_T);
		teamMatchPanel.localX = 0f;
		teamMatchPanel.localY = -290f;
		teamMatchPanel.Setup(onCreateTeamMatch, onJoinTeamMatch);

		userInfoPanel.Refresh();
		walkInOut = 0f;
	}

	public void Refresh () {
		userInfoPanel.Refresh();
	}

	public override void OnButtonTap (Button button) {
		userInfoPanel.OnButtonTap(button);
		teamMatchPanel.OnButtonTap(button);
	}

	public override void OnWalkInOut(float offset) {
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	/// <summary>
	/// Turns the column about Y from -89 degrees, nearly edge-on, at 0 to -15 degrees at 1. Setup
	/// ends at 0, so the column starts turned away. This setter needs both child panels, so it can
	/// only run after Setup.
	/// </summary>
	public float walkInOut {
		set {
			mainJoint_T.localEulerAngles = new Vector3(0f, Mathf.Lerp(-89f, -15f, value), 0f);
			userInfoPanel.walkInOut = value;
			teamMatchPanel.walkInOut = value;
		}
	}
}
