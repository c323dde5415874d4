/*
 * Shows a row of icon buttons, one per outlook position, with the current one highlighted, and
 * reports a newly tapped position through a callback. Create stores the starting position and
 * callback before Setup builds the icons, applies the highlight and hides the panel at offset 0
 * for a later walk-in. A tap that matches an icon goes through OnPositionChange, which ignores
 * repeats and refreshes the highlight before notifying the owner. OnWalkInOut slides the panel up
 * from below and fades the icons together.
 */
using UnityEngine;
using System.Collections.Generic;

public class Outlook_Preview_PositionPanel : UIComponent
{
    static float iconMargin = 10f;

    OutlookPosition currentPosition;

    System.Action<OutlookPosition> onPositionChanged;

    public Transform mainJoint_T;
    public Transform subJoint_T;

    Dictionary<OutlookPosition, OutlookTypeIcon> typeButtons;

    #region Setup
    public static Outlook_Preview_PositionPanel Create(Transform parentTransform, OutlookPosition currentPosition, System.Action<OutlookPosition> onPositionChanged)
    {
        var panel = PrefabLoader.Load<Outlook_Preview_PositionPanel>(PrefabID.Outlook_Preview_PositionPanel_Prefab, parentTransform);

        panel.currentPosition = currentPosition;
        panel.onPositionChanged = onPositionChanged;

        panel.Setup();

        return panel;
    }

    public OutlookPosition position
    {
        get { return currentPosition;   }
    }

    void Setup()
    {
        SetupUIs();
        Refresh();

        OnWalkInOut(0);
    }

    void SetupUIs()
    {
        typeButtons = new Dictionary<OutlookPosition, OutlookTypeIcon>();
        // NONE gets an icon of its own and is reported like any other position when chosen.
        typeButtons.Add(OutlookPosition.NONE, OutlookTypeIcon.Create(subJoint_T, 0.8f));
        typeButtons.Add(OutlookPosition.UPPER, OutlookTypeIcon.Create(subJoint_T, 0.8f));
        typeButtons.Add(OutlookPosition.LOWER, OutlookTypeIcon.Create(subJoint_T, 0.8f));
        typeButtons.Add(OutlookPosition.ACCESSORIE, OutlookTypeIcon.Create(subJoint_T, 0.8f));
        typeButtons.Add(OutlookPosition.EFFECT, OutlookTypeIcon.Create(subJoint_T, 0.8f));
        
        int count = 0;
        // Icons are spaced 90 units apart, in the order the dictionary enumerates them.
        foreach(var keyValue in typeButtons)
        {
            keyValue.Value.localX = count * 90f;
            count++;
        }

        // Centres the row: five icons span x 0..360, and -(5*90)/2+45 = -180 shifts them to
        // -180..180.
        subJoint_T.localPosition = new Vector3(-(count * 90f) / 2f + 45f, 0f, 0f);
    }
    #endregion

    #region Refresh
    public void Refresh()
    {
        foreach(var keyValue in typeButtons)
        {
            keyValue.Value.Setup(keyValue.Key, currentPosition == keyValue.Key, 1);
        }
    }
    #endregion

    #region Button event
    /// <summary>
    /// Only a button that is one of the icons changes the position; the base handler still runs for
    /// every tap.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        foreach(var keyValue in typeButtons)
        {
            if(button == keyValue.Value)
            {
                OnPositionChange(keyValue.Key);
            }
        }

        base.OnButtonTap(button);
    }
    #endregion

    public void OnPositionChange(OutlookPosition position)
    {
        // Tapping the already selected icon does nothing and fires no callback.
        if(position != currentPosition)
        {
            currentPosition = position;
            Refresh();

            // Runs after Refresh, so the highlight already shows the new position when the owner
            // reacts.
            onPositionChanged(position);
        }
    }

    #region Animation
    public override void OnWalkInOut(float offset)
    {
        offset = Easing.EaseInOutCubic(0f, 1f, offset);

        // At offset 0 the panel sits 300 units below rest with transparent icons; at 1 it is in
        // place and opaque.
        mainJoint_T.localPosition = new Vector3(0f, -300f * (1f - offset), 0f);

        foreach(var keyValue in typeButtons)
        {
            keyValue.Value.color = new Color(1f, 1f, 1f, 1f * offset);
        }
    }
    #endregion
}
