// Stand-in for the eAds ad-network plug-in, which is not on these machines: only the members this
// project calls. No ads are fetched; each ad shown prints a line. A video shown once the plug-in is
// initialized is watched to its end; before that it fails.
using System;
using UnityEngine;

public static class eAds {
	public static event Action onVideoSuccess;
	public static event Action onVideoFailed;
	private static bool initialized;
	private static bool banner;

	public static void Reset() {
		onVideoSuccess = null;
		onVideoFailed = null;
		initialized = false;
		banner = false;
	}

	public static void Initialize() {
		initialized = true;
	}

	public static bool VideoIsReady() {
		return initialized;
	}

	public static void VideoShow(bool incentivized) {
		var handler = initialized ? onVideoSuccess : onVideoFailed;
		Engine.Log("ad: video " + (initialized ? "watched" : "failed"));
		if (handler != null) {
			handler();
		}
	}

	public static void InterShow() {
		Engine.Log("ad: interstitial shown");
	}

	public static void MoreGames() {
		Engine.Log("ad: more games shown");
	}

	public static void BannerShow(bool show) {
		if (show != banner) {
			Engine.Log("ad: banner " + (show ? "on" : "off"));
		}
		banner = show;
	}
}
