/*
 * Lays out one talent type's icons on a five-by-five grid and links dependent talents with
 * vertical connectors. Reset reads every talent preset and keeps those of the panel's type,
 * placing their icons by display column and row. It then adds a connector from each talent that
 * requires another to the nearest icon above it in the same column, and finally calls Refresh.
 * Touch events select a talent or, on a double tap, ask to add a point, both through callbacks
 * given to Create.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 0090

public class Talent_OverviewPanel : UIComponent
{
	public Transform mainJoint_T;
	public Transform container_T;

	Dictionary<Data.Talent, TalentIcon> talentIcons = new Dictionary<Data.Talent, TalentIcon>();
	public Dictionary<Data.Talent, Talent_IconConnector> talentConnectorDict = new Dictionary<Data.Talent, Talent_IconConnector>();

	Data.Talent.Type talentType;

	Vector2 size;
	float headerHeight;

	System.Action<int> onSelectTalent;
	System.Action<int> onAddPoint;

	int currentSelectedId;

	public static Talent_OverviewPanel Create (Transform parentTransform, Vector2 size, float headerHeight, Data.Talent.Type talentType, System.Action<int> onSelectTalent, System.Action<int> onAddPoint) {
		Talent_OverviewPanel panel = UIComponentPool.Load<Talent_OverviewPanel> (PrefabID.Talent_OverviewPanel_Prefab, parentTransform);
		panel.talentType = talentType;
		panel.onSelectTalent = onSelectTalent;
		panel.onAddPoint = onAddPoint;
		panel.size = size;
		panel.headerHeight = headerHeight;
		panel.Reset ();
		return panel;
	}

	public override void Reset () {
		// Cells split the width left after a 20 margin on each side and the height below the
		// header. With size.x 540 each cell is 100 wide, so column 2 is centered at 200 + 50 + 20
		// = 270.
		float iconContainerWidth = (size.x - 40f) / 5f;
		float iconContainerHeight = (size.y - headerHeight) / 5f;

		talentIcons = new Dictionary<Data.Talent, TalentIcon> ();

		RSProductionData.Get().talentPresets.ToList().ForEach ((TalentPreset talentPreset) => {
			Data.Talent talent = new Data.Talent(talentPreset.id);
			if (talent.type == talentType) {
				TalentIcon talentIcon = TalentIcon.Create (container_T, 0.7f);
				talentIcon.localX = iconContainerWidth * talent.displayCol + iconContainerWidth / 2f + 20f;
				// Rows grow downward as negative y, and row 0 is centered half a cell below the
				// top.
				talentIcon.localY = iconContainerHeight * -talent.displayRow - iconContainerHeight / 2f;
				talentIcon.drawOrder = 20;
				talentIcon.Setup(Game.runtimeData.user.userTalentManager, talent.id);
				talentIcons.Add (talent, talentIcon);
			}
		});

		foreach (var t in talentIcons) {
			if (t.Key.isRequireOtherTalent == true) {
				TalentIcon prevIcon = FindConnectingWith (t.Key);
				if (prevIcon != null) {
					// The length is the vertical gap to the icon above. With cells 100 high, rows
					// 2 and 3 sit at -250 and -350, which gives a connector 100 long placed at the
					// lower icon.
					Talent_IconConnector connector = Talent_IconConnector.Create (container_T, t.Key, prevIcon.localY - t.Value.localY);
					connector.transform.localPosition = t.Value.transform.localPosition;
					talentConnectorDict.Add (t.Key, connector);
				}
			}
		}

		Refresh ();
	}

	/// <summary>
	/// Returns the icon in the same column with the largest row that is still above the given
	/// talent, or null when none is above. For a talent in row 3, icons in rows 0 and 2 yield the
	/// one in row 2.
	/// </summary>
	public TalentIcon FindConnectingWith (Data.Talent talent) {
		TalentIcon icon = null;
		int maxRow = -1;

		foreach (var item in talentIcons) {
			if (item.Key.displayCol == talent.displayCol && item.Key.displayRow < talent.displayRow) {
				if (icon == null || item.Key.displayRow > maxRow) {
					icon = item.Value;
					maxRow = item.Key.displayRow;
				}
			}
		}

		return icon;
	}

	public void Refresh () {
		foreach (var t in talentIcons) {
			t.Value.Refresh (Game.runtimeData.user.userTalentManager, t.Key.id);
		}

		talentConnectorDict.Values.ToList ().ForEach ((Talent_IconConnector connector) => {
			connector.Refresh ();
		});
	}

	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		base.OnButtonEvent (button, buttonEventId, touchEvent);
		if (buttonEventId == ButtonEventId.DOWN || buttonEventId == ButtonEventId.MOVE_OVER) {
			if (button.prefabId == PrefabID.TalentIcon_Prefab) {
				TalentIcon talentIcon = button.GetComponent<TalentIcon> ();
				if (talentIcon != null && talentIcon.talent != null) {
					// The select callback fires only when the touched id differs from the last
					// one, so sliding across a single icon does not repeat it.
					if (currentSelectedId != talentIcon.talent.id) {
						currentSelectedId = talentIcon.talent.id;
						onSelectTalent (talentIcon.talent.id);
					}
				}
			}
		} else if (buttonEventId == ButtonEventId.DOUBLE_TAP) {
			if (button.prefabId == PrefabID.TalentIcon_Prefab) {
				TalentIcon talentIcon = button.GetComponent<TalentIcon> ();
				// Both overview panels receive every button event from the view, so the type check
				// keeps a double tap from adding a point twice.
				if (talentIcon != null && talentIcon.talent != null && talentIcon.talent.type == talentType) {
					onAddPoint (talentIcon.talent.id);
				}
			}
		}
	}

	public override void OnWalkInOut(float offset) {
		talentIcons.Values.ToList ().ForEach ((TalentIcon talentIcon) => {
			talentIcon.alpha = offset;
		});
		talentConnectorDict.Values.ToList ().ForEach ((Talent_IconConnector connector) => {
			connector.alpha = offset;
		});
		base.OnWalkInOut (offset);
	}
}
