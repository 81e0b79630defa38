/*
 * Runs one Unity scene's screens by switching named scene objects on and off. Awake finds the
 * objects, hides most of them and registers the touch, back-key and application-pause callbacks.
 * Play flows from the start button to OnPlay, which turns on the game layer and touch and calls
 * GameManager.StartGame; ApplyResult then shows the results and OnFloor brings back the start and
 * retry controls. Which objects are active serves as the scene's state, and OnBackPressedCallback
 * and OnApplicationPauseCallback read it to choose what to open or close.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class GameScene : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key whose presence marks that the how-to screen was already shown; only HasKey
	/// is checked, so the stored value does not matter.
	/// </summary>
	const string m_kTutorialKey = "Tutorial";
	GameObject m_gameLayer;
	GameObject m_uiResult;
	GameObject m_btStart;
	GameObject m_uiRetry;
	GameObject m_uiBottom;
	GameObject m_popUpPause;
	GameObject m_popUpExit;
	GameObject m_uiShop;
	GameObject m_uiGame;
	GameObject m_pauseTimer;
	GameObject m_uiHowToPlay;
	GameObject m_uiTop;
	GameObject m_popUpOption;
	/// <summary>
	/// Goes up by one each time ApplyResult runs.
	/// </summary>
	int m_gamePlayed = 0;
	/// <summary>
	/// Set when the shop opens and cleared when it closes; the back key checks it before any other
	/// screen.
	/// </summary>
	bool m_isOnShop = false;
	/// <summary>
	/// Starts true and is set to false in OnPlay.
	/// </summary>
	bool m_isTitleIntro = true;

	private void Awake()
	{
		TMonoSingleton<DRABEROAdManager>.Instance.ShowChartBoostInterstiscial();  
		TMonoSingleton<DRABEROAdManager>.Instance.ShowAdMobBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);

		GameManager.Create();

		m_gameLayer = GameObject.Find("GameLayer");

		// 클릭 콜백 설정.
		TouchUtility.SetCallback("BtPause", OnBtPauseCallback, 100);

		// 게임 상태로 시작하기 전에 UI들을 꺼놓자.
		m_gameLayer.SetActive(false);

		// UI들 가져와서 꺼놓자.
		m_uiResult = GameObject.Find("UIResult");
		// Each object is found before it is hidden because GameObject.Find returns only active
		// objects, so looking up an already hidden object would give null.
		m_uiResult.SetActive(false);
		m_btStart = GameObject.Find("BtStart");
		m_btStart.SetActive(false);
		m_uiRetry = GameObject.Find("UIRetry");
		m_uiRetry.SetActive(false);
		m_uiBottom = GameObject.Find("UIBottom");
		m_popUpPause = GameObject.Find("PopUpPause");
		m_popUpPause.SetActive(false);
		m_popUpExit = GameObject.Find("PopUpExit");
		m_popUpExit.SetActive(false);
		m_uiShop = GameObject.Find("UIShop");
		m_uiShop.SetActive(false);
		m_uiGame = GameObject.Find("UIGame");
		m_uiGame.SetActive(false);
		m_pauseTimer = GameObject.Find("PauseTimer");
		m_pauseTimer.SetActive(false);

		// how to 는 처음엔 켜놓자.
		m_uiHowToPlay = GameObject.Find("UIHowTo");
		// On the first launch the key is missing, so the how-to screen shows; the key is written
		// straight after, so every later launch starts with it hidden.
		m_uiHowToPlay.SetActive(PlayerPrefs.HasKey(m_kTutorialKey) == false);
		PlayerPrefs.SetInt(m_kTutorialKey, 1);

		// 옵션
		m_popUpOption = GameObject.Find("PopUpOption");
		m_popUpOption.SetActive(false);

		// 오른쪽 상단
		m_uiTop = GameObject.Find("UITop");

		// Touch 이벤트는 꺼놓자. Play 버튼 누를 시에만 On 시키겠다.
		TouchManager.Instance.isTouchEnabled = false;

		// 뒤로가기 키 누를 시에 실행될 콜백 설정.
		SystemManager.Instance.SetOnBackPressCallback(OnBackPressedCallback);

		// 지웠다 다시 메모리에 올라갈 때 실행 될 콜백 설정
		SystemManager.Instance.SetOnApplicationPauseCallback(OnApplicationPauseCallback);
	}

	private void Start()
	{

	}

	private void Update()
	{
	}

	/// <summary>
	/// Registered for "BtPause" in Awake; the touch phase and position are ignored.
	/// </summary>
	public void OnBtPauseCallback(TouchPhase phase, Vector3 pos)
	{
		OpenPopUpPause();
	}

	// 리더보드 띄우기
	public void OnBtLeaderCallback()
	{
		GameServiceManager.Instance.ShowLeaderBoardsUI();
	}

	// 업적 띄우기.
	public void OnBtAchivementCallback()
	{
		GameServiceManager.Instance.ShowAchivmentsUI();
	}

	// 딴거 광고
	public void OnBtMoreCallback()
	{
		TMonoSingleton<DRABEROAdManager>.Instance.ShowChartBoostMoreApps();
	}

	// 광고 제거 버튼 누르면
	public void OnBtNoAdsCallback()
	{
		// 구매 창 띄우기.
		PurchaseManager.Instance.PurchaseNoAds();
	}

	// 상점 창 열기.
	public void OnBtShopCallback()
	{
		// Only the start button is hidden here; the back key or onShopClosed puts it back.
		m_isOnShop = true;
		m_btStart.SetActive(false);

		// 상점 설정 갱신.
		ShopItemNinja.UpdateShopItems();
	}

	// 게임오버 상황에서 결과 결과 UI 띄우까
	public void ApplyResult(GameResult result)
	{
		// UI들 껏다 키자.
		m_uiGame.SetActive(false);
		m_gameLayer.SetActive(false);
		m_uiResult.SetActive(true);
		m_uiResult.GetComponent<UITweener>().PlayForward();

		m_uiResult.transform.Find("FloorScore").GetComponent<UILabel>().text = result.floor.ToString();
		m_uiResult.transform.Find("DoubleJumpBonus").GetComponent<UILabel>().text = "+" + result.jumpBonus.ToString();
		m_uiResult.transform.Find("Score").GetComponent<UILabel>().text = result.score.ToString();
		// The crew bonus is the follower count times ten, e.g. 3 followers shows "30"; the score
		// label shows result.score as it is given.
		m_uiResult.transform.Find("NinjaCrewBonus").GetComponent<UILabel>().text = (result.follower * 10).ToString();
		string newBestText = string.Empty;
		if (result.isNewBest)
		{
			newBestText = "NEW BEST!";
		}
		else
		{
			// When the run is not a new best, the label shows the stored best score from
			// UserManager.
			newBestText = "BEST " + TMonoSingleton<UserManager>.Instance.BestScore.ToString();
		}
		m_uiResult.transform.Find("Best").GetComponent<UILabel>().text = newBestText;

		m_gamePlayed++;

		// An interstitial is requested on every result screen.
		TMonoSingleton<DRABEROAdManager>.Instance.ShowAdMobInterstisial();
	}

	public void onShopClosed()
	{
		m_isOnShop = false;
		m_uiShop.SetActive(false);

		m_btStart.SetActive(true);
	}

	#region Callback
	public void OnTitleTweenFinish()
	{
		m_btStart.SetActive(true);
	}

	public void OnResultTweenFinish()
	{
	}

	public void OnBottomUITweenFinish()
	{
	}
	#endregion

	#region Call By UI Manager
	/// <summary>
	/// Enables touch and the game layer before StartGame and hides the top-right UI, which OnFloor
	/// turns back on.
	/// </summary>
	public void OnPlay()
	{
		m_isTitleIntro = false;

		// UI 껏다 켰다.
		m_btStart.SetActive(false);
		m_gameLayer.SetActive(true);
		m_uiRetry.SetActive(false);

		TouchManager.Instance.isTouchEnabled = true;

		m_uiGame.SetActive(true);

		GameManager.Instance.StartGame();

		m_uiTop.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Undoes part of OnPlay: start and retry come back, touch is turned off and the top UI shows
	/// again; the game layer's state is left as it is.
	/// </summary>
	public void OnFloor()
	{
		m_btStart.SetActive(true);
		m_uiRetry.SetActive(true);
		m_uiBottom.GetComponent<UITweener>().PlayForward();

		TouchManager.Instance.isTouchEnabled = false;

		m_uiTop.SetActive(true);
	}

	public void EnableStart()
	{
		m_btStart.SetActive(true);
	}

	public void DisableStart()
	{
		m_btStart.SetActive(false);
	}

	#region 나가기 창
	public void OnPopUpPauseHome()
	{
	}
	public void OnPopUpExitYes()
	{
		SystemManager.Instance.Quit();
	}

	/// <summary>
	/// Does not call SystemManager.Resume; it shows the PauseTimer object and starts its timer.
	/// </summary>
	public void OnPopupPauseResume()
	{
		ClosePopUpPause();
		m_pauseTimer.SetActive(true);
		m_pauseTimer.GetComponent<PauseTimer>().StartTimer();
	}

	/// <summary>
	/// Unlike resume, this resumes SystemManager at once, with no timer.
	/// </summary>
	public void OnPopUpPauseStop()
	{
		ClosePopUpPause();
		SystemManager.Instance.Resume();
	}

	public void OpenPopUpPause()
	{
		// 광고 팡.
		TMonoSingleton<DRABEROAdManager>.Instance.ShowAdMobMiddleBanner();

		m_popUpPause.SetActive(true);
		SystemManager.Instance.Pause();
		// Hides the countdown timer in case the pause popup opens while it is running, and turns
		// touch off as well.
		m_pauseTimer.SetActive(false);
		TouchManager.Instance.isTouchEnabled = false;
	}

	public void ClosePopUpPause()
	{
		// 광고 없에.
		m_popUpPause.SetActive(false);
		TMonoSingleton<DRABEROAdManager>.Instance.HideAdMobMiddleBanner();
	}

	public void OpenPopUpExit()
	{
		// 광고 팡.
		TMonoSingleton<DRABEROAdManager>.Instance.ShowAdMobMiddleBanner();

		m_popUpExit.SetActive(true);
		SystemManager.Instance.Pause();
	}

	public void ClosePopUpExit()
	{
		// Resumes before hiding the popup and banner, which reverses what OpenPopUpExit did.
		SystemManager.Instance.Resume();
		m_popUpExit.SetActive(false);

		// 광고 없에.
		TMonoSingleton<DRABEROAdManager>.Instance.HideAdMobMiddleBanner();
	}
	#endregion


	// 뒤로가기 버튼 누르면.
	public void OnBackPressedCallback()
	{
		// 상점 창 열려있으면 상점 창 닫아주고
		if (m_isOnShop == true)
		{
			// Plays the shop back button's tween as if it were pressed, then replays the bottom UI
			// tween.
			m_uiShop.transform.FindChild("BtBack").GetComponent<UIPlayTween>().Play(true);
			m_uiBottom.GetComponent<UITweener>().PlayForward();
			m_btStart.SetActive(true);

			m_isOnShop = false;
		}
		// 설명서 켜져있으면 설명서 꺼줌.
		else if (m_uiHowToPlay.activeSelf)
		{
			m_uiHowToPlay.SetActive(false);
		}
		// Pause 화면이면 재개
		else if (m_popUpPause.activeSelf)
		{
			OnPopupPauseResume();
		}
		// Exit 화면이면 닫아
		else if (m_popUpExit.activeSelf)
		{
			ClosePopUpExit();
		}
		else if (m_popUpOption.activeSelf)
		{
			OnClickBtCloseOption();
		}
		// 게임중이면 Pause 창 띄우자.
		else if (m_gameLayer.activeSelf)
		{
			OpenPopUpPause();
		}
		// 그 외엔 끄자.
		else
		{
			OpenPopUpExit();
		}
	}

	// 포커스가 나갔다 다시 들어올 때. (홈버튼 ... )
	public void OnApplicationPauseCallback()
	{
		// Acts only during play. An open exit popup is swapped for the pause popup. If the pause
		// popup is already open, nothing happens, which avoids a second Pause call and a second
		// banner.
		if (m_gameLayer.activeSelf)
		{
			if (m_popUpExit.activeSelf)
			{
				ClosePopUpExit();
				OpenPopUpPause();
			}
			else if (m_popUpPause.activeSelf == false)
			{
				OpenPopUpPause();
			}
		}
	}

	#region 설명서
	public void OnClickCloseHowToPlay()
	{
		m_uiHowToPlay.SetActive(false);
	}
	public void OnClickBtHowToPlay()
	{
		m_uiHowToPlay.SetActive(true);
	}
	#endregion


	#region 옵션
	public void OnClickBtOption()
	{
		m_popUpOption.SetActive(true);
		UpdateOption();
	}

	public void OnClickBtCloseOption()
	{
		m_popUpOption.SetActive(false);
	}

	public void OnClickBtSound()
	{
		OptionManager.Instance.ToggleSound();
		UpdateOption();
	}

	public void OnClickBtRestorePurchases()
	{
		PurchaseManager.Instance.Restore();
	}

	public void UpdateOption()
	{
		// Called after ToggleSound so the label matches the new OptionManager.SoundEnable value.
		m_popUpOption.transform.FindChild("BtSound").FindChild("Label").gameObject.GetComponent<UILabel>().text = "SOUND " + (OptionManager.Instance.SoundEnable ? "ON" : "OFF");
	}
	#endregion
}
