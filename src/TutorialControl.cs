/*
 * Stores the furthest tutorial checkpoint reached in PlayerPrefs and answers whether a given
 * checkpoint has been passed.
 */
using UnityEngine;

public class TutorialControl {

  public const string PLAYER_PREF_TUTORIAL_CHECK_POINT_KEY = "PLAYER_PREF_KEY_TUTORIAL_CHECK_POINT";

  public static TutorialCheckPoint GetTutorialCheckPoint() {
    // When nothing has been saved, the checkpoint reads as EMPTY.
    int checkPoint = PlayerPrefs.GetInt(PLAYER_PREF_TUTORIAL_CHECK_POINT_KEY, (int)TutorialCheckPoint.EMPTY);
    return (TutorialCheckPoint)checkPoint;
  }

  public static void SaveTutorialCheckPoint(TutorialCheckPoint checkPoint) {
    PlayerPrefs.SetInt(PLAYER_PREF_TUTORIAL_CHECK_POINT_KEY, (int)checkPoint);
    PlayerPrefs.Save();
  }

  public static bool IsPassed(TutorialCheckPoint checkPoint) {
    // Outside tutorial mode every checkpoint counts as passed. Inside it, any checkpoint at or
    // below the saved one does, which relies on the enum's numeric order.
    if (!isTutorialMode)
      return true;

    TutorialCheckPoint currentCheckPoint = GetTutorialCheckPoint();
    return currentCheckPoint >= checkPoint;
  }

  public static bool isTutorialMode {
    get {
      // With no user loaded, tutorial mode is assumed. Reaching FINISH_ALL ends it whatever the
      // user's flag says.
      if (Game.runtimeData.user == null)
        return true;

      TutorialCheckPoint currentCheckPoint = GetTutorialCheckPoint();

      if (currentCheckPoint >= TutorialCheckPoint.FINISH_ALL)
        return false;

      return Game.runtimeData.user.isTutorial;
    }
  }
}
