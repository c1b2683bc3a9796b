using System;
using System.IO;
using System.Reflection;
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

	public static string Run(string commands, string saveFolder = null)
	{
		Engine.Reset();
		// Task wakes the shared sound player and touch pointer once per process.
		typeof(Evlelia.Task).GetField("f_systemInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Environment.SetEnvironmentVariable("TAKOYAKI_DATA", saveFolder ?? NewSaveFolder());
		TextWriter old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			Program.Run(new StringReader(commands.Replace("; ", "\n")));
		} finally {
			Console.SetOut(old);
		}
		return output.ToString();
	}
}
