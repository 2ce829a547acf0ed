// Stand-in for the game's Android activity (UnityPlayer.currentActivity: ads, billing, analytics), which can't be had here: ads are always ready and report closed at once, billing never completes, analytics print.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class AndroidActivity {
		// What getTestType answers; only tests set it.
		public static int testType;
		// Names of the methods called on the activity, in order.
		public static List<string> calls = new List<string>();

		internal static object Call(string method, object[] args) {
			calls.Add(method);
			switch (method) {
			case "internalHasInterstitialAdsReady":
			case "internalIsVideoAdsReady":
			case "CheckNetworkAccess":
				return true;
			case "internalShowAdsInterstitial":
				Report("InterstitialAdClosedCallBack", "interstitial");
				break;
			case "internalShowVideoAds":
				Report("VideoAdsClosedCallBack", "video");
				break;
			case "getTestType": return testType;
			case "getScreenWidth": return Screen.width;
			case "getScreenHeight": return Screen.height;
			case "getAPILevel": return 26;
			case "getPhoneMemory": return 2048L;
			case "getModel": return "Stand-in";
			case "flurryLogEvent":
			case "flurryLogEventMap":
				Console.WriteLine("[analytics] " + string.Join(" ", args));
				break;
			case "showToastLong":
			case "showToastShort":
				Console.WriteLine("[toast] " + args[0]);
				break;
			}
			return null;
		}

		// The ad was shown and closed: tell the game as the Android side does.
		static void Report(string message, string adsType) {
			GameObject go = GameObject.Find("Platform");
			if (go != null) go.SendMessage(message, adsType);
		}
	}
}
