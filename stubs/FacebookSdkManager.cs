// Stand-in for the game's wrapper of Facebook's analytics SDK, a service that is not rebuilt:
// each event is written to the log, and nothing is sent anywhere.
using UnityEngine;

public static class FacebookSdkManager
{
    public static void LogEvent(string eventName, int value) => Debug.Log("Analytics " + eventName + ": " + value);

    public static void LogCompletedTutorialEvent(string eventName, bool success) => Debug.Log("Analytics " + eventName + ": " + success);

    public static void LogAchievedLevelEvent(string level) => Debug.Log("Analytics AchievedLevel: " + level);
}
