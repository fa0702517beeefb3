// Stand-in for the banner-ad plug-in: it keeps the set-up and, once set up, enabled and shown,
// writes one line for the banner. No network, no ad is fetched.
using System;

public static class AdvertisementHandler
{
	public enum AdvSize { SMART_BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { TOP }
	public enum AnimationInType { FADE_IN }
	public enum AnimationOutType { FADE_OUT }
	public enum LevelOfDebug { NONE }

	static string adId;
	static AdvSize adSize;
	static AdvOrientation adOrientation;
	static Position adPosition;
	static bool adsEnabled;

	public static void Instantiate(string id, AdvSize size, AdvOrientation orientation, Position position, Position secondaryPosition, bool testMode, string testDeviceId, AnimationInType animationIn, AnimationOutType animationOut, LevelOfDebug levelOfDebug)
	{
		adId = id;
		adSize = size;
		adOrientation = orientation;
		adPosition = position;
	}

	public static void EnableAds()
	{
		adsEnabled = true;
	}

	public static void ShowAds()
	{
		if (adId != null && adsEnabled)
			Console.WriteLine("Banner " + adId + " shown: " + adSize + ", " + adOrientation + ", " + adPosition);
	}
}
