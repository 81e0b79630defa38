// Stand-in for the Ultimate Mobile plugin: ads, billing, game services and native popups. No
// service is reached: each call writes what it did, and results arrive on a later frame, as on a
// device. Billing connects, the player signs in, and the store answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public object data;

	public CEvent(object data) { this.data = data; }
}

public class EventDispatcher : MonoBehaviour
{
	List<KeyValuePair<string, Delegate>> m_listeners = new List<KeyValuePair<string, Delegate>>();

	public void addEventListener(string eventName, Action handler) { m_listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void addEventListener(string eventName, Action<CEvent> handler) { m_listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void removeEventListener(string eventName, Action handler) { m_listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void removeEventListener(string eventName, Action<CEvent> handler) { m_listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler)); }

	public void dispatch(string eventName, object data)
	{
		foreach (KeyValuePair<string, Delegate> listener in m_listeners.ToArray())
		{
			if (listener.Key != eventName) continue;
			if (listener.Value is Action action) action();
			else ((Action<CEvent>)listener.Value)(new CEvent(data));
		}
	}

	public void dispatchLater(string eventName, object data) { StartCoroutine(later(() => dispatch(eventName, data))); }

	protected IEnumerator later(Action action)
	{
		yield return null;
		action();
	}
}

/// <summary>Made on first use, and kept across scene loads.</summary>
public class SA_Singleton<T> : EventDispatcher where T : SA_Singleton<T>
{
	static T s_instance;

	public static T instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<T>();
			}
			return s_instance;
		}
	}
}

//--------------------------------------
// ADS
//--------------------------------------
public enum GADBannerSize { SMART_BANNER, MEDIUM_RECTANGLE }

public class GoogleMobileAdController : SA_Singleton<GoogleMobileAdController>
{
}

public static class GoogleMobileAd
{
	public static GoogleMobileAdController controller { get { return GoogleMobileAdController.instance; } }
}

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	int m_lastBannerId;
	Dictionary<int, bool> m_bannerLoaded = new Dictionary<int, bool>();

	public void Init() { Debug.Log("Ads: init"); }

	/// <summary>The banner loads on a later frame; then it is shown if asked, and onLoaded runs.</summary>
	public int CreateAdBanner(TextAnchor anchor, GADBannerSize size, bool show, Action onLoaded = null)
	{
		int id = ++m_lastBannerId;
		m_bannerLoaded[id] = false;
		Debug.Log("Ads: banner " + id + " requested, " + size + " at " + anchor);
		StartCoroutine(later(() =>
		{
			if (!m_bannerLoaded.ContainsKey(id)) return;
			m_bannerLoaded[id] = true;
			Debug.Log("Ads: banner " + id + " loaded");
			if (show) ShowBanner(id);
			if (onLoaded != null) onLoaded();
		}));
		return id;
	}

	public bool IsBannerLoaded(int id)
	{
		bool loaded;
		return m_bannerLoaded.TryGetValue(id, out loaded) && loaded;
	}

	public void ShowBanner(int id) { Debug.Log("Ads: banner " + id + " shown"); }
	public void HideBanner(int id) { Debug.Log("Ads: banner " + id + " hidden"); }

	public void DestroyBanner(int id)
	{
		m_bannerLoaded.Remove(id);
		Debug.Log("Ads: banner " + id + " removed");
	}

	public void LoadInterstiticalAd() { Debug.Log("Ads: interstitial loading"); }

	/// <summary>The player closes it on a later frame.</summary>
	public void ShowInterstiticalAd()
	{
		Debug.Log("Ads: interstitial shown");
		GoogleMobileAd.controller.dispatchLater("on_interstitial_ad_closed", null);
	}
}

