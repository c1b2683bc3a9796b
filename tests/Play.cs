using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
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
}
