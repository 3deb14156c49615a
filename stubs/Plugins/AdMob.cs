// Stand-in for the ads part of the Android native plugin (AdMob banners, interstitials and rewarded
// video). Ads are not rebuilt: a banner is created hidden and keeps whether it is shown, and every
// call logs what would be shown.
using System;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }

public enum GoogleGender { Unknown, Male, Female }

public enum AndroidMonth { JANUARY = 1, FEBRUARY, MARCH, APRIL, MAY, JUNE, JULY, AUGUST, SEPTEMBER, OCTOBER, NOVEMBER, DECEMBER }

public class GoogleMobileAdBanner
{
	public int id;
	public TextAnchor anchor;
	public bool IsVisible;

	public void Show() { IsVisible = true; Debug.Log("Ad: banner " + id + " shown at " + anchor); }
	public void Hide() { IsVisible = false; Debug.Log("Ad: banner " + id + " hidden"); }
	public void Refresh() { Debug.Log("Ad: banner " + id + " refreshed"); }
}

public class AndroidAdMob
{
	public static readonly AndroidAdMob Client = new AndroidAdMob();

	int lastBannerId;

	/// <summary>The banner created last, until it is destroyed.</summary>
	public GoogleMobileAdBanner Banner;

	public event Action OnInterstitialLoaded = delegate { };
	public event Action OnInterstitialOpened = delegate { };

	public void Init(string bannerUnitId) { Debug.Log("Ad: init " + bannerUnitId); }
	public void SetInterstisialsUnitID(string unitId) { }
	public void SetGender(GoogleGender gender) { }
	public void AddKeyword(string keyword) { }
	public void SetBirthday(int year, AndroidMonth month, int day) { }
	public void TagForChildDirectedTreatment(bool value) { }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Banner = new GoogleMobileAdBanner { id = ++lastBannerId, anchor = anchor };
		Debug.Log("Ad: banner " + Banner.id + " created at " + anchor);
		return Banner;
	}

	public void DestroyBanner(int id)
	{
		if (Banner != null && Banner.id == id) Banner = null;
	}

	public void LoadInterstitialAd()
	{
		Debug.Log("Ad: interstitial loaded");
		OnInterstitialLoaded();
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("Ad: interstitial shown");
		OnInterstitialOpened();
	}

	public void StartInterstitialAd()
	{
		LoadInterstitialAd();
		ShowInterstitialAd();
	}
}

public class AndroidAdMobController
{
	public event Action OnRewardedVideoLoaded = delegate { };
	public event Action OnRewardedVideoAdClosed = delegate { };
}
