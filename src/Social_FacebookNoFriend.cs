/*
 * Empty-state panel for the Facebook friend list. Setup creates a message label plus an invite
 * title and description, each only once. The drawOrder setter puts every created label 30 above
 * the sprites. Taps are ignored here, because the owning panel compares facebookAppRequestButton
 * itself.
 */
using UnityEngine;

public class Social_FacebookNoFriend : UIComponent {
	public Transform mainJoint_T;
	public Transform facebookAppRequestContainer_T;
	public Button facebookAppRequestButton;

	private Color mainTextColor = Common.HexToColor("#ffffff");
	private Color titleColor = Common.HexToColor("#ffdd76");
	private Label[] labels =  new Label[10];

	/// <summary>
	/// Each label is built only if its slot is empty, so repeat calls do not duplicate them. Slot 2
	/// is left unused.
	/// </summary>
	public void Setup() {
		if(labels[0] == null) {
			labels[0] = AddLabel(mainJoint_T).SetPosition(0.0f, -40.0f).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainTextColor).SetBold(true).SetText($"@ui.social.facebook.list.empty").SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
		}

		if(labels[1] == null) {
			// The title sits at y -60 anchored lower-center, and the description starts at y -70
			// anchored upper-center. This leaves a 10-unit gap between them.
			labels[1] = AddLabel(facebookAppRequestContainer_T).SetPosition(0.0f, -60.0f).SetSize(7.5f).SetTextAnchor(TextAnchor.LowerCenter).SetColor(titleColor).SetBold(true).SetText($"@ui.social.nofriend.facebookshare.title").SetShadow(AnchorIds.BOTTOM_RIGHT).SetBorder(true).Commit();
		}


		if(labels[3] == null) {
			// The description wraps at 280 so it stays within the invite container.
			labels[3] = AddLabel(facebookAppRequestContainer_T).SetPosition(0.0f, -70.0f).SetSize(5.2f).SetTextAnchor(TextAnchor.UpperCenter).SetColor(mainTextColor).SetWordWarp(280).SetText($"@ui.social.nofriend.facebookshare.description").Commit();
		}
	}

	public int drawOrder {
		set {
			spritesDrawOrder = value;

			for(var i=0; i<labels.Length; i++) {
				if(labels[i] != null) {
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}

	/// <summary>
	/// This slides mainJoint_T along x, easing between 720 and 0 by offset.
	/// </summary>
	public override void OnWalkInOut(float offset) {
 		this.mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720.0f, 0.0f, offset), 0.0f, 0.0f);
	}

	public override void OnButtonTap(Button button) {
	}
}
