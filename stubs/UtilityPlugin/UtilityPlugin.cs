// Stand-in for the native UtilityPlugin: no other app plays music here.
public static class UtilityPlugin
{
	public static bool IsMusicPlaying()
	{
		return false;
	}
}
