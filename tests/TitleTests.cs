using System;
using System.IO;
using Evlelia;
using UnityEngine;
using Xunit;
using static Play;

public class TitleTests
{
	[Fact]
	public void StartFadesToTheModeSelectAndShowsTheIconAd()
	{
		string[] s = Screens("wait 300; tap button_start; wait 100; screen; quit");
		foreach (string button in new[] { "button_stage", "button_ScoreAttack", "button_Endress" })
			Assert.Contains("/button_next_mode/" + button + "/", s[1]);
		Assert.DoesNotContain("/menu_title/", s[1]);
		Assert.Contains("NendAdIcon.Show", s[0]);
	}

	// The mascot's body (on screen near 198,463): each touch shows the face start_boss_04 and plays se_oil.
	[Fact]
	public void PokingTheMascotChangesItsFaceEachTouch()
	{
		bool oil = false;
		string[] s = Screens("wait 300; press 198 463; screen; release; wait 1; screen; press 198 463; screen; release; quit", null,
			line => oil |= GameObject.Find("se_#1 se_oil") != null);
		Assert.Contains("img_title_chara_face (176, 586) start_boss_04", s[1]);
		Assert.DoesNotContain("start_boss_04", s[2]);
		Assert.Contains("img_title_chara_face (176, 586) start_boss_04", s[3]);
		Assert.True(oil);
	}

