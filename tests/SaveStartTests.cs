using System;
using System.IO;
using Evlelia;
using Xunit;

public class SaveStartTests
{
	static void AssertSameGoodCopies(string save)
	{
		byte[] primary = File.ReadAllBytes(Path.Combine(save, "Documents", FileManager.GAME_DATA_FILE_NAME));
		Assert.True(primary.Length > 16);
		Assert.Equal(File.ReadAllBytes(Path.Combine(save, "Library", "Caches", FileManager.GAME_DATA_FILE_NAME_CACHE)), primary);
	}

	// A second start reads what the first wrote; a damaged game file comes back from its backup;
	// with both copies damaged the game starts on fresh game data and writes it.
	[Fact]
	public void ASecondStartReadsTheSavesAndMendsDamage()
	{
		string save = Play.NewSaveFolder();
		string game = Path.Combine(save, "Documents", FileManager.GAME_DATA_FILE_NAME);
		Play.Run("wait 10; quit", save);
		Work.systemData.soundVolume = 0.3f;
		Work.systemData.tutorialFlags = 5;
		Work.systemData.rewardViews[1] = true;
		Work.systemData.updated = true;
		Work.gameData.hardStageScores[4] = 1234;
		Work.gameData.easyStageStates[7] = ConstParams.StageState.Unlock;
		Work.gameData.timeAttack3HighScores[0] = 99;
		Work.Save();
		File.WriteAllBytes(game, new byte[] { 1, 2, 3 });

		Assert.Contains("button_sound/Button/Background (95, 78) btn_sq_sound_1", Play.Run("wait 300; screen; quit", save));
		Assert.Equal(5, Work.systemData.tutorialFlags);
		Assert.True(Work.systemData.rewardViews[1]);
		Assert.Equal(1234, Work.gameData.hardStageScores[4]);
		Assert.Equal(ConstParams.StageState.Unlock, Work.gameData.easyStageStates[7]);
		Assert.Equal(99, Work.gameData.timeAttack3HighScores[0]);
		AssertSameGoodCopies(save);

		File.WriteAllBytes(game, new byte[] { 1, 2, 3 });
		File.WriteAllBytes(Path.Combine(save, "Library", "Caches", FileManager.GAME_DATA_FILE_NAME_CACHE), new byte[] { 1, 2, 3 });
		Play.Run("wait 10; quit", save);
		Assert.Equal(0, Work.gameData.hardStageScores[4]);
		Assert.Equal(ConstParams.StageState.Lock, Work.gameData.easyStageStates[7]);
		Assert.Equal(0.3f, Work.systemData.soundVolume);
		AssertSameGoodCopies(save);
		Directory.Delete(save, true);
	}

	// Game data of the thirteen-guest form with no migration marker moves up one slot, slot 0
	// opening; the marker is then written, so a later load leaves it as it is.
	[Fact]
	public void OldGameDataMovesUpOneSlotOnce()
	{
		string root = Play.NewSaveFolder();
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", root);
		var old = new SaveGameDataEntity();
		foreach (var f in typeof(SaveGameDataEntity).GetFields())
			if (f.GetValue(old) is Array a && a.Length == 14) f.SetValue(old, Array.CreateInstance(a.GetType().GetElementType(), 13));
		old.easyStageStates[0] = ConstParams.StageState.Clear;
		old.hardStageScores[12] = 700;
		old.totalPlayGuestCounts[5] = 3;
		FileManager.SaveGameData(old);
		for (int load = 0; load < 2; ++load) {
			Work.Load();
			Assert.Equal(14, Work.gameData.easyStageStates.Length);
			Assert.Equal(ConstParams.StageState.Unlock, Work.gameData.easyStageStates[0]);
			Assert.Equal(ConstParams.StageState.Clear, Work.gameData.easyStageStates[1]);
			Assert.Equal(700, Work.gameData.hardStageScores[13]);
			Assert.Equal(3, Work.gameData.totalPlayGuestCounts[6]);
			Assert.True(FileManager.LoadBakatakoData().initialized);
		}
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", null);
		Directory.Delete(root, true);
	}
}
