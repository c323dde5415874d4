/*
 * Shows a drag view registered as ViewIndex.JEWEL_HOME. It exposes corner and overlay joints and a
 * platform control, and it ignores drag updates.
 */
using UnityEngine;

public class Jewel_View : DragView {

    public Transform leftTopJoint_T;
    public Transform rightTopJoint_T;
    public Transform leftBottomJoint_T;
    public Transform rightBottomJoint_T;
    public Transform overlayJoint_T;

    NavigationPanel navigationPanel;

    public JewelViewPlatformControl jewelPlatformControl;


    protected override ViewIndex _GetViewIndex()
    {
        return ViewIndex.JEWEL_HOME;
    }

    public override void OnDragAreaUpdate(float x, float y)
    {
    }

}
