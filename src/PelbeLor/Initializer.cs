/*
 * Bootstrap component whose Unity Start sets the frame rate, creates the ad manager and enables
 * the chosen ad networks, creates the other singleton managers, then hands the platform's no-ads
 * and donation product ids to PurchaseManager. Analytics and game services start last, each only
 * when its flag is set.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
	public class Initializer : MonoBehaviour 
	{
		public bool UseGoogleAdmob;
		public bool UseGoogleAnalytics;
		public bool UseGameService;
		public bool UseChartBoost;
		public int TargetFrameRate = 60;
		public string IosNoAdProductId = string.Empty;
		public string AndroidNoAdProductId = string.Empty;
		public bool UseNoAdPurchase;
		public string IosDonationProductId = string.Empty;
		public string AndroidDonationProductId = string.Empty;
		
		private void Start()
		{
			Application.targetFrameRate = TargetFrameRate;

			// Ads come first so DRABEROAdManager.Instance exists before PurchaseManager, whose
			// billing events call into it.
			initAd();
			initDefaultManager();
			// Must follow initDefaultManager, which creates PurchaseManager.
			initPurchase();
			
			if(UseGoogleAnalytics == true)
			{
				GoogleAnalytics.StartTracking();
			}

			if(UseGameService == true)
			{
				GameServiceManager.Create();
			}
		}
		
		private void initDefaultManager()
		{
			PurchaseManager.Create();
			UserManager.Create();
			GameLevelManager.Create();
			TouchManager.Create();
			SystemManager.Create();
			OptionManager.Create();
		}

		private void initAd()
		{
			DRABEROAdManager.Create();
			DRABEROAdManager manager = DRABEROAdManager.Instance;
			if(UseGoogleAdmob == true)
			{
				manager.InitAdMob();
			}

			if(UseChartBoost == true)
			{
				manager.InitChartBoost();
			}
		}

		private void initPurchase()
		{
			// Only Android and iPhone get product ids; on other platforms InitBasicProduct is
			// never called, so no donation callback is registered.
			switch(Application.platform)
			{
				case RuntimePlatform.Android :
				{
					PurchaseManager.Instance.InitBasicProduct(AndroidNoAdProductId, AndroidDonationProductId);
					break;
				}

				case RuntimePlatform.IPhonePlayer :
				{
					PurchaseManager.Instance.InitBasicProduct(IosNoAdProductId, IosDonationProductId);
					break;
				}
			}
		}
	}
}
