// Stand-in for Prime31's Google Play Game Services plug-in (PlayGameServices, GPGManager events,
// GPGPlayer, GPGAchievementMetadata). It starts signed out; authenticate() signs in. Scores and
// achievement progress are kept in memory and each call raises its succeeded event at once. The
// service's own list of achievements holds the ids of the game's GameServiceData sheet (column C,
// from row 3 on; column D is the total steps of an incremental one, marked "◯" in column E).
using System;
using System.Collections.Generic;
using UnityEngine;
using Evlelia;

namespace Prime31
{
	public class GPGPlayer
	{
		public string playerId;
		public string name;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public int totalSteps;
		public int completedSteps;
		/// <summary>0 unlocked, 1 revealed.</summary>
		public int state;
	}

	public static class GPGManager
	{
		public static Action<string> authenticationSucceededEvent;
		public static Action<string> authenticationFailedEvent;
		public static Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static Action<string, string> submitScoreFailedEvent;
		public static Action<string, bool> unlockAchievementSucceededEvent;
		public static Action<string, string> unlockAchievementFailedEvent;
		public static Action<string, bool> incrementAchievementSucceededEvent;
		public static Action<string, string> incrementAchievementFailedEvent;
	}

	public static class PlayGameServices
	{
		/// <summary>
		/// A fixed player in this stub, where Prime31 reports the account that signed in to Google
		/// Play.
		/// </summary>
		private static GPGPlayer f_player = new GPGPlayer { playerId = "local_player", name = "Player" };
		private static bool f_signedIn = false;
		private static Dictionary<string, long> f_scores = new Dictionary<string, long>();
		private static List<GPGAchievementMetadata> f_achievements = null;

		public static void enableDebugLog(bool enabled)
		{
			Debug.Log("PlayGameServices.enableDebugLog " + enabled);
		}

		public static void authenticate()
		{
			// Signs in at once with no account prompt, unlike the plug-in, which runs Google's
			// sign-in flow and reports its result later.
			f_signedIn = true;
			Debug.Log("PlayGameServices.authenticate: signed in as " + f_player.name);
			if (GPGManager.authenticationSucceededEvent != null) GPGManager.authenticationSucceededEvent(f_player.playerId);
		}

		public static void signOut()
		{
			f_signedIn = false;
			Debug.Log("PlayGameServices.signOut");
		}

		public static bool isSignedIn()
		{
			return f_signedIn;
		}

		public static GPGPlayer getLocalPlayerInfo()
		{
			return f_signedIn ? f_player : null;
		}

		public static void submitScore(string leaderboardId, long score, string tag)
		{
			long best;
			if (!f_scores.TryGetValue(leaderboardId, out best) || score > best) f_scores[leaderboardId] = best = score;
			Debug.Log("PlayGameServices.submitScore " + leaderboardId + " " + score + " (best " + best + ")");
			// The report passed here is an empty dictionary, where the plug-in passes the
			// service's score result.
			if (GPGManager.submitScoreSucceededEvent != null) GPGManager.submitScoreSucceededEvent(leaderboardId, new Dictionary<string, object>());
		}

		public static void showLeaderboards()
		{
			// Leaderboard and achievement screens are only logged here, where the plug-in opens
			// the Play Games interface.
			Debug.Log("PlayGameServices.showLeaderboards " + string.Join(", ", f_scores));
		}

		public static void showLeaderboard(string leaderboardId)
		{
			long best;
			Debug.Log("PlayGameServices.showLeaderboard " + leaderboardId + (f_scores.TryGetValue(leaderboardId, out best) ? " best " + best : " no score"));
		}

		public static void showAchievements()
		{
			foreach (var a in Achievements())
			{
				Debug.Log("PlayGameServices.showAchievements " + a.achievementId + " " + (a.state == 0 ? "unlocked" : a.completedSteps + "/" + a.totalSteps));
			}
		}

		/// <summary>A fresh copy of the service's list each call.</summary>
		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			var list = new List<GPGAchievementMetadata>();
			foreach (var a in Achievements())
			{
				list.Add(new GPGAchievementMetadata { achievementId = a.achievementId, totalSteps = a.totalSteps, completedSteps = a.completedSteps, state = a.state });
			}
			return list;
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			GPGAchievementMetadata a = Find(achievementId);
			if (a == null)
			{
				if (GPGManager.unlockAchievementFailedEvent != null) GPGManager.unlockAchievementFailedEvent(achievementId, "unknown achievement");
				return;
			}
			bool newly = a.state != 0;
			a.state = 0;
			a.completedSteps = a.totalSteps;
			Debug.Log("PlayGameServices.unlockAchievement " + achievementId + (newly ? " unlocked" : " already unlocked"));
			if (GPGManager.unlockAchievementSucceededEvent != null) GPGManager.unlockAchievementSucceededEvent(achievementId, newly);
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
			GPGAchievementMetadata a = Find(achievementId);
			if (a == null)
			{
				if (GPGManager.incrementAchievementFailedEvent != null) GPGManager.incrementAchievementFailedEvent(achievementId, "unknown achievement");
				return;
			}
			a.completedSteps = Math.Min(a.completedSteps + numSteps, a.totalSteps);
			bool newly = a.state != 0 && a.completedSteps >= a.totalSteps;
			if (newly) a.state = 0;
			Debug.Log("PlayGameServices.incrementAchievement " + achievementId + " +" + numSteps + " = " + a.completedSteps + "/" + a.totalSteps);
			if (GPGManager.incrementAchievementSucceededEvent != null) GPGManager.incrementAchievementSucceededEvent(achievementId, newly);
		}

		private static GPGAchievementMetadata Find(string achievementId)
		{
			return Achievements().Find(a => a.achievementId == achievementId);
		}

		/// <summary>The service's list, read from the GameServiceData sheet the first time it is there.</summary>
		private static List<GPGAchievementMetadata> Achievements()
		{
			if (f_achievements == null)
			{
				Sheet sheet = new Sheet();
				sheet.LoadAsset("GameServiceData");
				string sheetName = sheet.GetSheetName(0);
				if (sheetName == null) return new List<GPGAchievementMetadata>();
				f_achievements = new List<GPGAchievementMetadata>();
				for (int i = 3; i <= sheet.GetRowMax(sheetName); ++i)
				{
					string id = sheet.GetString(3, i, sheetName);
					if (string.IsNullOrEmpty(id)) continue;
					bool incremental = sheet.GetString(5, i, sheetName) == "◯";
					f_achievements.Add(new GPGAchievementMetadata { achievementId = id, totalSteps = incremental ? sheet.GetInteger(4, i, sheetName) : 0, state = 1 });
				}
			}
			return f_achievements;
		}
	}
}
