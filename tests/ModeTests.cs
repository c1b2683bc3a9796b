using System;
using System.IO;
using System.Text;
using Evlelia;
using Xunit;

// Score Attack and Endless, played through the start. Screen points: the centre griddle's six holes
// and, in the topping view, the tray's six slots.
public class ModeTests
{
	static readonly int[] HoleX = { 200, 200, 200, 440, 440, 440 }, HoleY = { 798, 578, 358, 798, 578, 358 };
	static readonly int[] SlotX = { 110, 320, 530, 110, 320, 530 }, SlotY = { 728, 728, 728, 488, 488, 488 };
	public const string ScoreAttack = "wait 300; tap button_start; wait 120; tap button_ScoreAttack; wait 120; tap button_time_a; wait 300; tap button_howto; ";

	static string Touch(int x, int y) { return "press " + x + " " + y + "; wait 1; release; wait 1; "; }

	// Cooks a ball in each of the first n holes as a player does (30 frames a second): oil (quick
	// strokes), dough, octopus; after 3 s three turns of the pick 2 s apart; then, `ready` frames
	// on, a touch sends each to the tray.
	public static string Cook(int n, int ready = 75)
	{
		var s = new StringBuilder();
		string[] before = { "tap button_m_item01_griddle01; ", "tap button_m_item01_griddle02; ", "tap button_m_item01_griddle03; ",
			"tap button_m_item01_griddle04; wait 100; ", "wait 65; ", "wait 65; ", "wait " + ready + "; " };
		for (int step = 0; step < 7; step++) {
			s.Append(before[step]);
			for (int i = 0; i < n; i++) {
				int x = HoleX[i], y = HoleY[i];
				if (step == 0) s.Append($"press {x} {y}; move {x + 20} {y}; move {x} {y}; move {x + 20} {y}; move {x} {y}; release; wait 1; ");
				else if (step < 3 || step == 6) s.Append(Touch(x, y));
				else {
					s.Append($"press {x + 50} {y + 20}; ");
					for (int k = 0; k < 6; k++) s.Append($"move {x + 50} {y + 50}; move {x + 50} {y + 20}; ");
					s.Append("release; wait 1; ");
				}
			}
		}
		return s.ToString();
	}

	// Puts the toppings named by digits (1 sauce, 2 mayonnaise, 3 bonito, 4 seaweed) on the six slots;
	// `open` first goes down to the tray (and through Shop's first-time topping page).
	public static string Top(string items, string open = "wait 60; tap button_m_guide; wait 30; ")
	{
		var s = new StringBuilder(open);
		foreach (char c in items) {
			s.Append("tap button_b_item01_griddle0" + c + "; ");
			for (int i = 0; i < 6; i++) s.Append(Touch(SlotX[i], SlotY[i]));
		}
		return s.Append("wait 30; ").ToString();
	}

	// The best three 8, 5, 3 saved before; a served tray of 6 and the 2-minute clock running out
	// give the result screen with 6 and 8, 6, 5, kept sorted in the save; the old three stay for
	// the result; the leaderboard gets 8.
	[Fact]
	public void ScoreAttackEndsAtTheClockAndKeepsTheBestThree()
	{
		string save = Play.NewSaveFolder();
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", save);
		Work.Load();
		for (int i = 0; i < 3; i++) Work.gameData.SetTimeAttackScore(ConstParams.TimeMode.Limit2, i, new[] { 8, 5, 3 }[i]);
		Work.Save(Work.SaveType.Game);
		string[] s = TitleTests.Screens(ScoreAttack + "wait 60; screen; wait 240; " + Cook(6) + Top("1234") + "tap button_b_finish; wait 3000; screen; quit", save);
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

	// The time screen's other buttons: the clock shows 180 or 300 s as the round starts.
	[Theory]
	[InlineData("b", "180")]
	[InlineData("c", "300")]
	public void ScoreAttackTimeButtonsSetTheClock(string button, string digits)
	{
		string s = TitleTests.Screens(ScoreAttack.Replace("time_a", "time_" + button) + "wait 200; screen; quit")[1];
		for (int k = 0; k < 3; k++) Assert.Contains($"number_00_m_brown_0/{k} ({582 - 32 * k}, 928) number_m_brown_0_{digits[2 - k]}_m", s);
	}

	// Score Attack: dough on a hole without oil, and a ball picked up less than 2 s after it is
	// done, are refused (the bad-item mark); a done ball touched later goes to the tray.
	[Fact]
	public void ScoreAttackRefusesDoughWithoutOilAndUndercookedBalls()
	{
		int[] free = new int[3];
		int n = 0;
		string[] s = TitleTests.Screens(ScoreAttack + "wait 300; tap button_m_item01_griddle02; " + Touch(200, 798) + "screen; "
			+ Cook(1, 40) + "screen; wait 100; " + Touch(200, 798) + "screen; quit", null,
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
		string[] s = TitleTests.Screens(ScoreAttack + "wait 300; " + Cook(6) + Top("123") + "tap button_b_finish; wait 90; screen; "
			+ Top("4", "") + "screen; tap button_b_finish; wait 90; tap button_m_guide; wait 30; screen; quit");
		Assert.Contains("button_b_finish/Button/Background (320, 278) finish_t01", s[1]);
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_0_m", s[1]);
		Assert.DoesNotContain("button_trash", s[1]);
		Assert.Contains("button_b_finish/Button/Background (320, 278) finish_t02", s[2]);
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_6_m", s[3]);

		s = TitleTests.Screens("wait 300; tap button_start; wait 120; tap button_Endress; wait 300; tap button_howto; wait 300; "
			+ Cook(1) + Top("") + "tap button_b_finish; wait 90; tap button_m_guide; wait 30; screen; quit");
		Assert.Contains("number_00_l_red_0/0 (140, 278) number_l_red_0_1_m", s[1]);
	}

	// Endless: no clock (still playing, untimed, after more than two minutes); the round is left
	// only by pause (which has no retry) → menu → yes, back to the mode select screen; the game
	// save is not touched and nothing is reported.
	[Fact]
	public void EndlessHasNoClockAndEndsThroughPauseWithoutSaving()
	{
		string save = Play.NewSaveFolder(), file = Path.Combine(save, "Documents", FileManager.GAME_DATA_FILE_NAME);
		byte[] before = null;
		string[] s = TitleTests.Screens("wait 300; tap button_start; wait 120; tap button_Endress; wait 300; tap button_howto; wait 300; "
			+ Cook(6) + Top("1234") + "tap button_b_finish; wait 3000; tap button_m_guide; wait 30; screen; tap button_pause; wait 60; screen; tap button_menu; wait 60; tap button_yes; wait 200; screen; quit",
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
