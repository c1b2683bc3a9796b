/*
 * Drives the game with Play.Screens scripts and checks the social menu's sign-in state, its
 * service and page buttons, and the mode select's leaderboard buttons. The assertions read s[0] as
 * the calls logged before the first "screen", and each later element as one screen dump followed
 * by the calls logged until the next "screen". The optional callback runs once per script line,
 * which lets a test change static service events or read game state mid-script.
 */
using System;
using Evlelia;
using Prime31;
using Xunit;

public class SocialTests
{
	// Signed in at boot, the player signs out first; a disabled button does nothing.
	[Fact]
	public void TheSocialHubSignsInAndOutAndOpensServicesAndPages()
	{
		string[] s = Play.Screens("wait 300; tap button_sns; wait 60; tap button_google_play_games; wait 20; screen; tap button_achievements_android; wait 10;"
			+ " tap button_m_google_plus; wait 20; screen; tap button_achievements_android; wait 20; tap button_leaderboards_android; wait 20; tap button_facebook; wait 40; screen;"
			+ " tap button_yes; wait 30; tap button_twitter; wait 40; tap button_yes; wait 30; tap button_back; wait 100; screen; quit");
		Assert.Contains("NendAdIcon.Show", s[0]);
		Assert.Contains("PlayGameServices.signOut", s[0]);
		Assert.Contains("/menu_sns/button_m_google_plus/", s[1]);
		Assert.DoesNotContain("button_google_play_games", s[1]);
		Assert.Contains("btn_sns_achievement_google_disabled", s[1]);
		Assert.Contains("btn_sns_leaderboard_google_disabled", s[1]);
		// The achievements tap before this screen hit the disabled button, so no achievements call
		// is logged.
		Assert.DoesNotContain("showAchievements", s[1]);
		Assert.Contains("PlayGameServices.authenticate", s[1]);
		Assert.Contains("/menu_sns/button_google_play_games/", s[2]);
		Assert.Contains("Background (150, 828) btn_sns_achievement_google\n", s[2]);
		Assert.Contains("Background (150, 668) btn_sns_leaderboard_google\n", s[2]);
		Assert.Contains("PlayGameServices.showAchievements " + Work.achievementMetaData[0].achievementId, s[2]);
		Assert.Contains("PlayGameServices.showLeaderboards", s[2]);
		Assert.Contains("/menu_dialog_00/text_00 (320, 628) dialog_text05", s[3]);
		Assert.Contains("OpenURL https://facebook.example/pages/sample-game", s[3]);
		Assert.Contains("OpenURL https://twitter.example/samplegame", s[3]);
		Assert.Contains("NendAdIcon.Hide", s[3]);
		Assert.Contains("/menu_title/button_start/", s[4]);
		Assert.DoesNotContain("menu_sns", s[4]);
	}

	// The service answers the menu's sign-in with a failure: the back key comes back and the menu
	// stays signed out.
	[Fact]
	public void AFailedSignInGivesTheBackKeyBackAndStaysSignedOut()
	{
		Action<string> succeeded = null;
		bool keyWhileWaiting = true;
		try {
			// The per-line callback splits "wait 2; wait 30" so the failure is raised partway
			// through the wait, while sign-in is still pending.
			string[] s = Play.Screens("wait 300; tap button_sns; wait 60; tap button_google_play_games; wait 20; tap button_m_google_plus; wait 2; wait 30; screen; quit", null, line => {
				if (line == "tap button_m_google_plus") {
					succeeded = GPGManager.authenticationSucceededEvent;
					// Swapping the success handler for a sign-out keeps any reported success from
					// leaving the player signed in, so only the failure path is tested.
					GPGManager.authenticationSucceededEvent = id => PlayGameServices.signOut();
				} else if (line == "wait 30") {
					// Read before the failure fires: the back key must be off while sign-in is
					// pending (asserted below).
					keyWhileWaiting = Work.backKeyEnabled;
					GPGManager.authenticationFailedEvent("sign-in cancelled");
				}
			});
			Assert.False(keyWhileWaiting);
			Assert.True(Work.backKeyEnabled);
			Assert.Contains("authenticationFailedEvent: sign-in cancelled", s[0]);
			Assert.Contains("/menu_sns/button_m_google_plus/", s[1]);
			Assert.Contains("btn_sns_achievement_google_disabled", s[1]);
			Assert.False(PlayGameServices.isSignedIn());
		} finally {
			// The success handler is static, so it is restored even when an assertion throws.
			if (succeeded != null) GPGManager.authenticationSucceededEvent = succeeded;
		}
	}

	/// <summary>
	/// Each search starts where the previous id was found, so the ids must appear in array order.
	/// For ids [a, b] with a found at 120, b is searched from 120 on; a missing id gives -1 and
	/// fails with that id as the message.
	/// </summary>
	static void AssertShownInOrder(string[] ids, string shown)
	{
		int at = 0;
		foreach (string id in ids) {
			at = shown.IndexOf("> wait 10\nPlayGameServices.showLeaderboard " + id + " ", at);
			Assert.True(at > 0, id);
		}
	}

	// Signed in when the mode select opened, each level's and time's button shows the leaderboard
	// the GameServiceData sheet names; signed out, they are disabled.
	[Fact]
	public void EachLevelAndTimeShowsItsLeaderboard()
	{
		string shown = Play.Screens("wait 300; tap button_start; wait 100; tap button_stage; wait 60; tap button_easy_leaderboards_android; wait 10;"
			+ " tap button_normal_leaderboards_android; wait 10; tap button_hard_leaderboards_android; wait 10; tap button_menu; wait 60; tap button_ScoreAttack; wait 60;"
			+ " tap button_time_a_leaderboards_android; wait 10; tap button_time_b_leaderboards_android; wait 10; tap button_time_c_leaderboards_android; wait 10; quit")[0];
		AssertShownInOrder(Work.shopLeaderboardIDs, shown);
		// Searching only after the return to the menu keeps the time buttons' calls apart from the
		// level buttons' calls.
		AssertShownInOrder(Work.timeAttackLeaderboardIDs, shown.Substring(shown.IndexOf("> tap button_menu")));
		Assert.Equal("CgkIkrXhv6kOEAIQLQ", Work.timeAttackLeaderboardIDs[2]);

		// Opening the Google Play Games button signs the player out, as the first test shows. The
		// mode select opened afterwards therefore shows disabled leaderboard buttons.
		string[] s = Play.Screens("wait 300; tap button_sns; wait 60; tap button_google_play_games; wait 20; tap button_back; wait 150; tap button_start; wait 100;"
			+ " tap button_stage; wait 60; screen; tap button_easy_leaderboards_android; wait 10; tap button_hard_leaderboards_android; wait 10; quit");
		Assert.Contains("button_easy_leaderboards_android/Button/Background (550, 808) btn_mode_leaderboard_google_disabled", s[1]);
		Assert.Contains("button_hard_leaderboards_android/Button/Background (550, 468) btn_mode_leaderboard_google_disabled", s[1]);
		Assert.DoesNotContain("showLeaderboard", s[1]);
	}
}
