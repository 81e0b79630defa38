/*
 * Singleton that gates AdMob banners and interstitials and Chartboost ads behind per-network
 * enable flags and a no-ads switch, and holds the rate-us setup and the back-press hook.
 * Initializer enables each network through InitAdMob and InitChartBoost. PurchaseManager turns on
 * no-ads mode through ActivateNoAds or CheckNoAds, after which IsUseAdMob and IsUseChartBoost read
 * false and the bottom banner is destroyed. Interstitials are throttled by a request counter, then
 * by a minimum gap in minutes saved to PlayerPrefs as a Unix timestamp, then by a coin flip.
 */
using UnityEngine;
using System;
using PelbeLor.Library.Unity;
using PelbeLor.Library;


namespace PelbeLor
{
	public class DRABEROAdManager : TMonoSingleton<DRABEROAdManager>
	{
		/// <summary>
		/// PlayerPrefs key for the time of the last shown interstitial, stored as a Unix timestamp
		/// int so the minute gap survives restarts.
		/// </summary>
		private const string m_lastAdMobInterstisialTimeKey = "LastAdmobInterstisialTimeAd";
		
		private bool m_isUseAdMob;
		/// <summary>
		/// Id returned by CreateAdBanner; 0 means no banner has been created, and HideAdMobBanner
		/// relies on that.
		/// </summary>
		private int m_adMobBannerId;
		/// <summary>
		/// Same 0-means-none rule; set by LoadAdMobMiddleBanner, either after the bottom banner
		/// loads or on the first ShowAdMobMiddleBanner.
		/// </summary>
		private int m_adMobMiddleBannerId;
		private bool m_isUseChartBoost;
		private bool m_isNoAdModeActivate;
		private bool m_isInitRateUs;
		private string m_rateUsAppId = string.Empty;
		/// <summary>
		/// Counts ShowAdMobInterstisial calls made while AdMob is enabled; it is never reset, so
		/// once it reaches AdMobInterstiscialDelayCount the count gate stays open.
		/// </summary>
		private int m_adMobInterstiscialRequestCount;
		private DateTime m_lastAdMobInterstisialTime;
		/// <summary>
		/// An interstitial needs strictly more than this many minutes since the last shown one.
		/// </summary>
		public int AdMobInterstiscialMinute = 3;
		/// <summary>
		/// Number of requests before the first one is let through: with 4, calls 1 to 3 return
		/// early and call 4 is the first to reach the time check.
		/// </summary>
		public int AdMobInterstiscialDelayCount = 4;

		public bool IsUseAdMob { get { return m_isUseAdMob && !m_isNoAdModeActivate; } }
		public bool IsUseChartBoost { get { return m_isUseChartBoost && !m_isNoAdModeActivate; } }
		public bool IsInitRateUs { get { return m_isInitRateUs; } }
		
		public override void Initialize()
		{
			// Restores the last interstitial time saved by ShowAdMobInterstisial.
			if(PlayerPrefs.HasKey(m_lastAdMobInterstisialTimeKey) == true)
			{
                m_lastAdMobInterstisialTime = Utility.ConvertFromUnixTimestamp(PlayerPrefs.GetInt(m_lastAdMobInterstisialTimeKey));
            }
			else
			{
				// With no saved time, backdates it five minutes so the default 3-minute gap
				// already passes; the value is saved at once.
				m_lastAdMobInterstisialTime = DateTime.UtcNow.AddMinutes(-5);
                PlayerPrefs.SetInt(m_lastAdMobInterstisialTimeKey, Utility.ConvertToUnixTimestamp(m_lastAdMobInterstisialTime));
			}
		}
		
		public void CheckNoAds()
		{
			// PurchaseManager calls this after a billing connection succeeds and on restore; the
			// check uses the stored no-ads product id.
			if(TMonoSingleton<PurchaseManager>.Instance.IsNoAdsPurchased() == true)
			{
				ActivateNoAds();
			}
		}

		public void ActivateNoAds()
		{
			m_isNoAdModeActivate = true;
			// Destroys the bottom banner; the middle banner is not touched here, but
			// ShowAdMobMiddleBanner refuses once IsUseAdMob is false.
			HideAdMobBanner();
		}

		//--------------------------------------
		// ADMOB
		//--------------------------------------
		public void InitAdMob()
		{
			// Set before the controller check, so AdMob counts as enabled even when the early
			// return below is taken.
			m_isUseAdMob = true;
			
			SA_Singleton<UM_AdManager>.instance.Init();
			// Keeps the ad manager object alive across scene loads.
			GameObject.DontDestroyOnLoad(SA_Singleton<UM_AdManager>.instance);
		
			if(GoogleMobileAd.controller == null)
			{
				return;
			}
			
			// Reloads an interstitial each time one closes, so the next show has an ad to use.
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", LoadAdMobInterstitial);
			LoadAdMobInterstitial();
		}

		/// <summary>
		/// Passed as the load callback to CreateAdBanner in ShowAdMobBanner; a load also prepares
		/// the middle banner if none exists yet.
		/// </summary>
		public void OnAdMobBannerLoaded()
		{
			if(m_adMobMiddleBannerId == 0)
			{
				LoadAdMobMiddleBanner();
			}

			// Registered once, whether or not InitAdMob found the controller.
			GoogleMobileAd.controller.removeEventListener("on_interstitial_ad_closed", LoadAdMobInterstitial);
			// Removing before adding keeps a single close listener however many times a banner
			// loads.
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", LoadAdMobInterstitial);
		}

