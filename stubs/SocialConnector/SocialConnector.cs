// Stand-in for the SocialConnector native share plug-in: it can post, and prints what it posts.
// The callers give no receiver for the OnPostDone/OnPostCancel answer; Result clears the flag
// _PostWait waits on before posting, so no answer is sent.
using UnityEngine;

public static class SocialConnector
{
	public enum ServiceType
	{
		Twitter,
	}

	public static bool CanPostToType(ServiceType type)
	{
		return true;
	}

	public static void PostMessage(ServiceType type, string text, string url, string imagePath)
	{
		Debug.Log("SocialConnector.PostMessage " + type + ": text \"" + text + "\" url " + url + " image " + imagePath);
	}
}
