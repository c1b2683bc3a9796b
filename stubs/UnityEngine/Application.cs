// Stand-in for UnityEngine.Application, Time, Screen, SystemInfo, RenderSettings and Debug: the
// device is an Android phone with a 640x1136 screen; time advances one fixed step per frame.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;

		// The app's data folder is TAKOYAKI_DATA (default: "save" in the current directory);
		// as on Android, persistentDataPath is its "files" folder, and FileManager keeps the
		// saves beside it in "Documents".
		public static string persistentDataPath
		{
			get {
				string dir = Path.Combine(Path.GetFullPath(Environment.GetEnvironmentVariable("TAKOYAKI_DATA") ?? "save"), "files");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// Japanese, the game's own language (it carries jp and en texts).
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		// Ends the run after the current frame.
		public static void Quit() { Engine.quitRequested = true; }
	}

	public enum SystemLanguage { English, Japanese }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Time
	{
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		// The sum of the fixed steps, so runs are the same every time.
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance()
		{
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			frameCount++;
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void Reset() { timeScale = 1; frameCount = 0; deltaTime = 0; time = 0; realtimeSinceStartup = 0; }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static bool supportsGyroscope { get { return false; } }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
	}
}
