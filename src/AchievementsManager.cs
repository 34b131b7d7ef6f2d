/*
 * Tracks whether the player canceled Google Play sign-in and gates achievement unlocks on it.
 * Awake subscribes to connection events and schedules a connection attempt one second later, which
 * is skipped once a cancel has been stored in PlayerPrefs. Connection callbacks rewrite that
 * stored flag, and ReportAchievement reads the same flag.
 */
using UnityEngine;

public class AchievementsManager : SceneSingleton<AchievementsManager>
{
    public const string REQUESTED_CONNECT_REFUSED = "PREFS_REQUESTED_CONNECT_REFUSED";

    public static AchievementsManager Instance
    {
        get
        {
            return (AchievementsManager)mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    // Use this for initialization
    public void Awake()
    {
        Init();
        Instance = this;
    }

    public void Init()
    {
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnection;
        GooglePlayConnection.ActionConnectionResultReceived += OnPlayerConnectionResult;

        // Invoke finds the method by its name string, so renaming OnConnect stops the delayed
        // connection attempt without any compile error.
        Invoke("OnConnect", 1f);
    }

    // handles any connection at first access
    private void OnConnect()
    {
        bool requestedAlready = PlayerPrefs.GetInt(REQUESTED_CONNECT_REFUSED, 0) == 1;
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            OnPlayerConnected();

        if (!requestedAlready)
        {
            Debug.Log("GP - Init started");
            GooglePlayConnection.instance.connect();
        }
    }

    void OnPlayerConnected()
    {
        Debug.Log("GP - OnPlayerConnected");
    }

    void OnPlayerSignIn()
    {
        Debug.Log("GP - OnPlayerSignIn");
    }

    void OnPlayerSignFailed()
    {
        Debug.Log("GP - OnPlayerSignFailed");
    }

    void OnPlayerConnection()
    {
        Debug.Log("GP - OnPlayerConnection");
        PlayerPrefs.SetInt(REQUESTED_CONNECT_REFUSED, 0);
    }

    void OnPlayerConnectionResult(GooglePlayConnectionResult result)
    {
        // Only CANCELED stores 1. Errors and success store 0, so the next scheduled OnConnect
        // still calls connect after a failed attempt.
        if (result.code == GP_ConnectionResultCode.CANCELED)
            PlayerPrefs.SetInt(REQUESTED_CONNECT_REFUSED, 1);
        else
            PlayerPrefs.SetInt(REQUESTED_CONNECT_REFUSED, 0);

        Debug.Log("GP - OnPlayerConnectionResult");
    }

    // exposed to other scripts for easy access
    public static void ReportAchievement(string id)
    {
        // A player who canceled sign-in gets no unlocks until a later connection resets the flag
        // to 0.
        if (GooglePlayManager.Instance.player != null && PlayerPrefs.GetInt(REQUESTED_CONNECT_REFUSED, 0) == 0)
        {
            GooglePlayManager.Instance.UnlockAchievement(id);
        }
    }
}
