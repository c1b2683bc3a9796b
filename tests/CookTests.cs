using System;
using System.IO;
using System.Linq;
using Evlelia;
using UnityEngine;
using Xunit;
using static Play;

// Shop rounds (Play.ShopRound), cooked on the centre griddle and the tray.
public class CookTests
{
	static int Seconds(string screen) => Number(screen, "number_00_m_brown_0");

	// A save where the guest after Cororo (Oyaji, open from the start) is locked again at Easy.
	static string OyajiLocked()
	{
		return Saved(() => Work.gameData.easyStageStates[(int)Guest.Type.Oyaji] = ConstParams.StageState.Lock);
	}

	static string[] Play(string commands, string save, Action<string> beforeLine = null)
	{
		string[] s = Screens(commands + "; quit", save, beforeLine);
		Work.Load();
		return s;
	}

	// Oil, dough, octopus, three turns with the pick, the done ball to the tray and all four
	// toppings on it; the trash clears it. The octopus on an empty hole is refused with se_bad and
	// the bad mark; the arrows and guides move between the views; dough left alone burns.
	[Fact]
	public void APlayerCooksTopsAndClearsABall()
	{
		string save = NewSaveFolder();
		bool bad = false;
		string[] s = Play(ShopRound + $"; {Tako}; {Taps(Holes, 1)}; wait 3; screen; {Dough}; {Taps(Holes, 2)}; {Oil}; {Oiled(1)}; screen; "
			+ Cook(false, 1) + $"; {Roll(1)}; wait 76; " + Taps(Holes, 1) + "; wait 3; screen;"
			+ $" tap button_up; wait 30; screen; tap button_t_guide; wait 30; tap button_left; wait 30; {Dough}; tap 440 578; wait 5; screen;"
			+ $" tap button_right; wait 30; tap button_right; wait 30; {Dough}; tap 200 578; wait 5; screen; tap button_left; wait 30;"
			+ $" tap button_m_guide; wait 60; tap button_howto; wait 100; {Mayo}; {Taps(Slots, 0)}; {Bonito}; {Taps(Slots, 0)}; {Sauce}; {Taps(Slots, 0)};"
			+ $" {Seaweed}; {Taps(Slots, 0)}; screen; tap button_trash; wait 60; screen; tap button_b_guide; wait 1000; screen", save,
			line => bad |= line == "screen" && !bad && GameObject.Find("se_#0 se_bad") != null);
		Assert.True(bad);
		Assert.Contains("bg_middle/7/sprite/eff_failed (200, 578)", s[1]);
		Assert.DoesNotContain("bg_middle/7/sprite/item_dough", s[1]);
		Assert.Contains("bg_middle/7/sprite/item_dough (200, 578) make_01_02", s[2]);
		Assert.Contains("bg_middle/7/sprite/telop_cook (200, 578) eff_cook_perfect_j", s[3]);
		Assert.Contains("gimmick_guest_101face", s[4]);
		Assert.Contains("bg_middle/4/sprite/item_dough (440, 578)", s[5]);
		Assert.Contains("bg_middle/13/sprite/item_dough (200, 578)", s[6]);
		foreach (string item in new[] { "dough", "t_sauce", "t_mayonnaise", "t_driedbonito_topping", "t_seaweed" })
			Assert.Contains("bg_bottom/1/sprite/item_" + item + " (110, 728)", s[7]);
		Assert.DoesNotContain("bg_bottom/1/sprite/item_dough", s[8]);
		Assert.DoesNotContain("bg_middle/8/sprite/item_dough", s[9]);
		Assert.Equal(3, Work.burnBallCount);
		Directory.Delete(save, true);
	}

	// Six balls each sent to the tray at another time after done: the cook telop and the score
	// by cook time (frames at 30 a second; halved without oil), served against the sauce order.
	// With one ball unsauced the tray matches no order and the finish button stays off.
	[Fact]
	public void EachBallScoresByItsTimeOnTheGriddle()
	{
		string save = NewSaveFolder();
		// Done in turn, hole 6 (no oil) first; then all go to the tray: 371, 240, 127, 65, 43 and 5 frames after.
		int[] gaps = { 120, 105, 56, 12, 30 };
		string[] s = Play(ShopRound + "; " + Cook(true, All).Replace(Oiled(0) + "; ", "")
			+ "; " + string.Concat(All.Select(h => Roll(h) + (h < 5 ? $"; wait {gaps[h]}; " : "; "))) + Each(h => Taps(Holes, h) + "; screen", All)
			+ $"; tap button_m_guide; wait 60; tap button_howto; wait 100; {Sauce}; " + Taps(Slots, 0, 1, 2, 3, 4) + "; screen; " + Taps(Slots, 5)
			+ "; screen; tap button_b_finish; wait 60", save);
		string[] telops = { "burn", "scorch", "nomal", "perfect", "nomal", "rare" };
		for (int h = 0; h < 6; h++)
			Assert.Contains($"bg_middle/{h + 6}/sprite/telop_cook ({Holes[h][0]}, {Holes[h][1]}) eff_cook_{telops[h]}_j", s[h + 1]);
		Assert.Contains("finish_t01", s[7]);
		Assert.Contains("finish_t02", s[8]);
		Assert.Equal(500 / 2 + 1000 + 5000 + 9000 + 5000 + 1000, Work.gameTechnicleScore);
		Assert.Equal(new[] { 2, 1, 2, 1 }, Work.ballCounts.Take(4));
		Assert.Equal(1, Work.bonusScores[4]);
		Directory.Delete(save, true);
	}

