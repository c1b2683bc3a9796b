using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Evlelia;
using UnityEngine;

// Plays the game in this process through the start's own code (Program.Run), as a player types
// commands, and gives back what it printed. Each call boots afresh; the save folder is kept
// between calls when the same one is passed.
public static class Play
{
	public static string NewSaveFolder()
	{
		return Path.Combine(Path.GetTempPath(), "takoyaki-test-" + Guid.NewGuid().ToString("N"));
	}

	// beforeLine, if given, sees each command line just before the start acts on it.
	public static string Run(string commands, string saveFolder = null, Action<string> beforeLine = null)
	{
		Engine.Reset();
		// Task wakes the shared sound player and touch pointer once per process.
		typeof(Evlelia.Task).GetField("f_systemInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// A run that ends in the exit question leaves its pause groups set.
		typeof(Evlelia.Base).GetField("f_pauseMask", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		// The prefab database is made once per process, as the scene's first object; Reset destroyed it.
		typeof(Evlelia.PrefabDatabase).GetField("f_instance", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, new GameObject("PrefabDatabase").AddComponent("PrefabDatabase"));
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", saveFolder ?? NewSaveFolder());
		TextWriter old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			Program.Run(new Lines(commands.Replace("; ", "\n"), beforeLine));
		} finally {
			Console.SetOut(old);
		}
		return output.ToString();
	}

	// Plays with each command echoed as "> command"; part i (from 1) holds what the i-th "screen"
	// printed and the log up to the next one.
	// A save folder made here is removed after.
	public static string[] Screens(string commands, string save = null, Action<string> beforeLine = null)
	{
		string folder = save ?? NewSaveFolder();
		try {
			return Run(commands, folder, line => { Console.WriteLine("> " + line); if (beforeLine != null) beforeLine(line); })
				.Split("> screen\n");
		} finally {
			if (save == null && Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	// A new save folder holding fresh saves with change made to them.
	public static string Saved(Action change)
	{
		string save = NewSaveFolder();
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", save);
		Work.Load();
		change();
		Work.Save();
		return save;
	}

	// The value a number block shows (its digit sprites, ones first).
	public static int Number(string screen, string block) => int.Parse(string.Concat(Regex.Matches(screen, block + @"/(\d) \S+ \S+ number_\w+_(\d)_m")
		.OrderByDescending(m => m.Groups[1].Value).Select(m => m.Groups[2].Value)));

	// To a Shop round with the first guest page: Cororo at Easy, 90 s, an order of six balls with
	// all four toppings, then one of six with sauce. The button_howto taps close the Shop and
	// Recipe pages when they show.
	public const string ShopRound = "wait 300; tap button_start; wait 120; tap button_stage; wait 120; tap button_easy; wait 120; tap button_ok; wait 60;"
		+ " tap 320 588; wait 600; tap button_howto; wait 200; tap button_game_start; wait 200; tap button_howto; wait 150; tap button_howto; wait 300";

	// Cooking on the centre griddle (holes 6..11) and topping on the tray, as a player does (30
	// frames a second): the tools, and the screen points of the centre view's holes and of the
	// tray slots 1..6.
	public const string Oil = "tap button_m_item01_griddle01", Dough = "tap button_m_item01_griddle02", Tako = "tap button_m_item01_griddle03",
		Pick = "tap button_m_item01_griddle04", Sauce = "tap button_b_item01_griddle01", Mayo = "tap button_b_item01_griddle02",
		Bonito = "tap button_b_item01_griddle03", Seaweed = "tap button_b_item01_griddle04";
	public static readonly int[][] Holes = { new[] { 200, 798 }, new[] { 200, 578 }, new[] { 200, 358 }, new[] { 440, 798 }, new[] { 440, 578 }, new[] { 440, 358 } };
	public static readonly int[][] Slots = { new[] { 110, 728 }, new[] { 320, 728 }, new[] { 530, 728 }, new[] { 110, 488 }, new[] { 320, 488 }, new[] { 530, 488 } };
	public static readonly int[] All = { 0, 1, 2, 3, 4, 5 };

	public static string Taps(int[][] at, params int[] which) => string.Join("; ", which.Select(i => $"tap {at[i][0]} {at[i][1]}; wait 1"));
	public static string Each(Func<int, string> f, params int[] which) => string.Join("; ", which.Select(f));
	// Quick strokes over a hole spread the oil.
	public static string Oiled(int h) => $"press {Holes[h][0]} {Holes[h][1]}; move {Holes[h][0] + 30} {Holes[h][1]}; move {Holes[h][0]} {Holes[h][1]};"
		+ $" move {Holes[h][0] + 30} {Holes[h][1]}; move {Holes[h][0]} {Holes[h][1]}; release; wait 1";
	// The pick dragged up and down beside the ball turns it over (one cook level).
	public static string Roll(int h) => $"press {Holes[h][0] - 40} {Holes[h][1] + 20}; "
		+ string.Join("; ", Enumerable.Range(0, 8).Select(i => $"move {Holes[h][0] - 40} {Holes[h][1] + (i % 2 == 0 ? 80 : 20)}")) + "; release; wait 1";
	// Dough and octopus in the holes, then two turns two seconds apart; a third makes them done.
	public static string Cook(bool oil, params int[] h) => (oil ? Oil + "; " + Each(Oiled, h) + "; " : "") + Dough + "; " + Taps(Holes, h) + "; " + Tako + "; "
		+ Taps(Holes, h) + "; wait 90; " + Pick + "; " + Each(Roll, h) + "; wait 62; " + Each(Roll, h) + "; wait 62";
	// The third turn, and wait frames on the balls go to the tray.
	public static string Done(int wait, params int[] h) => Each(Roll, h) + $"; wait {wait}; " + Taps(Holes, h);
	// Each tool's topping on all six slots.
	public static string Top(params string[] tools) => string.Join("; ", tools.Select(t => t + "; " + Taps(Slots, All)));

	class Lines : StringReader
	{
		readonly Action<string> f_beforeLine;
		public Lines(string text, Action<string> beforeLine) : base(text) { f_beforeLine = beforeLine; }
		public override string ReadLine()
		{
			string line = base.ReadLine();
			if (line != null && f_beforeLine != null) f_beforeLine(line);
			return line;
		}
	}

	// Runs play with http_proxy naming a server on 127.0.0.1 that answers a request for path with
	// body (anything else 404); with body null nothing listens there. Gives how often path was
	// asked for. (HttpListener would refuse the proxy's requests for other hosts.)
	public static int WithServer(string path, string body, Action play)
	{
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		int port = ((IPEndPoint)server.LocalEndpoint).Port, asked = 0;
		if (body == null) server.Stop();
		else new Thread(() => {
			try {
				while (true) using (TcpClient c = server.AcceptTcpClient()) {
					var reader = new StreamReader(c.GetStream());
					bool hit = reader.ReadLine().Contains(path + " ");
					while (reader.ReadLine() != "") { }
					if (hit) Interlocked.Increment(ref asked);
					byte[] b = Encoding.UTF8.GetBytes(hit ? body : "");
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (hit ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n");
					c.GetStream().Write(head, 0, head.Length);
					c.GetStream().Write(b, 0, b.Length);
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		try {
			play();
		} finally {
			Environment.SetEnvironmentVariable("http_proxy", null);
			server.Stop();
		}
		return asked;
	}

	// Plays as a fresh start (the special-guest check is made once a process) with a server that
	// answers the check with body (see WithServer). Gives how often the check was asked.
	public static int WithCheckServer(string body, Action play)
	{
		bool oldCheck = Work.bakatakoCheck, oldOn = Work.bakabonAppeared;
		Work.bakatakoCheck = false;
		try {
			return WithServer("/kurutako/bakabon_ver_check.php", body, play);
		} finally {
			Work.bakatakoCheck = oldCheck;
			Work.bakabonAppeared = oldOn;
		}
	}
}
