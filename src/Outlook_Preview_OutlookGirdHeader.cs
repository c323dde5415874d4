/*
 * Shows a title label above the outlook grid, filled with the current character's name and the
 * selected part, and slides it in and out horizontally. Create loads the prefab under the
 * selection panel's header container and stores the panel and position before Setup runs, because
 * Refresh reads the position. Setup builds the label, parks the joint at x 720 and fades
 * everything out, ready for a later WalkIn. OnWalkInOut only sets alpha, while the walk methods
 * only tween mainJoint_T's x before passing timing to the base walk calls.
 */
using UnityEngine;

public class Outlook_Preview_OutlookGirdHeader : UIComponent
{
    Outlook_Preview_SelectionPanel parentPanel;
    OutlookPosition currentOutlookPosition;

    public Transform mainJoint_T;
    public Transform titleLabelContainer_T;

    Label titleLabel;

    /// <summary>
    /// Captured once; fades keep these RGB values and replace only the alpha.
    /// </summary>
    Color mainColor = UIConfig.titleTextColor;

    #region Setup
    public static Outlook_Preview_OutlookGirdHeader Create(Outlook_Preview_SelectionPanel parentPanel, OutlookPosition position)
    {
        var panel = PrefabLoader.Load<Outlook_Preview_OutlookGirdHeader>(PrefabID.Outlook_Preview_OutlookGirdHeader_Prefab, parentPanel.outlookGridHeaderContainer_T);
        panel.parentPanel = parentPanel;
        panel.currentOutlookPosition = position;

        panel.Setup();

        return panel;
    }
    void Setup()
    {
        Refresh();
        // Matches the 720 starting value of the WalkIn tween, so the slide begins where the header
        // already sits.
        mainJoint_T.localPosition = new Vector3(720f, 0, 0);

        // Needs titleLabel to exist, so Refresh has to run first.
        OnWalkInOut(0);
    }
    #endregion

    #region Refresh
    public void Refresh()
    {
        // The label is built once, and later Refresh calls only rewrite its text.
        if(titleLabel == null)
        {
            titleLabel = Label.Create(titleLabelContainer_T)
                .SetSize(6.5f)
                .SetTextAnchor(TextAnchor.LowerCenter)
                .SetColor(mainColor);
        }        

       titleLabel.SetText(string.Format("@ui.outlook.grid.title#@name#{0}#@part#{1}",
           Game.runtimeData.user.currentCharacter.name,
           Common.OutlookPosition2Name(currentOutlookPosition))).Commit();
    }
    #endregion

    #region Animation
    public override void OnWalkInOut(float offset)
    {
        // Eased so that 0 is fully transparent and 1 fully opaque, with an ease-in-out curve in
        // between.
        offset = Easing.EaseInOutCubic(0f, 1f, offset);

        spritesAlpha = offset;

        titleLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, offset)).Commit();
    }

    public override void WalkIn(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) =>
        {
            float x = Easing.EaseInOutCubic(720f, 0f, offset);
            mainJoint_T.localPosition = new Vector3(x, 0, 0);
        });

        base.WalkIn(onComplete, time);
    }

    public override void WalkOut(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) =>
        {
            // Leaves toward the left, ending 300 units left of rest.
            float x = Easing.EaseInOutCubic(0f, -300f, offset);
            mainJoint_T.localPosition = new Vector3(x, 0, 0);
        });

        base.WalkOut(onComplete, time);
    }

    /// <summary>
    /// Slides right from 0 to 500 instead of left, yet finishes through base.WalkOut so onComplete
    /// and the fade still behave as a walk-out.
    /// </summary>
    public void WalkInBack(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) =>
        {
            float x = Easing.EaseInOutCubic(0f, 500f, offset);
            mainJoint_T.localPosition = new Vector3(x, 0, 0);
        });

        base.WalkOut(onComplete, time);
    }

    #endregion
}
