/*
 * Builds a navigation bar with a back button and a centered row of option buttons. Setup stores
 * the back callback and the button settings, then creates one NavigationButton per setting and
 * starts the bar hidden. Taps are routed by button guid to the matching setting's action.
 * walkInOut slides the bar up from below and fades it together with its buttons. Setup must run
 * before taps, badge refreshes or walk-in, because they read the arrays it fills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NavigationPanel : UIComponent
{
    [SerializeField]
    public Transform mainJoint_T;
    [SerializeField]
    public Transform selectionJoint_T;

    [SerializeField]
    public tk2dSlicedSprite backgroundSprite;
    [SerializeField]
    public Button backButton;
    [SerializeField]
    public tk2dSprite backButtonSprite;

    private Action onBack;
    private NavButtonSetting[] navButtonSettings;
    private NavigationButton[] navButtons;
    /// <summary>
    /// Bar height; it also sets the back button's offset and the distance the bar slides when
    /// walking in.
    /// </summary>
    float height = 140f;
    /// <summary>
    /// Keyed by each created button's guid and rebuilt by SetupButtons, so only buttons from the
    /// latest Setup trigger actions.
    /// </summary>
    Dictionary<string, Action> buttonActionDict = new Dictionary<string, Action>();

    public static NavigationPanel Create(Transform parent)
    {
        var component = PrefabLoader.Load<NavigationPanel>(PrefabID.NavigationPanel_Prefab, parent);
        return component;
    }

    public void Setup(Action onBack, params NavButtonSetting[] navButtonSettings)
    {
        this.onBack = onBack;
        this.navButtonSettings = navButtonSettings;

        backgroundSprite.dimensions = new Vector2(canvasWidth, height);

        backButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // Puts the back button at the center of a height-sized square at the bar's left end, which
        // is (70, 70) for height 140.
        backButton.localX = height / 2f;
        backButton.localY = height / 2f;

        SetupButtons();

        // Zero puts the bar a full height below its place and fully transparent; this must follow
        // SetupButtons because the setter walks navButtons.
        walkInOut = 0f;
    }

    void SetupButtons()
    {
        navButtons = new NavigationButton[navButtonSettings.Length];
        buttonActionDict = new Dictionary<string, Action>();
        for (int i = 0; i < navButtonSettings.Length; i++)
        {
            navButtons[i] = NavigationButton.Create(selectionJoint_T);
            navButtons[i].localX = 150f * i;
            navButtons[i].Setup(navButtonSettings[i].buttonName, navButtonSettings[i].buttonSpriteName, navButtonSettings[i].badgeCount);
            // Dictionary.Add throws if two buttons ever report the same guid.
            buttonActionDict.Add(navButtons[i].guid, navButtonSettings[i].buttonAction);
        }
        // Centers the row: with canvasWidth 1000 and 3 buttons the joint sits at 500 - 225 = 275,
        // so the buttons sit at 275, 425 and 575.
        selectionJoint_T.localPosition = new Vector3(canvasWidth / 2f - (navButtonSettings.Length * 150f) / 2f, 0f, 0f);
    }

    public void RefreshBadge(int[] badges)
    {
        // A badge array whose length differs from the button count is ignored as a whole.
        if (badges.Length == navButtonSettings.Length)
        {
            for (int i = 0; i < badges.Length; i++)
            {
                RefreshBadge(i, badges[i]);
            }
        }
    }

    public void RefreshBadge(int index, int badge)
    {
        // Indices at or past either array's length are ignored.
        if (index < navButtonSettings.Length && index < navButtons.Length)
        {
            // Keeps the stored setting's count in step with the shown badge.
            this.navButtonSettings[index].badgeCount = badge;
            this.navButtons[index].SetBadge(badge);
        }
    }

    public override void OnButtonTap(Button button)
    {
        if (button == backButton)
        {
            onBack();
        }
        // Checked for every tap, including the back button; taps without an entry or with a null
        // action fall through to the base handler.
        if (buttonActionDict.ContainsKey(button.guid))
        {
            if (buttonActionDict[button.guid] != null)
            {
                buttonActionDict[button.guid]();
            }
        }
        base.OnButtonTap(button);
    }

    public override void OnWalkInOut(float offset)
    {
        walkInOut = offset;
        base.OnWalkInOut(offset);
    }

    public float walkInOut
    {
        set
        {
            // Lerp maps 0 to y = -140 (hidden) and 1 to y = 0; for example, 0.5 puts the bar at y
            // = -70.
            mainJoint_T.transform.localPosition = new Vector3(0f, Mathf.Lerp(-height, 0f, value), 0f);
            spritesAlpha = value;
            foreach (NavigationButton navButton in navButtons)
            {
                if (navButton != null)
                {
                    navButton.walkInOut = value;
                }
            }
        }
    }
}
