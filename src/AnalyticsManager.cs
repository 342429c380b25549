/*
 * Forwards named design events, with an optional numeric value, to the GameAnalytics SDK through
 * one shared instance.
 */
using UnityEngine;

    public class AnalyticsManager : MonoBehaviour 
    {
        public static AnalyticsManager instance = null;

        void Awake()
        {
            instance = this;

            // Keeps the instance alive across scene loads so the static reference stays valid.
            DontDestroyOnLoad(this);
        }

        public void SetUserInfo()
        {
        }

        // custom design event
        public void LogDesignEvent(string eventName)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
        }

        public void LogDesignEvent(string eventName, float val)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, val);
        }

    }
