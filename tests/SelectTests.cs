using Evlelia;
using UnityEngine;
using Xunit;

public class SelectTests
{
	const string Start = "wait 300; tap button_start; wait 120; ";
	// Level Easy's guest list, its reward notice closed: page 0 = guest 1 (open), page 2 = guest 3 (locked).
	const string EasyList = Start + "tap button_stage; wait 60; tap button_easy; wait 100; tap button_ok; wait 60; ";

	// Normal level; a drag turns to guest 2, which shows its saved best score and two of three
	// stars; a tap on it starts a Shop round with mode, level and guest set.
	[Fact]
	public void AGuestTapStartsAShopRound()
	{
		string save = Play.Saved(() => {
			Work.gameData.normalStageScores[2] = 4321;
			Work.gameData.normalStageRanks[2] = 2;
		});
		Work.guestType = Guest.Type.Unset;
		string[] s = Play.Screens(Start + "tap button_stage; wait 60; tap button_normal; wait 100; tap button_ok; wait 60;"
			+ " press 500 588; move 450 588; move 350 588; move 250 588; release; wait 100; screen; tap button_customize_02; wait 120; screen; quit", save);
		Assert.Contains("/img_mode (320, 968) stg_difficulty_normal", s[1]);
		Assert.Contains("/img_guest_page/1 (150, 238) stg_page_on", s[1]);
		foreach (string part in new[] { "Button/Background (320, 588) next_guest_001", "number_00_s_olive_0/3 (306, 808) number_s_olive_0_4_m",
			"number_00_s_olive_0/0 (390, 808) number_s_olive_0_1_m", "01 (320, 328) stg_rank_on", "02 (400, 328) stg_rank_off" })
			Assert.Contains("/button_customize_02/" + part, s[1]);
		Assert.Contains("/menu_play_game/button_pause/", s[2]);
		Assert.Equal(ConstParams.GameMode.Shop, Work.gameMode);
		Assert.Equal(ConstParams.GameLevel.Normal, Work.gameLevel);
		Assert.Equal(Guest.Type.Oyaji, Work.guestType);
	}

	// Score Attack's time list and Endless start their rounds.
	[Theory]
	[InlineData("tap button_ScoreAttack; wait 60; tap button_time_c", ConstParams.GameMode.TimeAttack, "img_tutorial_attack_00")]
	[InlineData("tap button_Endress", ConstParams.GameMode.Endless, "img_tutorial_endress_00")]
	public void ScoreAttackAndEndlessStartTheirRounds(string choose, ConstParams.GameMode mode, string firstPage)
	{
		Work.timeMode = ConstParams.TimeMode.Limit2;
		string shown = Play.Run(Start + choose + "; wait 150; screen; quit");
		Assert.Equal(mode, Work.gameMode);
		if (mode == ConstParams.GameMode.TimeAttack) Assert.Equal(ConstParams.TimeMode.Limit5, Work.timeMode);
		Assert.NotNull(GameObject.Find("game"));
		Assert.Contains(firstPage + "/Background (320, 628)", shown);
	}

	// button_menu goes back one screen (guest list, level, mode); button_title returns to the title.
	[Fact]
	public void MenuGoesBackAndTitleLeaves()
	{
		string[] s = Play.Screens(EasyList + "tap button_menu; wait 100; screen; tap button_menu; wait 100; screen; tap button_title; wait 120; screen; quit");
		Assert.Contains("/button_lv/button_easy/", s[1]);
		Assert.DoesNotContain("button_customize", s[1]);
		Assert.Contains("/button_next_mode/button_stage/", s[2]);
		Assert.Contains("/menu_title/button_start/", s[3]);
	}

	// A tap on a locked guest (through its page dot) plays se_bad and the list stays.
	[Fact]
	public void ALockedGuestIsRefused()
	{
		Work.guestType = Guest.Type.Unset;
		string[] s = Play.Screens(EasyList + "tap 184 238; wait 60; tap button_customize_03; wait 120; screen; quit");
		Assert.Contains("/button_customize_03/Button/Background (320, 588) next_guest_lock", s[1]);
		Assert.NotNull(GameObject.Find("se_#0 se_bad"));
		Assert.Equal(Guest.Type.Unset, Work.guestType);
	}

	// The guest list takes a release within Screen.width / 64 = 10 pixels of the press as a tap.
	[Fact]
	public void ASlideOfTenPixelsIsNoTap()
	{
		Work.guestType = Guest.Type.Unset;
		string[] s = Play.Screens(EasyList + "press 320 588; move 330 588; release; wait 100; screen;"
			+ " press 320 588; move 329 588; release; wait 120; screen; quit");
		Assert.Contains("/button_customize_01/Button/Background (320, 588) next_guest_101", s[1]);
		Assert.Contains("/menu_play_game/", s[2]);
		Assert.Equal(Guest.Type.Cororo, Work.guestType);
	}

	// From the time list: the manual's contents, a page turned with next and prev, back to the
	// contents and closed to the time list; opening it recorded howtoRead and the achievement.
	[Fact]
	public void TheManualOpensTurnsPagesAndCloses()
	{
		string save = Play.NewSaveFolder();
		string[] s = Play.Screens(Start + "tap button_ScoreAttack; wait 60; tap button_howto; wait 120; screen; tap button_make; wait 100;"
			+ " tap button_next; wait 60; screen; tap button_prev; wait 60; screen; tap button_contents; wait 100; tap button_menu; wait 100; screen; quit", save);
		foreach (string button in new[] { "button_make", "button_stage", "button_attack", "button_endress" })
			Assert.Contains("/menu_tutorial/" + button + "/", s[1]);
		Assert.Contains("img_tutorial_make_01/Background (320, 628)", s[2]);
		Assert.Contains("number_00_s_olive_0/0 (280, 198) number_s_olive_0_2_m", s[2]);
		Assert.Contains("img_tutorial_make_00/Background (320, 628)", s[3]);
		Assert.DoesNotContain("button_prev", s[3]);
		Assert.Contains("/button_timelimit/button_time_a/", s[4]);
		Assert.Contains("unlockAchievement " + AchievementManager.GetAchievementID(ConstParams.Achievement.ReadHowto), s[0]);
		Work.gameData.howtoRead = false;
		Work.Load();
		Assert.True(Work.gameData.howtoRead);
	}

	// Swipes past either end of the one-page Endless manual leave it on page 1.
	[Fact]
	public void SwipesStayWithinTheManual()
	{
		string[] s = Play.Screens(Start + "tap button_howto; wait 120; tap button_endress; wait 100;"
			+ " press 500 628; move 400 628; move 300 628; release; wait 80; screen; press 100 628; move 200 628; move 300 628; release; wait 80; screen; quit");
		for (int i = 1; i <= 2; i++) {
			Assert.Contains("img_tutorial_endress_00/Background (320, 628)", s[i]);
			Assert.Contains("number_00_s_olive_0/0 (280, 198) number_s_olive_0_1_m", s[i]);
		}
	}
}
