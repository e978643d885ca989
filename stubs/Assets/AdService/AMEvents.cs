// Stand-in for the ad service: an interstitial shown here is shown and closed at once; the build's parameters are plain defaults.
using System;

namespace AMEvents.Ad
{
	public static class Interstitial
	{
		public static event Action Impression, VideoImpression, Finished, VideoFinished;

		public static void ShowInterstitial()
		{
			Impression?.Invoke();
			Finished?.Invoke();
		}

		public static void ShowMandatoryInterstitial()
		{
			ShowInterstitial();
		}
	}
}

public static class AMConfigsParser
{
	public class BuildParams
	{
		public bool hasBanner;
		public string build_type = "", innerID = "";
	}

	public static readonly BuildParams AMBuildParamsInside = new BuildParams();
}
