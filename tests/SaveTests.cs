/*
 * Checks two things: that a sheet asset is read by cell address and by column, row and sheet, and
 * that save data written by Work.Save comes back through Work.Load. It comes back from the backup
 * copies when the primary files are damaged, and as fresh data when both copies are damaged. The
 * assembly attribute runs the tests one at a time, since they share the static Work fields and the
 * TAKOYAKI_DATA variable that names the save folder.
 */
using System;
using System.IO;
using Evlelia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
	// Sheet reads its ExcelDataEntity through Resources.Load, so the test writes one there:
	// sheet "A" is 3x5 from index 0, sheet "B" is 2x2 from index 15; each cell holds its address.
	[Fact]
	public void SheetReadsCellByAddressAndByColumnRowSheet()
	{
		string[] cells = new string[19];
		// Sheet A is row-major with three columns: i = 7 gives column 'A' + 1 = 'B' and row 7 / 3
		// + 1 = 3, so "A:B3".
		for (int i = 0; i < 15; ++i) cells[i] = "A:" + (char)('A' + i % 3) + (i / 3 + 1);
		// Cell B1 (i = 1) holds "7" in place of its address, for the GetInteger check.
		for (int i = 0; i < 4; ++i) cells[15 + i] = (i == 1 ? "7" : "B:" + (char)('A' + i % 2) + (i / 2 + 1));
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "ExcelPrefabs");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "SheetTest.json"), Newtonsoft.Json.JsonConvert.SerializeObject(new {
			type = "ExcelDataEntity", rowMaxes = new[] { 5, 2 }, cellMaxes = new[] { 3, 2 },
			sheetNames = new[] { "A", "B" }, startIndexes = new[] { 0, 15 }, cellDatas = cells }));

		Sheet sheet = new Sheet();
		sheet.LoadAsset("SheetTest");
		Assert.Equal("A:C5", sheet.GetString("C5"));
		Assert.Equal("B:A2", sheet.GetString("A2", "B"));
		// Columns and rows count from 1: column 2, row 4 is index 3 * 3 + 1 = 10, which holds
		// "A:B4".
		Assert.Equal("A:B4", sheet.GetString(2, 4, "A"));
		Assert.Equal("B:B2", sheet.GetString(2, 2, 1));
		Assert.Equal(7, sheet.GetInteger(2, 1, "B"));
	}

	// Work.Load / Work.Save, as the game calls them, through FileManager under persistentDataPath.
	[Fact]
	public void SaveDataIsWrittenReadBackAndRecovered()
	{
		string root = Play.NewSaveFolder();
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", root);
		try {
			Work.Load();
			Assert.Equal(ConstParams.StageState.Unlock, Work.gameData.easyStageStates[0]);
			Work.systemData.soundVolume = 0.5f;
			Work.systemData.updated = true;
			Work.gameData.totalCookBallCount = 42;
			Work.gameData.hardStageStates[9] = ConstParams.StageState.Clear;
			Work.Save();
			string system = Path.Combine(root, "Documents", FileManager.SYSTEM_DATA_FILE_NAME);
			string game = Path.Combine(root, "Documents", FileManager.GAME_DATA_FILE_NAME);
			Assert.True(File.Exists(system) && File.Exists(game));

			// Read back; then with damaged primary files, from the backups.
			for (int pass = 0; pass < 2; ++pass) {
				// With both fields cleared, the checks can pass only on what Load reads.
				Work.systemData = null;
				Work.gameData = null;
				Work.Load();
				Assert.Equal(0.5f, Work.systemData.soundVolume);
				Assert.Equal(42, Work.gameData.totalCookBallCount);
				Assert.Equal(ConstParams.StageState.Clear, Work.gameData.hardStageStates[9]);
				// Damaged at the end of pass 0, so pass 1 must read the Library/Caches copies.
				File.WriteAllBytes(system, new byte[] { 1, 2, 3 });
				File.WriteAllBytes(game, new byte[] { 1, 2, 3 });
			}

			// Both copies damaged: fresh data.
			File.WriteAllBytes(Path.Combine(root, "Library", "Caches", FileManager.SYSTEM_DATA_FILE_NAME_CACHE), new byte[] { 1, 2, 3 });
			File.WriteAllBytes(Path.Combine(root, "Library", "Caches", FileManager.GAME_DATA_FILE_NAME_CACHE), new byte[] { 1, 2, 3 });
			Work.Load();
			// Fresh defaults differ from the saved values, so these checks show nothing was read
			// from the damaged files.
			Assert.Equal(1.0f, Work.systemData.soundVolume);
			Assert.Equal(0, Work.gameData.totalCookBallCount);
			Assert.Equal(ConstParams.StageState.Lock, Work.gameData.hardStageStates[9]);
		} finally {
			Environment.SetEnvironmentVariable("TAKOYAKI_DATA", null);
			Directory.Delete(root, true);
		}
	}
}
