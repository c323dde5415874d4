/*
 * Shows a horizontal minimap of race progress and a race timer. Setup creates one locator per
 * match player, keyed by searchKey. Refresh, called repeatedly, slides the panel in the first time
 * the local player is on the track, maps each player's track position onto a 660-unit strip and
 * updates the timer text. AddEvent forwards race events to a player's locator and drops that
 * locator from updates once the player's game ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gameplay_Interface_MiniMapPanel : UIComponent
{
    [HideInInspector]
    public Gameplay_Interface gameplayInterface;

    public Transform mainJoint_T;
    public Transform locationJoint_T;

    public tk2dSprite myLocator;
    private Dictionary<int, Gameplay_Interface_MiniMapPlayerLocator> locators = new Dictionary<int, Gameplay_Interface_MiniMapPlayerLocator>();
    public GameObject locator_Prefab;

    public Transform timerJoint_T;
    private Label _timerLabel;
    private Label timerLabel
    {
        get
        {
            return _timerLabel != null ? _timerLabel : _timerLabel = AddLabel(timerJoint_T).SetColor(new Color(1, 1, 1)).SetSize(6.5f).SetTextAnchor(TextAnchor.UpperRight).SetBorder(true, new Color(0, 0, 0)).SetBold(true);
        }
    }

    public static Gameplay_Interface_MiniMapPanel Create(Gameplay_Interface gameplayInterface)
    {
        var minimapPanel = UIComponentPool.Load<Gameplay_Interface_MiniMapPanel>(PrefabID.Gameplay_Interface_MiniMapPanel_Prefab, gameplayInterface.mainJoint_T);

        minimapPanel.gameplayInterface = gameplayInterface;
        minimapPanel.Setup();

        return minimapPanel;
    }

    private void Setup()
    {
        localY = 0;
        localX = (gameplayInterface.canvasWidth / 2) - 370;
        ForceOut();

        foreach (var player in Data.Match.GetCurrentMatch().players)
        {
            var locator = Common.InstantiateAt<Gameplay_Interface_MiniMapPlayerLocator>(locator_Prefab, locationJoint_T);
            locator.Setup(player);
            // Dictionary.Add throws if two players share a searchKey.
            locators.Add(player.searchKey, locator);
        }
    }

    private bool isShown;
    public void Refresh()
    {
        if (isShown == false && gameplayInterface.me.isOnTrack)
        {
            isShown = true;
            WalkIn(() =>
            {
            }, 0.4f);
        }

        // currentTrackX divided by trackTotalLength gives a progress ratio. Mathf.Lerp clamps it
        // to 0..1, so a ratio of 0.5 puts the marker at 330 and anything past the finish stays at
        // 660.
        float myPosRatio = gameplayInterface.me.currentTrackX / Game.GetActivity().playgroundControl.stage.trackTotalLength;
        myLocator.transform.localPosition = new Vector3(Mathf.Lerp(0f, 660f, myPosRatio), 0, 0);

        foreach (var locator in locators)
        {
            var player = Data.Match.GetCurrentMatch().GetPlayerBySearchKey(locator.Key);
            float posRatio = player.currentTrackX / Game.GetActivity().playgroundControl.stage.trackTotalLength;
            locator.Value.localX = Mathf.Lerp(0f, 660f, posRatio);
            locator.Value.UpdatePosition(player);
        }

        if (Data.Match.GetCurrentMatch() != null && Data.Match.GetCurrentMatch().raceStartTime != null)
        {
            System.TimeSpan timeSpan = Data.Match.GetCurrentMatch().raceStartTime.GetTimeSpanFromNow();
            // Only the minutes and seconds components of the span are shown, plus hundredths taken
            // as milliseconds divided by 10 and floored; for example, 457 ms gives 45.
            timerLabel.SetText(Translate.T("ui.result.timeFormat", "@mins", string.Format("{0:00}", timeSpan.Minutes), "@seconds", string.Format("{0:00}", timeSpan.Seconds), "@milliseconds", string.Format("{0:00}", Mathf.FloorToInt(timeSpan.Milliseconds / 10f)))).Commit();
        }
    }

    public override void OnWalkInOut(float offset)
    {
        // Moves mainJoint_T from y = 200 down to y = 0 as offset goes from 0 to 1.
        mainJoint_T.localPosition = new Vector3(0, Easing.EaseInOutCubic(200f, 0f, offset), 0);

        base.OnWalkInOut(offset);
    }

    public void AddEvent(Data.Player player, MiniMapEvent miniMapEvent)
    {
        if (locators.ContainsKey(player.searchKey))
        {
            locators[player.searchKey].OnEventUpdate(miniMapEvent);
            // After END_GAME the locator is removed, so Refresh no longer moves it and later
            // events for that player are ignored.
            if (miniMapEvent == MiniMapEvent.END_GAME)
            {
                locators[player.searchKey].OnEventUpdate(miniMapEvent);
                locators.Remove(player.searchKey);
            }
        }
    }
}
