/*
 * Holds system save data; the constructor calls Init, which zeroes the flags and date, sets sound
 * volume to 1 and clears the view arrays.
 */
namespace Evlelia
{
	/// <summary>
	/// システム情報
	/// </summary>
	public class SaveSystemDataEntity
	{		
		public bool updated;
		public int systemFlags;
		public int tutorialFlags;
		public float soundVolume = 1.0f;
		public int informationDate;
		public bool[] rewardViews = new bool[3];
		public bool[] cororoRewardViews = new bool[3];
		public bool[] bakabonRewardViews = new bool[3];
		
		public SaveSystemDataEntity()
		{
			Init();
		}

		public void Init()
		{
			systemFlags = 0;
			tutorialFlags = 0;
			soundVolume = 1.0f;
			informationDate = 0;
			// Each array has three entries; Init leaves updated unchanged.
			for ( int i = 0; i < 3; i++ ) {
				rewardViews[i] = false;
				cororoRewardViews[i] = false;
				bakabonRewardViews[i] = false;
			}
		}
	}
}