	// Both orders served, the first after a tray missing its seaweed was refused; the guest rates
	// the round, the result follows, and the save holds the best score, rank 2 or more, the cleared
	// stage, the next guest unlocked and the counts; the level leaderboard gets the sum.
	[Fact]
	public void AShopRoundServedInFullIsWonAndSaved()
	{
		string save = OyajiLocked();
		int score = 0;
		string[] s = Play(ShopRound + "; " + Cook(true, All) + "; " + Done(62, All) + "; wait 30; tap button_m_guide; wait 60; tap button_howto; wait 100; "
			+ Top(Sauce, Mayo, Bonito) + "; screen; tap button_b_finish; wait 30; screen; wait 120; tap button_howto; wait 100; " + Top(Seaweed)
			+ "; screen; tap button_b_finish; wait 100; " + Cook(false, All) + "; " + Done(62, All) + "; wait 30; tap button_m_guide; wait 60; "
			+ Top(Sauce) + "; tap button_b_finish; wait 200; screen; tap button_game_start; wait 300; screen", save,
			line => { if (line == "tap button_game_start") score = Work.gameTechnicleScore + Work.gameBonusScore; });
		Assert.Contains("finish_t01", s[1]);
		Assert.Contains("text_balloon (320, 608) gm_balloon_txt_1", s[2]);
		Assert.Contains("finish_t02", s[3]);
		Assert.Contains("button_game_start/Button/Background (320, 628) button_game_end", s[4]);
		Assert.Matches("guest_comment_101_(very)?good", s[4]);
		Assert.Contains("/menu_result/", s[5]);
		Assert.Contains($"PlayGameServices.submitScore {Work.shopLeaderboardIDs[0]} {score} ", string.Concat(s));
		Assert.False(Work.gameTimeup);
		Assert.Equal(12, Work.ballMax);
		Assert.Equal(score, Work.gameData.GetStageScore(Guest.Type.Cororo, ConstParams.GameLevel.Easy));
		Assert.True(Work.gameData.GetStageRank(Guest.Type.Cororo, ConstParams.GameLevel.Easy) >= 2);
		Assert.Equal(ConstParams.StageState.Clear, Work.gameData.GetStageState(Guest.Type.Cororo, ConstParams.GameLevel.Easy));
		Assert.Equal(ConstParams.StageState.Unlock, Work.gameData.GetStageState(Guest.Type.Oyaji, ConstParams.GameLevel.Easy));
		Assert.Equal(ConstParams.StageState.Lock, Work.gameData.GetStageState(Guest.Type.PlayBoy, ConstParams.GameLevel.Easy));
		Assert.Equal(12, Work.gameData.totalCookBallCount);
		Assert.Equal(1, Work.gameData.totalPlayGameCount);
		Assert.Equal(1, Work.gameData.totalPlayGuestCounts[(int)Guest.Type.Cororo]);
		Assert.True(Work.gameData.modePlays[0]);
		Directory.Delete(save, true);
	}

	// Nothing served in 90 s: time up, the guest is sorry, the result follows ("again"); the save
	// counts the play but holds no score, no clear and no unlock.
	[Fact]
	public void TimeRunningOutLosesTheRound()
	{
		string save = OyajiLocked();
		string[] s = Play(ShopRound + "; wait 2800; screen; tap button_game_start; wait 300; screen", save);
		Assert.Contains("button_game_sorry", s[1]);
		Assert.Contains("guest_101_bad", s[1]);
		Assert.Contains("/menu_result/", s[2]);
		Assert.True(Work.gameTimeup);
		Assert.Equal(0, Work.gameData.GetStageRank(Guest.Type.Cororo, ConstParams.GameLevel.Easy));
		Assert.Equal(0, Work.gameData.GetStageScore(Guest.Type.Cororo, ConstParams.GameLevel.Easy));
		Assert.Equal(ConstParams.StageState.Unlock, Work.gameData.GetStageState(Guest.Type.Cororo, ConstParams.GameLevel.Easy));
		Assert.Equal(ConstParams.StageState.Lock, Work.gameData.GetStageState(Guest.Type.Oyaji, ConstParams.GameLevel.Easy));
		Assert.Equal(1, Work.gameData.totalPlayGameCount);
		Assert.Equal(0, Work.gameData.totalCookBallCount);
		Directory.Delete(save, true);
	}

