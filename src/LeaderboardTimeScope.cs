namespace Evlelia
{
	/// <summary>Time range of a leaderboard; GameServicesManager.ShowLeaderboard ignores it.</summary>
	public enum LeaderboardTimeScope
	{
		AllTime,
	}
}

// Imported by Work and AchievementManager; nothing is used from them.
namespace Evlelia.DB {}
namespace NorbeRa {}
