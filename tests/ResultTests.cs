using System;
using System.IO;
using System.Linq;
using Evlelia;
using UnityEngine;
using Xunit;
using static Play;

// The result screen, sharing, rewards and the reward gallery, played through the start.
public class ResultTests
{
	// Play.ShopRound: Cororo at Easy, the first-time pages closed with OK; TimeUp lets the clock run
	// out and takes the guest's "sorry".
	const string Shop = ShopRound + "; ";
	const string TimeUp = "wait 2800; tap button_game_start; wait 400; ", Ok = "tap button_ok; wait 60; ";

	// The star dialog shows n stars on and its telop for n.
	static void Stars(string screen, int n)
	{
		for (int i = 0; i < 3; i++) Assert.Contains($"dialog_star/star/{i + 1} ({190 + 130 * i}, {(i == 1 ? 728 : 708)}) eff_star_{(i < n ? "on" : "off")}", screen);
		Assert.Contains("dialog_star/telop (320, 548) eff_star_telop" + n, screen);
	}

	// A save with the Easy ranks of Cororo, Oyaji and the other guests (Bakabon keeps 0) and the
	// Easy illustration earned or not.
	static string Saved(int cororo, int oyaji, int others, bool reward = false)
	{
		return Play.Saved(() => {
			for (int g = 1; g < 14; g++) Work.gameData.SetStageRank(g == 1 ? cororo : g == 2 ? oyaji : others, (Guest.Type)g, ConstParams.GameLevel.Easy);
			Work.systemData.rewardViews[0] = reward;
			Work.systemData.updated = true;
		});
	}

	// Both orders served: the result counts up (a tap jumps to the final numbers), the new best
	// shows, Yes posts the screenshot and the text with guest, level and score; the stars are the
	// GuestParams thresholds met; Next (after the note on Cororo's illustration, and no interstitial
	// once posted) plays Oyaji. The second tray waits 10 s, so the time bonus keeps the total under
	// three stars.
	[Fact]
	public void AShopResultCountsUpSharesTheNewBestAndShowsTheStars()
	{
		string save = NewSaveFolder();
		int score = 0, technique = 0;
		string[] s = Screens(Shop + ModeTests.SixCooked + "wait 60; tap button_m_guide; wait 60; tap button_howto; wait 100; "
			+ Top(Sauce, Mayo, Bonito, Seaweed) + "; wait 30; tap button_b_finish; wait 100; " + ModeTests.SixCooked + ModeTests.ToTray + Top(Sauce) + "; wait 330; "
			+ "tap button_b_finish; wait 200; tap button_game_start; wait 160; screen; "
			+ "tap 320 600; wait 2; screen; wait 200; screen; tap button_yes; wait 120; screen; wait 150; screen; tap button_Next; wait 60; screen; " + Ok + "wait 600; quit",
			save, line => { if (line == "tap button_game_start") { technique = Work.gameTechnicleScore; score = technique + Work.gameBonusScore; } });
		Assert.Contains("/menu_result/", s[1]);
		Assert.DoesNotContain("number_01_l_red_0", s[1]);
		Assert.Equal(12, Number(s[2], "number_00_l_red_0"));
		Assert.Equal(score, Number(s[2], "number_01_l_red_0"));
		Assert.Equal(technique, Number(s[2], "number_00_s_olive_0"));
		Assert.Contains("/dialog_NewBestScore/", s[3]);
		Assert.Contains("text_00 (320, 628) dialog_text07", s[3]);
		Assert.Contains($"PostMessage Twitter: text \"コロロ（かんたん）のお客さんに{score}点のたこ焼きを出したよ！\" url  image {Application.persistentDataPath}/image.png", s[3]);
		Assert.True(File.Exists(Path.Combine(save, "files", "image.png")) && File.Exists(Path.Combine(save, "Documents", "image.png")));
		int stars = Enumerable.Range(0, 3).Count(i => score >= GuestDataManager.GetRankScore(Guest.Type.Cororo, ConstParams.GameLevel.Easy, i));
		Assert.True(stars > 0);
		Stars(s[4], stars);
		Assert.Contains("/menu_result/button_Next/", s[5]);
		Assert.Contains("text_00 (320, 628) dialog_text11", s[6]);
		Assert.Contains("STAGE MODE / Oyaji / EASY", s[6]);
		Assert.DoesNotContain("NendAdInterstitial.Show", s[6]);
		Directory.Delete(save, true);
	}

