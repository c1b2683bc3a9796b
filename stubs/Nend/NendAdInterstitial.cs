// Stand-in for the Nend ad SDK's interstitial ad. It has no ads to show: Load raises AdLoaded,
// Show raises AdShown with a result other than AD_SHOW_SUCCESS, both at once.
using System;
using UnityEngine;
using NendUnityPlugin.Common;

namespace NendUnityPlugin.Common
{
	public enum NendAdInterstitialShowResult
	{
		AD_SHOW_SUCCESS,
		AD_LOAD_INCOMPLETE,
	}
}

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitialLoadEventArgs : EventArgs
	{
	}

	public class NendAdInterstitialClickEventArgs : EventArgs
	{
	}

	public class NendAdInterstitialShowEventArgs : EventArgs
	{
		public NendAdInterstitialShowResult ShowResult;
	}

	/// <summary>A singleton component; Instance makes its own object on first use.</summary>
	public class NendAdInterstitial : MonoBehaviour
	{
		private static NendAdInterstitial f_instance = null;

		public static NendAdInterstitial Instance
		{
			get
			{
				if (f_instance == null)
				{
					f_instance = new GameObject("NendAdInterstitial").AddComponent<NendAdInterstitial>();
				}
				return f_instance;
			}
		}

		public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;
		public event EventHandler<NendAdInterstitialShowEventArgs> AdShown;
		public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;

		public void Load(string apiKey, string spotId)
		{
			Debug.Log("NendAdInterstitial.Load apiKey " + apiKey + " spotId " + spotId);
			if (AdLoaded != null) AdLoaded(this, new NendAdInterstitialLoadEventArgs());
		}

		public void Show(string spotId)
		{
			Debug.Log("NendAdInterstitial.Show spotId " + spotId + ": no ad to show");
			if (AdShown != null) AdShown(this, new NendAdInterstitialShowEventArgs { ShowResult = NendAdInterstitialShowResult.AD_LOAD_INCOMPLETE });
		}
	}
}
