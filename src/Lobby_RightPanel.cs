/*
 * Builds the lobby's right column from a character selection panel and a fairy selection panel 250
 * units below it. It swings in as the mirror of the left column.
 */
using UnityEngine;
using Data;

public class Lobby_RightPanel : UIComponent {

	public Transform mainJoint_T;

	public Transform containerJoint_T;

	public GameObject characterSelection_Prefab;
	private Lobby_CharacterSelectionPanel characterSelection;

	public GameObject fairySelection_Prefab;
	private Lobby_FairyrSelectionPanel fairySelection;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");

	public void Setup(System.Action<Data.Character> onSwitchCharacter, System.Action<int> onSwitchFairy) {
		characterSelection = InstantiateAt<Lobby_CharacterSelectionPanel>(characterSelection_Prefab, containerJoint_T);
		characterSelection.localX = 0f;
		characterSelection.localY = 0f;
		characterSelection.Setup(onSwitchCharacter);


		fairySelection = InstantiateAt<Lobby_FairyrSelectionPanel>(fairySelection_Prefab, containerJoint_T);
		fairySelection.localX = 0f;
		fairySelection.localY = -250f;
		fairySelection.Setup(onSwitchFairy);

		characterSelection.Refresh();
		walkInOut = 0f;
	}
	
	public void Refresh() {
		characterSelection.Refresh();
		fairySelection.Refresh();
	}

	/// <summary>
	/// Taps go only to the character panel. Touch events go only to the fairy panel and then to the
	/// base handler.
	/// </summary>
	public override void OnButtonTap (Button button) {
		characterSelection.OnButtonTap(button);
	}

	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		fairySelection.OnButtonEvent(button, buttonEventId, touchEvent);
		base.OnButtonEvent(button, buttonEventId, touchEvent);
	}

	public override void OnWalkInOut(float offset) {
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	/// <summary>
	/// Turns the column from 89 degrees at 0 to 15 degrees at 1, the mirror of the left column's
	/// -89 to -15. This setter needs both child panels from Setup.
	/// </summary>
	public float walkInOut {
		set {
			mainJoint_T.localEulerAngles = new Vector3(0f, Mathf.Lerp(89f, 15f, value), 0f);
			characterSelection.walkInOut = value;
			fairySelection.walkInOut = value;
		}
	}
}
