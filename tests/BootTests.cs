/*
 * Boots from a fresh save folder, waits 300, then checks that the screen shows no exception and
 * all five title-menu buttons, and that both save files exist under Documents.
 */
using System.IO;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootReachesTheTitleAndWritesTheSaves()
	{
		string save = Play.NewSaveFolder();
		string shown = Play.Run("wait 300; screen; quit", save);
		Assert.DoesNotContain("Exception", shown);
		foreach (string button in new[] { "button_start", "button_sound", "button_credit", "button_sns", "button_copyright" })
			Assert.Contains("/menu_title/" + button + "/", shown);
		foreach (string file in new[] { "SystemData.bin", "GameData.bin" })
			Assert.True(File.Exists(Path.Combine(save, "Documents", file)), file);
	}
}
