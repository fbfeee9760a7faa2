/*
 * Keeps one persistent MonoBehaviour that checks Firebase dependencies on Start and, when they are
 * available, turns on Analytics collection and sets session timing. A static instance field points
 * at the first component to wake. The isReady flag is set only by the asynchronous check, and it
 * gates the event-sending methods, so calls made before the check finishes, or after it fails, log
 * nothing. The string constants hold event names for callers to pass to SendLogEvent.
 */
using UnityEngine;
using System;
using Demo.Scripts;

using Newtonsoft.Json;

using Firebase;
using Firebase.Analytics;

public class MyFirebase : MonoBehaviour
{

    private static bool created = false;
    private bool isReady;

    // Use this for initialization
    private void Awake()
    {
        // Only the first component to wake sets instance and is kept across scene loads; the
        // static flag stays true for the rest of the run.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
    }


    void Start()
    {
        // The check completes asynchronously, so isReady stays false until this continuation runs,
        // and events sent before then are dropped.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var ts = task.Result;
            if (ts == Firebase.DependencyStatus.Available)
            {
                isReady = true;
                DEBUG.Log(TAG, "Set a flag here indiciating that Firebase is ready to use by your application");
                InitializeFirebase();
            } else
            {
                isReady = false;
                DEBUG.LogError(TAG, String.Format("Could not resolve all Firebase dependencies: {0}", ts));
                // Firebase Unity SDK is not safe to use here.
            }
        });
        
    }

    void InitializeFirebase()
    {
       
        DEBUG.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        
        // Ten seconds: the TimeSpan is built as 0 hours, 0 minutes, 10 seconds.
        FirebaseAnalytics.SetMinimumSessionDuration(new System.TimeSpan(0, 0, 10));
        // Set session timeout duration to 30 minutes
        FirebaseAnalytics.SetSessionTimeoutDuration(new System.TimeSpan(0, 30, 0));
    }

    public void SendLogEvent(string nameEvent)
    {
        // Events are skipped silently while the dependency check has not succeeded.
        if (isReady == true)
        {
            FirebaseAnalytics.LogEvent(nameEvent);
            DEBUG.Log(TAG, nameEvent);
        }
    }
    public void SendEventAppOpen()
    {
        if (isReady == true)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
        }
    }


    /// <summary>
    /// Assigned in Awake; it stays null until a component has woken.
    /// </summary>
    public static MyFirebase instance = null;
    String TAG = "MyFirebase";

    public const string START_TAB_MODE = "START_TAB_MODE";
    public const string START_DRAG_MODE = "START_DRAG_MODE";


    public const string CHALLENGE_DAILY_ACTIVE = "CHALLENGE_DAILY_ACTIVE";
    public const string CHALLENGE_HIGHT_SCORE = "CHALLENGE_HIGHT_SCORE";
    public const string CHALLENGE_PERFECTS_CLEAN = "CHALLENGE_PERFECTS_CLEAN";
    public const string CHALLENGE_PERFECTS_CHAIN = "CHALLENGE_PERFECTS_CHAIN";
    public const string CHALLENGE_CRAZY_HOOP = "CHALLENGE_CRAZY_HOOP";
    public const string CHALLENGE_SMASH_DUNK = "CHALLENGE_SMASH_DUNK";
    public const string CHALLENGE_HANGING_BALL = "CHALLENGE_HANGING_BALL";
    public const string CHALLENGE_BEHIND_HOOP = "CHALLENGE_BEHIND_HOOP";

    public const string REMOVE_ADS = "REMOVE_ADS";
    public const string SECOND_CHANCE_AND_REMOVE = "SECOND_CHANCE_AND_REMOVE";

    public const string BUY_1000_STAR = "BUY_1000_STAR";
    public const string BUY_PACKAGE_SUPER_HERO = "BUY_PACKAGE_SUPER_HERO";
    public const string BUY_PACKAGE_KING_FLAT = "BUY_PACKAGE_KING_FLAT";
    public const string BUY_PACKAGE_YUMMY_FRUIT = "BUY_PACKAGE_YUMMY_FRUIT";
    public const string BUY_PACKAGE_SPECIAL = "BUY_PACKAGE_SPECIAL";

}
