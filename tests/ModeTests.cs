using System.IO;
using Evlelia;
using Xunit;
using static Play;

// Score Attack and Endless, played through the start.
public class ModeTests
{
	public const string ScoreAttack = "wait 300; tap button_start; wait 120; tap button_ScoreAttack; wait 120; tap button_time_a; wait 300; tap button_howto; ";
	const string Endless = "wait 300; tap button_start; wait 120; tap button_Endress; wait 300; tap button_howto; wait 300; ";
	// Down to the tray; the round's six balls cooked, done and sent to the tray.
	public const string ToTray = "wait 60; tap button_m_guide; wait 30; ";
	public static readonly string SixCooked = Cook(true, All) + "; " + Done(75, All) + "; ";

	// The best three 8, 5, 3 saved before; a served tray of 6 and the 2-minute clock running out
	// give the result screen with 6 and 8, 6, 5, kept sorted in the save; the old three stay for
	// the result; the leaderboard gets 8.
	[Fact]
	public void ScoreAttackEndsAtTheClockAndKeepsTheBestThree()
	{
		string save = Saved(() => { for (int i = 0; i < 3; i++) Work.gameData.SetTimeAttackScore(ConstParams.TimeMode.Limit2, i, new[] { 8, 5, 3 }[i]); });
		string[] s = Screens(ScoreAttack + "wait 60; screen; wait 240; " + SixCooked + ToTray + Top(Sauce, Mayo, Bonito, Seaweed) + "; wait 30; tap button_b_finish; wait 3000; screen; quit", save);
		Assert.Contains("icon_ScoreAttack_countdown (320, 568) countdown_3", s[1]);
		Assert.Contains("menu_result_sa/number_00_l_red_0/0 (450, 918) number_l_red_0_6_m", s[2]);
		for (int i = 1; i <= 3; i++) Assert.Contains($"number_0{i}_s_olive_0/0 (468, {668 - 80 * i}) number_s_olive_0_{"865"[i - 1]}_m", s[2]);
		Assert.Contains("submitScore " + Work.timeAttackLeaderboardIDs[0] + " 8 ", s[1]);
		Assert.Equal(new[] { 8, 5, 3 }, Work.lastTimeAttackScores);
		Work.Load();
		Assert.Equal(new[] { 8, 6, 5 }, Work.gameData.GetTimeAttackScores(ConstParams.TimeMode.Limit2));
		Assert.Equal(6, Work.gameData.timeAttackCookBallCounts[0]);
		Directory.Delete(save, true);
	}

	// button_time_b: the clock shows 180 s as the round starts (button_time_a's 120 s is the
	// round above; button_time_c's limit is in SelectTests).
	[Fact]
	public void ScoreAttackTimeButtonsSetTheClock()
	{
		string s = Screens(ScoreAttack.Replace("time_a", "time_b") + "wait 200; screen; quit")[1];
		for (int k = 0; k < 3; k++) Assert.Contains($"number_00_m_brown_0/{k} ({582 - 32 * k}, 928) number_m_brown_0_{"180"[2 - k]}_m", s);
	}

	// Score Attack: dough on a hole without oil, and a ball picked up less than 2 s after it is
	// done, are refused (the bad-item mark); a done ball touched later goes to the tray.
	[Fact]
	public void ScoreAttackRefusesDoughWithoutOilAndUndercookedBalls()
	{
		int[] free = new int[3];
		int n = 0;
		string[] s = Screens(ScoreAttack + "wait 300; " + Dough + "; " + Taps(Holes, 0) + "; screen; "
			+ Cook(true, 0) + "; " + Done(20, 0) + "; screen; wait 100; " + Taps(Holes, 0) + "; screen; quit", null,
			line => { if (line == "screen") free[n++] = Work.game.GetEmptyTrayNo(); });
		Assert.Contains("bg_middle/6/sprite/eff_failed", s[1]);
		Assert.DoesNotContain("bg_middle/6/sprite/item_dough", s[1]);
		Assert.Contains("bg_middle/6/sprite/eff_failed", s[2]);
		Assert.Contains("bg_middle/6/sprite/item_dough (200, 798) make_04_09", s[2]);
		Assert.Equal(new[] { 0, 0, 1 }, free);
	}

	// Score Attack serves (button_b_finish) only when every tray ball has all four toppings; there is
	// no trash. Endless serves any tray with a ball, with no toppings at all.
	[Fact]
	public void ServingNeedsAllFourToppingsInScoreAttackAndOneBallInEndless()
	{
		string[] s = Screens(ScoreAttack + "wait 300; " + SixCooked + ToTray + Top(Sauce, Mayo, Bonito) + "; wait 30; tap button_b_finish; wait 90; screen; "
			+ Top(Seaweed) + "; wait 30; screen; tap button_b_finish; wait 90; tap button_m_guide; wait 30; screen; quit");
		Assert.Contains("button_b_finish/Button/Background (320, 278) finish_t01", s[1]);
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_0_m", s[1]);
		Assert.DoesNotContain("button_trash", s[1]);
		Assert.Contains("button_b_finish/Button/Background (320, 278) finish_t02", s[2]);
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_6_m", s[3]);

		s = Screens(Endless + Cook(true, 0) + "; " + Done(75, 0) + "; " + ToTray + "wait 30; tap button_b_finish; wait 90; tap button_m_guide; wait 30; screen; quit");
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_1_m", s[1]);
	}

	// Endless: no clock (still playing, untimed, after more than two minutes); the round is left
	// only by pause (which has no retry) → menu → yes, back to the mode select screen; the game
	// save is not touched and nothing is reported.
	[Fact]
	public void EndlessHasNoClockAndEndsThroughPauseWithoutSaving()
	{
		string save = NewSaveFolder(), file = Path.Combine(save, "Documents", FileManager.GAME_DATA_FILE_NAME);
		byte[] before = null;
		string[] s = Screens(Endless + SixCooked + ToTray + Top(Sauce, Mayo, Bonito, Seaweed) + "; wait 30; "
			+ "tap button_b_finish; wait 3000; tap button_m_guide; wait 30; screen; tap button_pause; wait 60; screen; tap button_menu; wait 60; tap button_yes; wait 200; screen; quit",
			save, line => { if (line == "tap button_Endress") before = File.ReadAllBytes(file); });
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_6_m", s[1]);
		Assert.DoesNotContain("time_base", s[1]);
		Assert.Contains("button_continue", s[2]);
		Assert.DoesNotContain("button_retry", s[2]);
		Assert.Contains("/button_next_mode/button_Endress/", s[3]);
		Assert.DoesNotContain("FINISH GAME", string.Concat(s));
		Assert.DoesNotContain("submitScore", string.Concat(s));
		Assert.Equal(before, File.ReadAllBytes(file));
		Directory.Delete(save, true);
	}
}
