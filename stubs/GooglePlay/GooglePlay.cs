// Stand-in for the Google Play / Android native plugin: sign-in never connects (so no achievement is unlocked), the rate-us dialog answers "remind me later", and the expansion file is the game's data folder.
using System;
using UnityEngine;

public enum GP_ConnectionResultCode { SUCCESS, CANCELED }

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum AndroidDialogResult { RATED, REMIND }

public class GooglePlayerTemplate { }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static Action ActionPlayerConnected;
    public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static GPConnectionState state { get { return GPConnectionState.STATE_DISCONNECTED; } }

    void Awake() { DontDestroyOnLoad(gameObject); }

    /// <summary>There are no Play services here: the request gets no answer.</summary>
    public void connect() { }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    /// <summary>Null: nobody is signed in.</summary>
    public GooglePlayerTemplate player { get { return null; } }

    void Awake() { DontDestroyOnLoad(gameObject); }

    public void ShowAchievementsUI() { }
    public void ShowLeaderBoardsUI() { }
    public void UnlockAchievement(string achievementName) { }
}

public class AndroidRateUsPopUp : MonoBehaviour
{
    public Action<AndroidDialogResult> ActionComplete = delegate { };

    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        return new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
    }

    /// <summary>On its first frame the dialog is answered "later" and goes away.</summary>
    void Start()
    {
        ActionComplete(AndroidDialogResult.REMIND);
        Destroy(gameObject);
    }
}

public static class GooglePlayDownloader
{
    public static string GetExpansionFilePath() { return EngineHost.ResourcesPath; }

    /// <summary>The data are already in the folder, so the main file is found there.</summary>
    public static string GetMainOBBPath(string expansionFilePath) { return expansionFilePath; }

    public static void FetchOBB() { }
}
