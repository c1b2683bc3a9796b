using UnityEngine;

using System.Collections.Generic;
using Prime31;

namespace Evlelia
{
    //-------------------------------------------------------------
    /// <summary>
    /// GPGManager wrapper.
    /// </summary>
    public class GameServicesManager : Task
    {
        public const string LEADER_BOARD_ID_IOS = "shopmode_ranking";
        public const string LEADER_BOARD_ID_ANDROID = "LEADERBOARD_ID_PLACEHOLDER";

        /// <summary>
        /// The previous status of the Gpg services connection.
        /// </summary>
        private ConnectStatus f_status = ConnectStatus.None;
        
        /// <summary>
        /// Meta-data for all achievements defined in the Developer Console.
        /// </summary>
        private List<GPGAchievementMetadata> f_achievements = null;


        //-------------------------------------------------------------
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameServicesManager() { }

        //-------------------------------------------------------------
        /// <summary>
        /// This function will be called after the MonoBehaviour has been created.
        /// </summary>
        public override void OnAwake()
        {
            // Handlers are added once per instance and must match the removals in OnDestroy, or
            // the static plugin events keep calling a destroyed object.
            base.OnAwake();

            // listen to all the events so we can log them
            GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
            GPGManager.authenticationFailedEvent += authenticationFailedEvent;
            GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
            GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
            GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
            GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
            GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
            GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// This function is called when the MonoBehaviour will be destroyed 
        /// </summary>
        public override void OnDestroy()
        {
            // Removing every handler keeps the static plugin events from holding this instance
            // after it is destroyed.
            base.OnDestroy();

            // remove all the event handlers
            GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
            GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
            GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
            GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
            GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
            GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
            GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
            GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
        }
        
        //-------------------------------------------------------------
        /// <summary>
        /// Connects to the Google Play Game services.
        /// </summary>
        public void Connection()
        {
            // Connecting is left only through the plugin events registered in OnAwake, so
            // IsSuccess and IsError both stay false until one of them fires.
            f_status = ConnectStatus.Connecting;

            // turn on logging
            PlayGameServices.enableDebugLog(true);

            // authenticate the user with Google Play Games. This will set up a silent sign in and register the user with the games API.
            PlayGameServices.authenticate();
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Signs out of Google Play Game services for the user.
        /// </summary>
        public void SignOut()
        {
            // No sign-out event is registered, so the status stays Connecting after a sign-out
            // unless some other event fires later.
            f_status = ConnectStatus.Connecting;

            // turn on logging
            PlayGameServices.enableDebugLog(true);

            PlayGameServices.signOut();
        }

        
        //-------------------------------------------------------------
        /// <summary>
        /// Gets the name of the current player.
        /// </summary>
        /// <returns>The current player name.</returns>
        public string GetPlayerName()
        {
            // A null local player, as when no one is signed in, gives an empty name.
            GPGPlayer player = PlayGameServices.getLocalPlayerInfo();
            return (player != null) ? player.name : string.Empty;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Determines whether a player is signed in now.
        /// </summary>
        /// <returns><c>true</c> if the players signed in; otherwise, <c>false</c>.</returns>
        public bool IsPlayerActive()
        {
            return PlayGameServices.isSignedIn();
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Loads the leader board.
        /// </summary>
        public void LoadLeaderboard()
        {
        }

        /// <summary>
        /// Reports the leader board score.
        /// </summary>
        /// <param name="score">Score.</param>
        public void ReportScore(int score, string leaderboardID)
        {
            // The int overload widens to long so both overloads go through the same submission
            // path.
            ReportScore((long)score, leaderboardID);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Reports the leader board score.
        /// </summary>
        /// <param name="score">Score.</param>
        public void ReportScore(long score, string leaderboardID)
        {
            // The status is reset so that IsSuccess and IsError reflect this submission once its
            // plugin event arrives.
            f_status = ConnectStatus.Connecting;
            // Score and leaderboard id are passed through unchecked; the empty string is sent as
            // the third argument.
            PlayGameServices.submitScore(leaderboardID, score, string.Empty);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Shows the leader board screen.
        /// </summary>
        public void ShowLeaderboard(LeaderboardTimeScope timeScore = LeaderboardTimeScope.AllTime, string leaderboardID = LEADER_BOARD_ID_ANDROID)
        {
            // A null or empty id opens the list of all leaderboards instead of a single board.
            if ((leaderboardID == string.Empty) ||
                (leaderboardID == null))
            {
                PlayGameServices.showLeaderboards();
            }
            else
            {
                PlayGameServices.showLeaderboard(leaderboardID);
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Reports achievement progress. Single-step achievements are unlocked; for incremental achievements
        /// only the delta to the known completed steps is sent.
        /// </summary>
        public void ReportAchievement(string achievementId, int maxValue, int currentValue, bool completionNotification = true)
        {
            // Set before reporting; the plugin success or failure event moves it to Success or
            // Failed.
            f_status = ConnectStatus.Connecting;

            // The metadata list is fetched once and cached; if the fetch returns null, nothing is
            // reported and the next call tries again.
            if (f_achievements == null)
            {
                f_achievements = PlayGameServices.getAllAchievementMetadata();
            }

            if (f_achievements != null)
            {
                // A maxValue of 0 or 1 is treated as a single-step achievement and unlocked
                // outright; currentValue is ignored on this path.
                if (maxValue <= 1)
                {
                    PlayGameServices.unlockAchievement(achievementId, completionNotification);
                }
                else
                {
                    // An id missing from the metadata sends nothing and leaves the status at
                    // Connecting.
                    foreach(var metadata in f_achievements)
                    {
                        if (metadata.achievementId == achievementId)
                        {
                            // Only forward progress is sent. If the cached steps already reach
                            // currentValue, nothing goes to the service, and the status is set to
                            // Success at once because no plugin event will follow.
                            if (metadata.completedSteps < currentValue)
                            {
                                // Delta from the cached steps, e.g. cached 3, current 7, max 10
                                // gives sub 4, and the cache moves to 7.
                                int sub = currentValue - metadata.completedSteps;
                                // The cached metadata is advanced locally so that repeated calls
                                // with the same currentValue send no further increments.
                                metadata.completedSteps += sub;
                                // The cache is capped at maxValue, e.g. cached 8, current 12, max
                                // 10 gives sub 4 and a cache of 10.
                                if (metadata.completedSteps > maxValue)
                                {
                                    metadata.completedSteps = maxValue;
                                }

                                Debug.Log("Report Achievement ==> [ " + achievementId + " ]   :   " + metadata.completedSteps + ",    " + sub + " / " + maxValue);

                                // sub is always positive here, so the clamp only caps it at
                                // maxValue; the amount sent is still the raw delta, not the capped
                                // cache difference.
                                PlayGameServices.incrementAchievement(achievementId, Mathf.Clamp(sub, 0, maxValue));
                            }
                            else
                            {
                                f_status = ConnectStatus.Success;
                            }
                        }
                    }
                }
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Shows the achievements UI.
        /// </summary>
        public void ShowAchievement()
        {
            PlayGameServices.showAchievements();
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Send a request to get achievements.
        /// </summary>
        public void SendGetAchievement()
        {
        }
        
        //-------------------------------------------------------------
        /// <summary>
        /// Returns whether the request was transmitted or not.
        /// </summary>
        public bool IsGetAchievementSending()
        {
            return false;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Returns whether the request has failed.
        /// </summary>
        public bool IsGetAchievementFailed()
        {
            return false;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Gets the achievements.
        /// </summary>
        /// <returns>List of achievements.</returns>
        public List<GPGAchievementMetadata> GetAchievement()
        {
            // Fetches fresh metadata each time; this list is separate from the cache that
            // ReportAchievement advances.
            return PlayGameServices.getAllAchievementMetadata();
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Retrieves the score of the ranking.
        /// </summary>
        public void RetrieveScore()
        {
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Determines whether this instance is error.
        /// </summary>
        /// <returns><c>true</c> if this instance is error; otherwise, <c>false</c>.</returns>
        public bool IsError()
        {
            if (f_status == ConnectStatus.Failed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Determines whether the completion has succeeded.
        /// </summary>
        /// <returns><c>true</c> if this instance is success; otherwise, <c>false</c>.</returns>
        public bool IsSuccess()
        {
            if (f_status == ConnectStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Plugin Events
        private void authenticationSucceededEvent(string param)
        {
            // Every plugin event writes the same shared status, so with several requests in flight
            // the last event to arrive decides the result.
            f_status = ConnectStatus.Success;
            Debug.Log("authenticationSucceededEvent: " + param);
        }
        
        private void authenticationFailedEvent(string error)
        {
            f_status = ConnectStatus.Failed;
            Debug.Log("authenticationFailedEvent: " + error);
        }

        private void submitScoreFailedEvent(string leaderboardId, string error)
        {
            f_status = ConnectStatus.Failed;
            Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
        }
        
        private void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> param)
        {
            f_status = ConnectStatus.Success;
            Debug.Log("submitScoreSucceededEvent. leaderboardId: " + leaderboardId);
        }
        
        private void unlockAchievementFailedEvent(string achievementId, string error)
        {
            f_status = ConnectStatus.Failed;
            Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
        }
        
        private void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
        {
            f_status = ConnectStatus.Success;
            Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
        }

        private void incrementAchievementFailedEvent(string achievementId, string error)
        {
            f_status = ConnectStatus.Failed;
            Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
        }
        
        private void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
        {
            f_status = ConnectStatus.Success;
            Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
        }
        #endregion

        //-------------------------------------------------------------
        enum ConnectStatus
        {
            /// <summary>
            /// Connecting counts as neither success nor error, so callers polling IsSuccess and
            /// IsError treat it as pending.
            /// </summary>
            None = 0,
            Connecting,
            Success,
            Failed,
        }
    }
}