//--------------------------------------
// BILLING
//--------------------------------------
public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	/// <summary>What the store holds as paid: nothing, unless a test adds a product.</summary>
	public static readonly HashSet<string> PaidProducts = new HashSet<string>();

	public void Init()
	{
		Debug.Log("Billing: connecting");
		dispatchLater("on_billing_connect_finished", new UM_BillingConnectionResult { isSuccess = true });
	}

	public void Purchase(string productId)
	{
		Debug.Log("Billing: purchase of " + productId + " asked");
		// The outcome is fixed when Purchase is called, read from PaidProducts, and no store
		// dialog appears; in the plugin, the store decides the outcome after the player acts.
		UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = IsProductPurchased(productId), product = new UM_InAppProduct { id = productId } };
		StartCoroutine(later(() =>
		{
			Debug.Log("Billing: purchase of " + productId + (result.isSuccess ? " paid" : " not paid"));
			dispatch("on_purchase_flow_finished", result);
		}));
	}

	public bool IsProductPurchased(string productId) { return productId != null && PaidProducts.Contains(productId); }
}

public class IOSInAppPurchaseManager : SA_Singleton<IOSInAppPurchaseManager>
{
	public void restorePurchases()
	{
		Debug.Log("Billing: restoring purchases");
		dispatchLater("restore_transaction_complete", null);
	}
}

//--------------------------------------
// GAME SERVICES
//--------------------------------------
public class UM_Leaderboard
{
	public string id;
}

public class UM_Achievement
{
	public string id;
}

/// <summary>The plugin's settings: the game's leaderboards (score, floor, choco) and achievements.</summary>
public class UltimateMobileSettings
{
	public static readonly UltimateMobileSettings Instance = new UltimateMobileSettings();
	public List<UM_Leaderboard> Leaderboards = new List<UM_Leaderboard>();
	public List<UM_Achievement> Achievements = new List<UM_Achievement>();

	UltimateMobileSettings()
	{
		// The leaderboards and achievements are fixed here; in the plugin they are the lists
		// entered in its settings in the editor.
		foreach (string id in new string[] { "score", "floor", "choco" })
		{
			Leaderboards.Add(new UM_Leaderboard { id = "leaderboard_" + id });
		}
		for (int i = 0; i < 16; i++)
		{
			Achievements.Add(new UM_Achievement { id = "achievement_" + i });
		}
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	/// <summary>The player signs in on a later frame.</summary>
	public void Connect()
	{
		Debug.Log("GameService: connecting");
		GooglePlayConnection.instance.dispatchLater("player_connected", null);
	}

	public void SubmitScore(UM_Leaderboard leaderboard, int score) { SubmitScore(leaderboard.id, score); }
	public void SubmitScore(string id, int score) { Debug.Log("GameService: score " + score + " to " + id); }
	public void IncrementAchievement(UM_Achievement achievement, float percent) { IncrementAchievement(achievement.id, percent); }
	public void IncrementAchievement(string id, float percent) { Debug.Log("GameService: " + id + " +" + percent); }
	public void ShowLeaderBoardsUI() { Debug.Log("GameService: leaderboards shown"); }
	public void ShowLeaderBoardUI(UM_Leaderboard leaderboard) { Debug.Log("GameService: leaderboard " + leaderboard.id + " shown"); }
	public void ShowAchivmentsUI() { Debug.Log("GameService: achievements shown"); }
}

//--------------------------------------
// NATIVE POPUPS
//--------------------------------------
public class MobileNativeMessage
{
	/// <summary>
	/// This only logs; the plugin's constructor opens a native dialog.
	/// </summary>
	public MobileNativeMessage(string title, string message) { Debug.Log("Popup: " + title + " - " + message); }
}

public class MobileNativeRateUs
{
	readonly string m_title;
	readonly string m_message;
	string m_appleId;
	string m_androidAppUrl;

	public MobileNativeRateUs(string title, string message)
	{
		m_title = title;
		m_message = message;
	}

	public void SetAppleId(string appleId) { m_appleId = appleId; }
	public void SetAndroidAppUrl(string url) { m_androidAppUrl = url; }

	public void Start()
	{
		string store = Application.platform == RuntimePlatform.IPhonePlayer ? m_appleId : m_androidAppUrl;
		Debug.Log("Rate us popup: " + m_title + " - " + m_message + " (" + store + ")");
	}
}
