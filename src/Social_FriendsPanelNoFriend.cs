/*
 * Shows the empty state of the friends list: a message plus two titled blocks, one for finding
 * friends by search and one for Facebook. Setup only builds labels. The two public buttons are
 * read by Social_FriendsPanel, which handles their taps, since this class's own OnButtonTap does
 * nothing.
 */
using UnityEngine;

public class Social_FriendsPanelNoFriend : UIComponent {
    public Transform mainJoint_T;
    public Transform normalContainer_T;
    public Transform facebookContainer_T;

    public Button emptySearchButton;
    public Button emptyFacebookButton;

    Color mainTextColor = Common.HexToColor("#ffffff");
    Color titleColor = Common.HexToColor("#ffdd76");

    Label[] labels = new Label[10];

    /// <summary>
    /// Each label is built only if its slot is empty, so repeated calls add nothing. Labels 1 and 3
    /// go under the normal container and 2 and 4 under the Facebook container, at matching
    /// positions, so the two blocks mirror each other.
    /// </summary>
    public void Setup() {
        
        if (labels[0] == null) labels[0] = AddLabel(mainJoint_T)
                .SetPosition(0f, -40f)
                .SetSize(5.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(mainTextColor)
                .SetBold()
            .SetText("@ui.social.friend.list.empty")
            .SetShadow()
            .SetBorder()
            .Commit();

        if (labels[1] == null) labels[1] = AddLabel(normalContainer_T)
                .SetPosition(0f, -60f)
                .SetSize(7.5f)
                .SetTextAnchor(TextAnchor.LowerCenter)
                .SetColor(titleColor)
                .SetBold()
            .SetText("@ui.social.nav.friend")
            .SetShadow()
            .SetBorder()
            .Commit();

        if (labels[2] == null) labels[2] = AddLabel(facebookContainer_T)
                .SetPosition(0f, -60f)
                .SetSize(7.5f)
                .SetTextAnchor(TextAnchor.LowerCenter)
                .SetColor(titleColor)
            .SetBold()
            .SetText("@ui.social.nav.facebook")
            .SetShadow()
                .SetBorder()
            .Commit();

        if (labels[3] == null) labels[3] = AddLabel(normalContainer_T)
                .SetPosition(0f, -70f)
                .SetSize(5.2f)
                .SetTextAnchor(TextAnchor.UpperCenter)
                .SetColor(mainTextColor)
                .SetWordWarp(280f)
                .SetText("@ui.social.search.title")
                .Commit();

        if (labels[4] == null) labels[4] = AddLabel(facebookContainer_T)
                .SetPosition(0f, -70f)
                .SetSize(5.2f)
                .SetTextAnchor(TextAnchor.UpperCenter)
                .SetColor(mainTextColor)
                .SetWordWarp(280f)
                .SetText("@ui.social.nofriend.facebook.header")
                .Commit();
    }

    /// <summary>
    /// Sprites take the value and created labels take value + 30. The owner sets 100, which puts
    /// the labels at 130.
    /// </summary>
    public int drawOrder {
        set {
            spritesDrawOrder = value;
            for (int i = 0; i < labels.Length; i++) {
                if (labels[i] != null) {
                    labels[i].drawOrder = value + 30;
                }
            }

        }
    }

    /// <summary>
    /// Same slide as the friends panel: x moves between 720 and 0 with the walk-in offset.
    /// </summary>
    public override void OnWalkInOut(float offset) {

        mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720, 0, offset), 0, 0);
    }

    public override void OnButtonTap(Button button) {
    }

}
