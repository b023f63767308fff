// Stand-ins for the ad service (AdsManager) and the platform's share sheet (SocialNetworks): each call is
// logged, nothing is shown or shared.
using UnityEngine;

public static class AdsManager
{
	public static void ShowBanner() => Host.Write("[ads] ShowBanner");
	public static void HideBanner() => Host.Write("[ads] HideBanner");
	public static void ShowAdmobInterstitial() => Host.Write("[ads] ShowAdmobInterstitial");
	public static void ShowAdmobInterstitialSecond() => Host.Write("[ads] ShowAdmobInterstitialSecond");
}

public static class SocialNetworks
{
	public static void ShareURL(string title, string url) => Host.Write($"[share] {title} {url}");
}
