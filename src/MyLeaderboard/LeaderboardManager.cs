/*
 * Opens the leaderboard through Unity's Social API, reached through the static instance that Awake
 * sets.
 */
using UnityEngine;

namespace MyLeaderboard
{
    public class LeaderboardManager : MonoBehaviour
    {
        public static LeaderboardManager instance;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Shows the leaderboard, signing the player in first when needed.
        /// </summary>
        public void OnShowLeaderBoard(bool isShow)
        {
            // A signed-in user sees the UI at once; otherwise Authenticate runs first, and its
            // callback opens the UI only on success or logs a warning.
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate(success =>
                {
                    if (success)
                    {
                        Social.ShowLeaderboardUI();
                    }
                    else
                    {
                        DEBUG.LogWarning("LeaderboardManager", "Sign-in failed");
                    }
                });
            }
        }
    }
}
