/*
 * Draws the team match room header. A non-null invitation list means the local user is hosting:
 * the title uses the user's own name and the subtitle lists invited friends. A null list reads the
 * master's name from the room property and hides the host panel. Setup refreshes and then sets the
 * header fully transparent until it walks in.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamMatch_HeaderPanel : UIComponent {
	public Transform mainJoint_T;

	public Transform nameLabelJoint_T;
	Label _nameLabel; Label nameLabel { 
		get {
			if(_nameLabel == null) {
				_nameLabel = AddLabel(nameLabelJoint_T).SetDrawOrder(110).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetSize(8f);
			}
			return _nameLabel;
		}
	}

	public Transform subTitleLabelJoint_T;
	Label _subTitle; Label subTitle { get {
			if (_subTitle == null) {
				_subTitle = AddLabel(subTitleLabelJoint_T).SetDrawOrder(110).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(subColor).SetSize(5.5f).SetWordWarp(1000f);
			}
			return _subTitle;
	} }

	Color mainColor = UIConfig.titleTextColor;
	Color subColor = Common.HexToColor("#837058");

	public Transform hostPanelJoint_T;
	
	public void Setup(List<Data.GameInvitation> gameInvitations) {
		Refresh(gameInvitations);
		walkInOut = 0f;
	}

	/// <summary>
	/// Invitations whose target is not in ownedFriends are skipped, so fewer names than invitations
	/// can appear. The names are joined with the translated separator.
	/// </summary>
	public void Refresh(List<Data.GameInvitation> gameInvitations) {
		if(gameInvitations != null) {
			nameLabel.SetText("@ui.teamMatch.room.name#@name#" + Game.runtimeData.user.name + "#").Commit();

			hostPanelJoint_T.gameObject.SetActive(true);
			List<string> names = new List<string>();
			foreach(var invitation in gameInvitations) {
				if(Game.runtimeData.ownedFriends.ContainsKey(invitation.targetSearchKey)) {
					names.Add(Game.runtimeData.ownedFriends[invitation.targetSearchKey].name);
				}
			}
			subTitle.SetText("@ui.teamMatch.host.description#@names#" + string.Join(Translate.T("ui.teamMatch.host.description.separator"), names.ToArray()) + "#").Commit();
		} else {
			string ownerName = string.Empty;
			// When the masterName property is missing, ownerName falls back to an empty string.
			MultiplayController.TryGetRoomStringProperty("masterName", out ownerName, string.Empty);

			nameLabel.SetText("@ui.teamMatch.room.name#@name#" + ownerName + "#").Commit();
			hostPanelJoint_T.gameObject.SetActive(false);
		}
	}
	
	public override void OnWalkInOut(float offset) {
		base.OnWalkInOut(offset);
		walkInOut = offset;
	}

	/// <summary>
	/// Multiplies both label colors by an alpha of value, so 0 hides the text and 1 shows the base
	/// colors.
	/// </summary>
	public float walkInOut {
		set {
			spritesAlpha = value;

			var color = new Color(1f, 1f, 1f, value);
			nameLabel.SetColor(mainColor * color).Commit();
			subTitle.SetColor(subColor * color).Commit();
		}
	}
}