	// The best three changed: Yes posts the count and the time limit; Retry plays the round again,
	// whose result (no change, so no question) leads by Select, after the interstitial, to the mode
	// select screen. Each result leaves with the texts it loaded released.
	[Fact]
	public void AScoreAttackResultSharesTheCountAndRetries()
	{
		string save = NewSaveFolder();
		bool textsKept = true;
		string[] s = Screens(ModeTests.ScoreAttack + "wait 300; " + ModeTests.SixCooked + ModeTests.ToTray + Top(Sauce, Mayo, Bonito, Seaweed) + "; wait 30; tap button_b_finish; wait 3000; screen; "
			+ "tap button_yes; wait 200; screen; tap button_Retry; wait 400; screen; wait 3800; screen; tap button_Select; wait 300; screen; quit", save,
			line => { if (line == "quit") textsKept = new[] { "system_text_jp", "time_jp", "system_text_en", "time_en" }.Any(PrefabDatabase.GetInstance().ExistsText); });
		Assert.False(textsKept);
		Assert.Contains("menu_result_sa/number_00_l_red_0/0 (450, 918) number_l_red_0_6_m", s[1]);
		Assert.Contains("text_00 (320, 628) dialog_text07", s[1]);
		Assert.Contains($"PostMessage Twitter: text \"2分のタイムアタックでたこ焼きを6個焼いたよ！\" url  image {Application.persistentDataPath}/image.png", s[1]);
		Assert.True(File.Exists(Path.Combine(save, "files", "image.png")));
		Assert.Contains("/menu_result_sa/button_Retry/", s[2]);
		Assert.Contains("SCORE ATTACK MODE / 2 MINUTES", s[2]);
		Assert.Contains("menu_result_sa/number_00_l_red_0/0 (450, 918) number_l_red_0_0_m", s[4]);
		Assert.DoesNotContain("dialog_text07", s[4]);
		Assert.Contains("NendAdInterstitial.Show", s[4]);
		Assert.Contains("/button_next_mode/button_ScoreAttack/", s[5]);
		Directory.Delete(save, true);
	}

	// Every guest but Bakabon at rank 2 (Cororo 3) on Easy: after any round there, leaving the result
	// shows the level's illustration with its two notes, then Cororo's with one; both are saved and
	// the title offers the gallery.
	[Fact]
	public void RewardsAreEarnedShownAndSaved()
	{
		string save = Saved(3, 2, 2);
		string[] s = Screens(Shop + TimeUp + "tap button_Select; wait 200; screen; " + Ok + "screen; " + Ok + "tap 320 600; wait 100; screen; "
			+ Ok + "tap 320 600; wait 200; screen; quit", save);
		Assert.Contains("reward_graphics_01/img_illust (320, 568) reward_graphics_01", s[1]);
		Assert.Contains("text_00 (320, 628) dialog_text12", s[1]);
		Assert.Contains("text_00 (320, 628) dialog_text13", s[2]);
		Assert.Contains("reward_graphics_11/img_illust", s[3]);
		Assert.Contains("text_00 (320, 628) dialog_text12", s[3]);
		Assert.Contains("/menu_next_bg/", s[4]);
		Work.Load();
		Assert.True(Work.systemData.rewardViews[0] && Work.systemData.cororoRewardViews[0]);
		Assert.Contains("/menu_title/button_complete/", Screens("wait 300; screen; quit", save)[1]);
		Directory.Delete(save, true);
	}

