// Stand-in for the Android side that the game reaches through AndroidJavaClass: the game's own Java activity,
// which fronts the ad network. No ads are fetched: an ad is always ready, a rewarded video
// is watched to the end at once, and each call prints one line saying what it did.
using UnityEngine;

namespace Android
{
	[JavaClass]
	public static class UnityPlayerActivity
	{
		public static bool bannerShowing;

		public static void ShowHT() { Debug.Log("[android] ShowHT"); }
		public static bool mediaAvaialble() { return true; }
		public static bool interstitalAvaialble() { return true; }

		/// <summary>The rewarded video plays to its end, and the reward goes back to the game.</summary>
		public static void showMedia()
		{
			Debug.Log("[android] rewarded video shown and watched");
			UnityPlayer.UnitySendMessage("GameLogic", "HeyZap_GiveReward", "");
		}
		public static void showInterstitial()
		{
			Debug.Log("[android] interstitial shown");
			UnityPlayer.UnitySendMessage("GameLogic", "Heyzap_Showing_Interstital", "");
		}
		public static void showBanner() { bannerShowing = true; Debug.Log("[android] banner shown"); }
		public static void hideBanner() { bannerShowing = false; Debug.Log("[android] banner hidden"); }
	}
}
