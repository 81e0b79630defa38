/*
 * Singleton wrapping the in-app purchase plugin: Initialize connects to the store, a failed
 * connection is retried, and a successful one asks DRABEROAdManager to recheck the no-ads
 * purchase. Initializer supplies the no-ads and donation product ids through InitBasicProduct,
 * which also registers the donation thank-you as a per-product success callback. A successful
 * purchase turns on no-ads mode when it matches the no-ads id, then runs any callback registered
 * for that id. Restore takes the Android or iOS path and needs the billing connection first.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;


namespace PelbeLor
{
	public class PurchaseManager : TMonoSingleton<PurchaseManager>
	{
		private Dictionary<string, VoidCallback> m_purchaseSuccessCallback;
		private string m_noAdsProductId;
		private string m_donationProductId;
		private bool m_isConnected;

		public override void Initialize()
		{
			//sub to all events
			SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_purchase_flow_finished", onPurchaseFinished);
			SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_billing_connect_finished", onConnectFinished);
			// The connection result comes back through onConnectFinished.
			TMonoSingleton<PurchaseManager>.Instance.ConnectStore();

			m_purchaseSuccessCallback = new Dictionary<string, VoidCallback>();
			
			switch(Application.platform)
			{
				case RuntimePlatform.Android :
				{
					break;
				}

				case RuntimePlatform.IPhonePlayer :
				{
					// iOS restore results arrive through these events, which the iOS branch of
					// Restore relies on.
					IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_complete", OnRestoreSuccess);
					IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_failed", OnRestoreFailed);
					break;
				}
				
				case RuntimePlatform.OSXPlayer :
				{
					break;
				}
			}
		}
		

		//--------------------------------------
		// Connect to real store.
		//--------------------------------------
		public void ConnectStore()
		{
			SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
		}

		public void InitBasicProduct(string noAdsProductId, string donationProductId)
		{
			m_noAdsProductId = noAdsProductId;
			m_donationProductId = donationProductId;
			// Calling this twice with the same donation id throws from SetPurchaseCallback.
			SetPurchaseCallback(donationProductId, OnDonationPurchase);
		}

		//--------------------------------------
		// EVENTS
		//--------------------------------------
		
		private void onPurchaseFinished(CEvent e)
		{
			UM_PurchaseResult result;
			
			result = e.data as UM_PurchaseResult;
			if(result.isSuccess == true)
			{
				// The no-ads product is handled here and can still have its own callback below.
				if(m_noAdsProductId == result.product.id)
				{
					TMonoSingleton<DRABEROAdManager>.Instance.ActivateNoAds();
				}

				if(m_purchaseSuccessCallback.ContainsKey(result.product.id) == true)
				{
					m_purchaseSuccessCallback[result.product.id]();
				}
			}
		}
		
		private void onConnectFinished(CEvent e)
		{
			UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
			if(result.isSuccess == true) 
			{
				m_isConnected = true;
				// Rechecks the stored no-ads purchase now that the store is reachable.
				TMonoSingleton<DRABEROAdManager>.Instance.CheckNoAds();
			} 
			else
			{
				// Retries on every failure, with no limit or delay.
				TMonoSingleton<PurchaseManager>.Instance.ConnectStore();
			}
		}

		public void Purchase(string productId)
		{
			SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(productId);
		}

		public void PurchaseNoAds()
		{
			Purchase(m_noAdsProductId);
		}
		
		public bool IsNoAdsPurchased()
		{
			return IsProductPurchased(m_noAdsProductId);
		}

		public void PurchaseDonation()
		{
			Purchase(m_donationProductId);
		}
		
		public bool IsProductPurchased(string productId)
		{
			return  SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased(productId);
		}
		
		public void Restore()
		{
			// Until onConnectFinished has succeeded, restore only shows a message.
			if(TMonoSingleton<PurchaseManager>.Instance.IsConnected() == false)
			{
				new MobileNativeMessage("RESTORE PURCHASES", "Check network state and please restart this application");
			}
			else
			{
				switch(Application.platform)
				{
					case RuntimePlatform.Android :
					{
						// Android makes no separate restore call here; it rechecks the no-ads
						// purchase through the plugin directly.
						restore();
						break;
					}
					
					case RuntimePlatform.IPhonePlayer :
					{
						IOSInAppPurchaseManager.instance.restorePurchases();
						break;
					}
					
					case RuntimePlatform.OSXPlayer :
					{
						break;
					}
				}
			}
		}

		private void restore()
		{
			TMonoSingleton<DRABEROAdManager>.Instance.CheckNoAds();
			new MobileNativeMessage("RESTORE PURCHASES", "Sucess");
		}
		
		public void OnRestoreSuccess()
		{
			restore();
		}

		public void OnRestoreFailed()
		{
			new MobileNativeMessage("RESTORE PURCHASES", "Failed");
		}
		
		public void OnStoreConnectForRestore(CEvent e)
		{
			// Unsubscribes first, so each subscription handles only one connect result.
			SA_Singleton<UM_InAppPurchaseManager>.instance.removeEventListener("on_billing_connect_finished", OnStoreConnectForRestore);
			
			UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
			if(result.isSuccess) 
			{
				restore();
			} 
			else 
			{
				new MobileNativeMessage("CAN NOT CONNECT", "CHECK NETWORK STATE AND RESTART THIS APPLICATION");
			}
		}

		public void SetPurchaseCallback(string purchaseId, VoidCallback callback)
		{
			// Dictionary.Add throws on a duplicate or null id, so each product can hold only one
			// callback.
			m_purchaseSuccessCallback.Add(purchaseId, callback);
		}

		public void OnDonationPurchase()
		{
			new MobileNativeMessage("THANK YOU!", "Thank you so much for your very generous donation to Bluefern Games Inc.!");
		}

		public bool IsConnected()
		{
			return m_isConnected;
		}
	}
}
