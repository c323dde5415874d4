/*
 * Screen for the league section. Before it is shown, it asks the server to refresh league data,
 * then builds a navigation bar with three tabs and the main league panel. Each tab only switches
 * the main panel's mode. The back button slides both panels out and then switches to the view
 * stored under "backIndex" in this view's data. Taps and events are dropped while isBusy is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class League_View : View
{
    public Transform contentJoint_T;
    public Transform navgationJoint_T;

    // Components
    NavigationPanel navigationPanel;
    public GameObject mainPanel_Prefab;
    League_Panel mainPanel;

    // For transition
    bool isBusy;

    protected override ViewIndex _GetViewIndex()
    {
        return ViewIndex.LEAGUE;
    }

    public override void OnPreLoading(Action onComplete)
    {
        // Call API for latest roster data
        new API.League.Refresh(() =>
        {
            // Building starts only inside the refresh callback, so onComplete is not reported
            // until the request has answered.
            StartCoroutine(_OnPreLoading(onComplete));
        }).Request(true);
    }

    public IEnumerator _OnPreLoading(Action onComplete)
    {
        // Common module
        navigationPanel = NavigationPanel.Create(navgationJoint_T);

        navigationPanel.Setup(OnBack, new NavButtonSetting[]
        {
            // My League
            new NavButtonSetting(
                "@ui.league.nav.overview", //League Overview
                "UI_Icon_League_MyLeague",
                () => {
                    // These lambdas read mainPanel when a tab is tapped, not when they are
                    // created, so assigning it further down is enough.
                    mainPanel.SwitchMode(League_Panel.Mode.GROUP_LEAGUE);
                },
                0
            ),
            // Top League
            new NavButtonSetting(
                "@ui.league.nav.topPlayers", //Top Players
                "UI_Icon_League_TopPlayers",
                () => {
                    mainPanel.SwitchMode(League_Panel.Mode.TOP_PLAYERS);
                },
                0
            ),
            // Friend Rank
            new NavButtonSetting(
                "@ui.league.nav.friendsRank", //Friends Rank
                "UI_Icon_League_FriendLeague",

                () => {
                    mainPanel.SwitchMode(League_Panel.Mode.FRIENDS);
                },
                0
            ),
        });

        // Create main panel object
        mainPanel = Common.InstantiateAt<League_Panel>(mainPanel_Prefab, transform);
        mainPanel.Setup();

        // Waits one frame before reporting completion to the caller.
        yield return null;

        // Callback        
        onComplete();
    }

    void OnBack()
    {
        mainPanel.WalkOut(null, 0.2f);
        navigationPanel.WalkOut(() =>
        {
            // The view switch is made in the navigation panel's walk-out callback, so it follows
            // the 0.2 second slide.
            ViewIndex index = _viewData.GetParam<ViewIndex>("backIndex");
            ViewController.SwitchView(index);
        }, 0.2f);
    }

    public override void OnWalkedIn()
    {
        navigationPanel.WalkIn(null, 0.2f);
        mainPanel.WalkIn(null, 0.2f);

        base.OnWalkedIn();
    }

    public override void OnButtonTap(Button button)
    {
        base.OnButtonTap(button);

        // The base class still receives the tap before this guard, while OnButtonEvent below
        // checks the guard before anything else.
        if (isBusy) return;

        navigationPanel.OnButtonTap(button);

        if (mainPanel != null)
        {
            mainPanel.OnButtonTap(button);
        }
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (isBusy) return;

        if (mainPanel != null)
        {
            mainPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        }

        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }
}