	// The first round shows the Shop, Recipe (two pages), Topping and OrderMiss pages, each closed
	// with OK and kept in the flags; the next round shows none.
	[Fact]
	public void TutorialPagesShowTheFirstTimeOnly()
	{
		string save = NewSaveFolder();
		string miss = "tap button_m_guide; wait 60; screen; tap button_howto; wait 100; tap button_b_finish; wait 30; screen; wait 120; screen; tap button_howto; wait 100";
		string[] s = Play(ShopRound.Replace("wait 600;", "wait 600; screen;").Replace("wait 200; tap button_howto; wait 150;", "wait 200; screen; tap button_howto; wait 150; screen;")
			+ "; " + miss, save);
		string[] pages = { "stage_00", "stage_01", "stage_02", "stage_03", "", "make_07" };
		for (int i = 0; i < 6; i++)
			if (i != 4) {
				Assert.Contains($"/img_tutorial_{pages[i]}/", s[i + 1]);
				Assert.Contains("menu_dialog_01/button_howto/Button/Background (395, 78) btn_sq_ok", s[i + 1]);
			}
		Assert.Contains("gm_balloon_txt_1", s[5]);
		Assert.Equal(15, Work.systemData.tutorialFlags);
		string again = string.Concat(Play(ShopRound + "; " + miss, save));
		Assert.DoesNotContain("img_tutorial", again);
		Assert.Contains("gm_balloon_txt_1", again);
		Directory.Delete(save, true);
	}

	// A flag is one bit a page; SetView changes only the manager's copy until Save writes it.
	[Fact]
	public void TutorialFlagsAreKeptOnlyWhenSaved()
	{
		string save = NewSaveFolder();
		Play("wait 10", save);
		TutorialManager t = Work.tutorialManager;
		t.SetView(TutorialManager.Type.Topping, true);
		Assert.True(t.IsViewed(TutorialManager.Type.Topping));
		t.Reset();
		Assert.False(t.IsViewed(TutorialManager.Type.Topping));
		t.SetView(TutorialManager.Type.OrderMiss, true);
		t.SetView(TutorialManager.Type.Endless, true);
		t.Save();
		Work.Load();
		Assert.Equal(8 | 32, Work.systemData.tutorialFlags);
		Directory.Delete(save, true);
	}

	// Pause stops the clock; continue goes on; the volume dialog and the manual open over it and
	// return; retry (Yes) starts the round again; menu (Yes) leaves to the guest list unsaved.
	[Fact]
	public void PauseHoldsTheRoundAndOffersItsChoices()
	{
		string save = NewSaveFolder();
		string[] s = Play(ShopRound + "; screen; tap button_pause; wait 300; screen; tap button_continue; wait 60; screen; tap button_pause; wait 60;"
			+ " tap button_sound; wait 60; screen; tap button_back; wait 60; tap button_howto; wait 100; screen; tap button_back; wait 100; screen;"
			+ " tap button_retry; wait 60; screen; tap button_yes; wait 400; screen; tap button_pause; wait 60; tap button_menu; wait 60; screen;"
			+ " tap button_yes; wait 300; screen", save);
		Assert.Contains("/menu_pause_ui/button_continue/", s[2]);
		Assert.InRange(Seconds(s[1]) - Seconds(s[3]), 0, 2);
		Assert.Contains("/dialog_setting_sound/", s[4]);
		Assert.Contains("/menu_tutorial/button_make/", s[5]);
		Assert.Contains("/menu_pause_ui/button_retry/", s[6]);
		Assert.DoesNotContain("menu_tutorial", s[6]);
		Assert.Contains("dialog_text03", s[7]);
		Assert.Contains("button_game_start/Button/Background (320, 628) button_game_start", s[8]);
		Assert.DoesNotContain("menu_pause_ui", s[8]);
		Assert.Contains("dialog_text01", s[9]);
		Assert.Contains("/menu_next_bg/", s[10]);
		Assert.Equal(0, Work.gameData.totalPlayGameCount);
		Assert.Equal(0, Work.gameData.GetStageScore(Guest.Type.Cororo, ConstParams.GameLevel.Easy));
		Directory.Delete(save, true);
	}
}
