// Stand-in for Prime31's Play Game Services plug-in: sign-in never succeeds (authenticationFailedEvent is raised), the other calls are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class PlayGameServices
    {
        public static void authenticate()
        {
            Debug.Log("PlayGameServices.authenticate: no Play Game Services here");
            // The failure is raised synchronously inside authenticate, so a handler must be
            // subscribed before the call. The plug-in raises its events later, from its callbacks.
            GPGManager.RaiseAuthenticationFailed("Play Game Services is not available");
        }

        public static bool isSignedIn()
        {
            Debug.Log("PlayGameServices.isSignedIn: false");
            return false;
        }

        public static void reloadAchievementAndLeaderboardData()
        {
            Debug.Log("PlayGameServices.reloadAchievementAndLeaderboardData");
        }

        public static List<GPGAchievementMetadata> getAllAchievementMetadata()
        {
            Debug.Log("PlayGameServices.getAllAchievementMetadata: none");
            return new List<GPGAchievementMetadata>();
        }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            Debug.Log("PlayGameServices.unlockAchievement " + achievementId);
        }

        public static void incrementAchievement(string achievementId, int numSteps)
        {
            Debug.Log("PlayGameServices.incrementAchievement " + achievementId + " " + numSteps);
        }

        public static void submitScore(string leaderboardId, long score, string scoreTag)
        {
            Debug.Log("PlayGameServices.submitScore " + leaderboardId + " " + score);
        }

        public static void showAchievements()
        {
            Debug.Log("PlayGameServices.showAchievements");
        }

        public static void showLeaderboards()
        {
            Debug.Log("PlayGameServices.showLeaderboards");
        }
    }

    public class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        /// <summary>
        /// Only authenticationFailedEvent is ever raised here; the plug-in also reports the other
        /// results.
        /// </summary>
        public static event Action<string> reloadDataForKeySucceededEvent;
        public static event Action<string> reloadDataForKeyFailedEvent;
        public static event Action<string, string> unlockAchievementFailedEvent;
        public static event Action<string, string> incrementAchievementFailedEvent;
        public static event Action<string, string> submitScoreFailedEvent;

        internal static void RaiseAuthenticationFailed(string error)
        {
            if (authenticationFailedEvent != null)
            {
                authenticationFailedEvent(error);
            }
        }
    }

    public class GPGAchievementMetadata
    {
        public string achievementId;
        public int completedSteps;
        public int numberOfSteps;
        public int state;
        public int type;
    }
}