	// Oyaji not yet played (locked, rank 0) keeps the level's illustration, Cororo at rank 2 (below
	// three stars) its own: after a time-up round (no stars; no Next, as Oyaji is locked) leaving
	// the result gives only the note on Cororo's, and nothing is saved.
	[Fact]
	public void NoRewardWhileAGuestIsBelowRank2OrCororoBelowThreeStars()
	{
		string save = Saved(2, 0, 3);
		Work.gameData.easyStageStates[2] = ConstParams.StageState.Lock;
		Work.Save();
		string[] s = Screens(Shop + "wait 2800; tap button_game_start; wait 240; screen; wait 90; screen; tap button_Select; wait 60; screen; " + Ok + "wait 300; screen; quit", save);
		Stars(s[1], 0);
		Assert.Contains("/menu_result/button_Retry/", s[2]);
		Assert.DoesNotContain("button_Next", s[2]);
		Assert.Contains("text_00 (320, 628) dialog_text11", s[3]);
		Assert.DoesNotContain("reward_graphics", string.Concat(s));
		Assert.Contains("/menu_next_bg/", s[4]);
		Work.Load();
		Assert.False(Work.systemData.rewardViews[0] || Work.systemData.cororoRewardViews[0]);
		Directory.Delete(save, true);
	}

	// The stars for totals just under and at Cororo's Easy thresholds (52000, 82000, 112000): each is
	// set, and the time-up cleared, as a time-up round hands over to its result (Retry plays the next).
	[Fact]
	public void StarsAreTheThresholdsTheTotalReaches()
	{
		int[] totals = { 51999, 82000, 112000 };
		int k = 0;
		bool armed = false;
		string round = "wait 2800; tap button_game_start; wait 150; tap 320 600; wait 100; screen; wait 100; tap button_Retry; wait 30; " + Ok + "wait 300; tap button_game_start; wait 200; ";
		string[] s = Screens(Shop + round + round + round + "quit", null, line => {
			if (line == "wait 2800") armed = true;
			else if (armed && line == "tap button_game_start") { armed = false; Work.gameTimeup = false; Work.gameTechnicleScore = totals[k++]; Work.gameBonusScore = 0; }
		});
		for (int r = 0; r < 3; r++) Stars(s[r + 1], new[] { 0, 2, 3 }[r]);
	}

	// The gallery: the earned illustration opens and a tap closes it; a locked one only plays
	// se_bad; with the special guest on (its check answered TRUE), the arrows and a swipe turn to
	// the second page; back returns to the title.
	[Fact]
	public void TheGalleryShowsEarnedIllustrationsOverTwoPages()
	{
		string save = Saved(0, 0, 0, true);
		string[] s = null;
		bool bad = false;
		WithCheckServer("TRUE\n", () => s = Screens("wait 300; screen; tap button_complete; wait 100; screen; "
			+ "tap button_reward_01; wait 100; screen; tap 320 600; wait 100; tap button_reward_02; wait 60; screen; tap button_right; wait 100; screen; "
			+ "tap button_left; wait 100; screen; press 500 600; move 450 600; move 400 600; move 350 600; release; wait 120; screen; tap button_back; wait 100; screen; quit",
			save, line => { if (line.StartsWith("tap button_r")) bad = (GameObject.Find("se_#0 se_bad") != null) == (line == "tap button_right"); }));
		Assert.Contains("/menu_title/button_complete/", s[1]);
		Assert.Contains("button_reward_01/Button/Background (180, 798) btn_reward_01", s[2]);
		Assert.Contains("button_reward_02/Button/Background (180, 578) btn_reward_lock", s[2]);
		Assert.Contains("reward_graphics_01/img_illust", s[3]);
		Assert.DoesNotContain("reward_graphics", s[4]);
		Assert.True(bad);
		foreach (int i in new[] { 5, 6, 7 }) Assert.Contains(i == 6 ? "menu_reward_ui/0 (300, 238) reward_page_on" : "menu_reward_ui/1 (340, 238) reward_page_on", s[i]);
		Assert.Contains("button_reward_21/Button/Background (320, 798) btn_reward_lock", s[7]);
		Assert.Contains("/menu_title/button_start/", s[8]);
		Directory.Delete(save, true);
	}
}
