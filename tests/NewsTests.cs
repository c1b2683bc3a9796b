using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Evlelia;
using Xunit;

public class NewsTests
{
	static string Today { get { DateTime d = DateTime.Now; return d.Year + "/" + d.Month + "/" + d.Day; } }

	// Plays with a server that answers the news list (see Play.WithServer); gives how often the
	// list was asked for.
	static int PlayThroughProxy(string list, string commands, string save, out string shown)
	{
		string output = null;
		int asked = Play.WithServer("/kurutako_info/information.txt", list, () => output = Play.Run(commands, save));
		shown = output;
		return asked;
	}

	[Fact]
	public void TodaysNewsPageOpensOnTheTitleOnceADay()
	{
		string save = Play.NewSaveFolder(), shown;
		string list = "//" + Today + " " + Today + " hidden:" + Today + " " + Today + " todaypage:";
		Assert.Equal(1, PlayThroughProxy(list, "wait 300; tap button_info_close; wait 60; screen; quit", save, out shown));
		foreach (string call in new[] { "Init(WebView)", "SetMargins(50, 208, 50, 208)", "LoadURL(http://info-server.example/kurutako_info/todaypage/index.html)", "SetVisibility(False)" })
			Assert.Contains("WebViewPlugin " + call, shown);
		Assert.Contains("/menu_title/button_start/", shown);

		// A second start the same day goes straight on to the title.
		Assert.Equal(0, PlayThroughProxy(list, "wait 300; screen; quit", save, out shown));
		Assert.DoesNotContain("WebViewPlugin", shown);
		Assert.Contains("/menu_title/button_start/", shown);
		Directory.Delete(save, true);
	}

	// The day is stamped before the fetch, so with no server the title goes on and the day is used.
	[Fact]
	public void TheDayIsStampedEvenWithNoAnswer()
	{
		string save = Play.NewSaveFolder(), shown;
		PlayThroughProxy(null, "wait 200; screen; quit", save, out shown);
		Assert.DoesNotContain("WebViewPlugin", shown);
		Assert.Contains("/menu_title/button_start/", shown);
		DateTime d = DateTime.Now;
		Assert.Equal(d.Year * 10000 + d.Month * 100 + d.Day, FileManager.LoadSystemData().informationDate);
		Directory.Delete(save, true);
	}

	// Entries are split by ':'; one whose first or second character is '/' is a comment; an
	// entry holds today when start <= today <= end; one of its names is picked.
	[Fact]
	public void TheListOpensOnlyAnEntryWhoseDatesHoldToday()
	{
		var info = (Information)RuntimeHelpers.GetUninitializedObject(typeof(Information));
		Func<string, string> pick = text => {
			typeof(Information).GetField("f_informationText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, text);
			typeof(Information).GetField("f_nowtime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, 20240615);
			return (string)typeof(Information).GetMethod("GetInformation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, null);
		};
		string others = "//2024/6/15 2024/6/15 c1:\n//2024/6/1 2024/6/30 c2:2024/6/16 2024/12/31 future:2024/1/1 2024/6/14 past";
		Assert.Null(pick(others));
		string url = pick(others + ":2024/6/15 2024/6/15 a b:");
		Assert.Contains(url, new[] { "http://info-server.example/kurutako_info/a/index.html", "http://info-server.example/kurutako_info/b/index.html" });
	}
}