		public void ShowAdMobBanner(TextAnchor anchor = TextAnchor.LowerCenter, GADBannerSize bannerSize = GADBannerSize.SMART_BANNER)
		{	
			if(IsUseAdMob == false)
			{ 
				return; 
			}

			// Overwrites the stored id on every call.
			m_adMobBannerId = SA_Singleton<UM_AdManager>.instance.CreateAdBanner(anchor, bannerSize, true, OnAdMobBannerLoaded);
		}

		public void HideAdMobBanner()
		{
			if(m_adMobBannerId != 0)
			{
				SA_Singleton<UM_AdManager>.instance.DestroyBanner(m_adMobBannerId);
			}
		}

		public void LoadAdMobMiddleBanner()
		{
			// Medium rectangle anchored at the screen centre, created ahead so
			// ShowAdMobMiddleBanner can show it once it has loaded.
			m_adMobMiddleBannerId =   SA_Singleton<UM_AdManager>.instance.CreateAdBanner(TextAnchor.MiddleCenter, GADBannerSize.MEDIUM_RECTANGLE, false);
		}
		
		public void ShowAdMobMiddleBanner()
		{
			if(IsUseAdMob == false)
			{ 
				return; 
			}

			if(m_adMobMiddleBannerId == 0)
			{
				LoadAdMobMiddleBanner();
			}
			
			// If it has not loaded yet, this call shows nothing and a later call must try again.
			if(SA_Singleton<UM_AdManager>.instance.IsBannerLoaded(m_adMobMiddleBannerId) == false)
			{
				return;
			}

			SA_Singleton<UM_AdManager>.instance.ShowBanner(m_adMobMiddleBannerId);
		}
		
		public void HideAdMobMiddleBanner()
		{
			if(m_adMobMiddleBannerId != 0)
			{
				SA_Singleton<UM_AdManager>.instance.HideBanner(m_adMobMiddleBannerId);
			}
		}
		
		public void LoadAdMobInterstitial()
		{
			SA_Singleton<UM_AdManager>.instance.LoadInterstiticalAd();
		}
		
		public void ShowAdMobInterstisial()
		{
			if(IsUseAdMob == false)
			{ 
				return; 
			}

			m_adMobInterstiscialRequestCount++;
			// Starts loading an interstitial on the second request, ahead of the first request
			// that can show one.
			if(m_adMobInterstiscialRequestCount == 2)
			{
				LoadAdMobInterstitial();
			}
			
			if(AdMobInterstiscialDelayCount > m_adMobInterstiscialRequestCount)
			{
				return;
			}
			
			// Example with the 3-minute setting: last shown 2.5 minutes ago returns here; 3.1
			// minutes ago passes.
			if(AdMobInterstiscialMinute >= (DateTime.UtcNow - m_lastAdMobInterstisialTime).TotalMinutes)
			{
				return;
			}
			
			// Range with ints excludes the upper bound and returns 0 or 1, so about half the
			// otherwise allowed requests are skipped without resetting the timer.
			if(UnityEngine.Random.Range(0, 2) == 0)
			{
				return;
			}
		
			// The timer is saved before showing, so the gap counts from this request whether or
			// not an ad is ready.
			m_lastAdMobInterstisialTime = DateTime.UtcNow;
			PlayerPrefs.SetInt(m_lastAdMobInterstisialTimeKey, Utility.ConvertToUnixTimestamp(m_lastAdMobInterstisialTime));

			SA_Singleton<UM_AdManager>.instance.ShowInterstiticalAd();
		}

		//--------------------------------------
		// CHART BOOST
		//--------------------------------------
		public void InitChartBoost()
		{
			m_isUseChartBoost = true;
			// Pre-caches an interstitial and the More Apps page at the default location so the
			// show calls have content.
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
			ChartboostSDK.Chartboost.cacheMoreApps (ChartboostSDK.CBLocation.Default);
		}

		public void ShowChartBoostInterstiscial()
		{
			if(IsUseChartBoost == false)
			{ 
				return; 
			}
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		}

		/// <summary>
		/// No IsUseChartBoost check here, so this runs in no-ads mode and without InitChartBoost
		/// too.
		/// </summary>
		public void ShowChartBoostMoreApps()
		{
			Debug.Log("Show More Apps 1");
			Debug.Log("Show More Apps 2");
			//Show More Apps
			ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
		}

		//--------------------------------------
		// NATIVE
		//--------------------------------------
		public void InitRateUs(string appId)
		{
			// ShowRateUsPopup does nothing until this has run.
			m_isInitRateUs = true;
			m_rateUsAppId = appId;
		}

		public void ShowRateUsPopup()
		{
			if(IsInitRateUs == false)
			{
				return;
			}

			MobileNativeRateUs rateUs = new MobileNativeRateUs("Like this game?", "Please rate to support future updates!");
			// The same id is passed as both the Apple id and the Android app URL.
			rateUs.SetAppleId(m_rateUsAppId);
			rateUs.SetAndroidAppUrl(m_rateUsAppId);
			rateUs.Start();
		}

		//--------------------------------------
		//  BACK PRESS
		//--------------------------------------
		public bool OnBackPressed()
		{
			// Returns Chartboost's result; SystemManager runs its own back-press callbacks only
			// when this is false.
			return ChartboostSDK.CBExternal.onBackPressed();
		}

		public void OnNoAdsPurchase()
		{
			ActivateNoAds();
		}
	}
}