	// Dragging the slider to its middle (the bar spans x 120..520) sets the master volume at once,
	// the sound effects keeping Android's offset of 0.75; closing saves 0.5 and the title's button
	// shows level 2.
	[Fact]
	public void TheSoundVolumeIsSetBySliderAndSavedOnClose()
	{
		string save = NewSaveFolder();
		float live = -1, saved = -1, se = -1;
		string[] s = Screens("wait 300; tap button_sound; wait 40; press 520 588; move 320 588; release; screen; tap button_back; wait 40; screen; quit", save,
			line => { if (line == "screen") se = ((Sound[])typeof(SoundPlayer).GetField("f_se", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(SystemWork.soundPlayer))[1].GetVolume();
				if (line == "release") { live = SystemWork.soundPlayer.GetMasterVolume(); saved = Work.systemData.soundVolume; } });
		Assert.Equal(0.5f, live, 3);
		Assert.Equal(0.5f * 0.75f, se, 3);
		Assert.Equal(1f, saved);
		Assert.Contains("/slider_bgm/Slider/Thumb (320, 588)", s[1]);
		Assert.Contains("/menu_title/button_sound/Button/Background (95, 78) btn_sq_sound_2", s[2]);
		Assert.DoesNotContain("dialog_setting_sound", s[2]);
		Work.Load();
		Assert.Equal(0.5f, Work.systemData.soundVolume, 3);
		Directory.Delete(save, true);
	}

	[Fact]
	public void ClosingTheSoundDialogUnchangedWritesNothing()
	{
		string save = NewSaveFolder(), file = Path.Combine(save, "Documents", FileManager.SYSTEM_DATA_FILE_NAME);
		DateTime before = DateTime.MinValue;
		string[] s = Screens("wait 300; tap button_sound; wait 40; tap button_back; wait 40; screen; quit", save,
			line => { if (line == "tap button_sound") before = File.GetLastWriteTimeUtc(file); });
		Assert.Contains("btn_sq_sound_3", s[1]);
		Assert.True(File.Exists(file));
		Assert.Equal(before, File.GetLastWriteTimeUtc(file));
		Directory.Delete(save, true);
	}

	[Fact]
	public void CreditsOpenAndBackReturnsToTheTitle()
	{
		string[] s = Screens("wait 300; tap button_credit; wait 60; screen; tap button_back; wait 60; screen; quit");
		Assert.Contains("/menu_credit/button_back/", s[1]);
		Assert.DoesNotContain("/menu_title/button_start/", s[1]);
		Assert.Contains("/menu_title/button_start/", s[2]);
		Assert.DoesNotContain("menu_credit", s[2]);
	}

	[Fact]
	public void TheOfficialSiteOpensOnlyOnYes()
	{
		string[] s = Screens("wait 300; tap button_copyright; wait 40; screen; tap button_no; wait 40; screen; tap button_copyright; wait 40; tap button_yes; wait 40; screen; quit");
		Assert.Contains("/menu_dialog_00/text_00 (320, 628) dialog_text02", s[1]);
		Assert.DoesNotContain("OpenURL", s[1]);
		Assert.Contains("/menu_title/button_start/", s[2]);
		Assert.DoesNotContain("menu_dialog_00", s[2]);
		Assert.Contains("OpenURL http://official-site.example", s[2]);
		Assert.Contains("/menu_title/button_start/", s[3]);
	}

	// Back asks; a second back while it asks, or back over the sound dialog, does nothing; No
	// returns; Yes ends the run.
	[Fact]
	public void TheBackKeyAsksBeforeQuitting()
	{
		string[] s = Screens("wait 300; back; wait 40; back; wait 10; screen; tap button_no; wait 40; screen; tap button_sound; wait 40; back; wait 40; screen;"
			+ " tap button_back; wait 40; back; wait 40; tap button_yes; wait 5; screen; quit");
		Assert.Equal(2, s[1].Split("dialog_text08").Length);
		Assert.Contains("/menu_title/button_start/", s[2]);
		Assert.DoesNotContain("menu_dialog_00", s[2]);
		Assert.Contains("dialog_setting_sound", s[3]);
		Assert.DoesNotContain("dialog_text08", s[3]);
		Assert.Equal(4, s.Length);
		Assert.True(Engine.quitRequested);
	}

	// No exit question while a wipe runs (the start's fade-out); once a screen shows (the social
	// menu) back asks it.
	[Fact]
	public void TheBackKeyIsRefusedDuringAWipeAndAsksOnAShownScreen()
	{
		string[] s = Screens("wait 300; tap button_start; wait 5; back; wait 100; screen; quit");
		Assert.Contains("/button_next_mode/button_stage/", s[1]);
		Assert.DoesNotContain("dialog_text08", s[0] + s[1]);
		s = Screens("wait 300; tap button_sns; wait 60; back; wait 20; screen; quit");
		Assert.Contains("/menu_sns/", s[1]);
		Assert.Contains("dialog_text08", s[1]);
	}

	// "TRUE\n": the title's guide blinks, mode select shows its guide and the guest list holds the
	// special guest (guest 201, page dot 13); coming back to the title does not ask again.
	[Fact]
	public void TheSpecialGuestSwitchTurnsTheEventOn()
	{
		string[] s = null;
		Assert.Equal(1, WithCheckServer("TRUE\n", () => s = Screens("wait 300; screen; wait 10; screen; wait 10; screen; tap button_sns; wait 60; tap button_back; wait 200;"
			+ " tap button_start; wait 100; screen; tap button_stage; wait 60; tap button_easy; wait 100; screen; quit")));
		Assert.Contains("/menu_title/guide_special ", s[1] + s[2] + s[3]);
		Assert.Contains("/button_next_mode/guide_special ", s[4]);
		Assert.Contains("/img_guest_page/13 ", s[5]);
		Assert.Contains("next_guest_201", s[5]);
	}

	// Only the exact body "TRUE\n" turns it on; another answer or no server turns it off.
	[Fact]
	public void TheSwitchNeedsTheExactBody()
	{
		foreach (string body in new[] { "TRUE", "true\n", "TRUE\n\n", null }) {
			string[] s = null;
			Assert.Equal(body == null ? 0 : 1, WithCheckServer(body, () => s = Screens("wait 300; screen; wait 10; screen; wait 10; screen; quit")));
			Assert.DoesNotContain("guide_special", s[1] + s[2] + s[3]);
			Assert.Contains("/menu_title/button_start/", s[3]);
		}
	}
}
