using System.Linq;
using PelbeLor;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

/// <summary>One test for each use of the game, run as the example runs it.</summary>
public class PlayTests : GameTest
{
	[Fact]
	public void Launch_CreatesTheManagersAndConnects()
	{
		string said = Said();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Contains("Ads: init", said);
		Assert.Contains("Chartboost: cache interstitial at Default", said);
		Assert.Contains("Chartboost: cache more apps at Default", said);
		Assert.Contains("GoogleAnalytics: tracking started", said);
		Assert.Contains("GameService: connecting", said);
		Assert.True(GameServiceManager.Instance.isConnected);
		Assert.True(PurchaseManager.Instance.IsConnected());
		Assert.True(UserManager.Instance.IsHaveNinja(1));
		Assert.True(TouchManager.Instance.isTouchEnabled);
		Assert.NotNull(GameLevelManager.Instance.DropItem(3));
		Assert.NotNull(SystemManager.Instance);
		Assert.True(OptionManager.Instance.SoundEnable);
		PurchaseManager.Instance.PurchaseNoAds();
		Assert.Contains("purchase of " + Scenes.NoAdsProductId + " asked", Said());
	}

	[Fact]
	public void Title_MoreAppsAndStartLoadTheGameScene()
	{
		Run("tap BtMore");
		Assert.Contains("Chartboost: show more apps", Said());
		Assert.Null(Object.FindObjectOfType<GameScene>());
		Run("tap BtStart");
		Assert.NotNull(Object.FindObjectOfType<GameScene>());
		Assert.Null(Object.FindObjectOfType<ReadyScene>());
	}

	[Fact]
	public void GameScene_OpensWithAdsHiddenUiAndHowToOnFirstLaunchOnly()
	{
		ToGameScene();
		string said = Said();
		Assert.Contains("Chartboost: show interstitial", said);
		Assert.Contains("Ads: banner 1 shown", said);
		foreach (string panel in new string[] { "GameLayer", "UIResult", "BtStart", "UIRetry", "PopUpPause", "PopUpExit", "UIShop", "UIGame", "PauseTimer", "PopUpOption" })
		{
			Assert.False(Shown(panel), panel);
		}
		Assert.True(Shown("UIHowTo"));
		Assert.False(TouchManager.Instance.isTouchEnabled);

		Scenes.Boot();
		ToGameScene();
		Assert.False(Shown("UIHowTo"));
	}

	[Fact]
	public void Play_StartsARunWithTenWallsAndJewelsOnFloorsThreeAndFour()
	{
		Play();
		Assert.Equal(1, UserManager.Instance.GamePlayed);
		Assert.Equal("1F", Find("CurrentFloor").GetComponent<GUIText>().text);
		Assert.True(TouchManager.Instance.isTouchEnabled);
		Assert.False(Shown("UITop"));
		Wall[] walls = Object.FindObjectsOfType<Wall>();
		Assert.Equal(10, walls.Length);
		foreach (float y in new float[] { 2, 4 })
		{
			Wall wall = walls.Single(w => w.transform.position.y == y);
			Assert.NotNull(wall.transform.Find("Item").GetComponent<Jewel>());
		}
	}

	[Fact]
	public void Jump_SoundsMultiJumpsLandsAndWraps()
	{
		Play();
		Said();
		Run("tap BtJump");
		Assert.Equal(Ninja.State.kJumping, Ninja.CurrentState);
		Assert.Equal(12.1f, NinjaObject.GetComponent<Rigidbody2D>().velocity.y);
		Run("tap BtJump");
		Assert.Equal("AudioSource.Play: JumpSound\nAudioSource.Play: DoubleJumpSound\n", Said().Replace("\r", ""));
		Run("land");
		Assert.Equal(Ninja.State.kIdle, Ninja.CurrentState);

		MoveNinja(3.2f, -3);
		Frames(1);
		Assert.Equal(-3.2f, NinjaObject.transform.position.x);
		Frames(1);
		Assert.Equal(-3.11f, NinjaObject.transform.position.x, 3);
	}

	[Fact]
	public void Climb_CountsFloorsRecyclesWallsAndMovesTheCamera()
	{
		Play();
		Run("touch ScoreZone");
		Assert.Equal("2F", Find("CurrentFloor").GetComponent<GUIText>().text);
		Assert.False(Object.FindObjectsOfType<Wall>().Single(w => w.transform.position.y == -2).transform.Find("ScoreZone").gameObject.activeSelf);

		Run("tap BtJump", "move 8");
		// The floor-1 wall (y -2) went above the top one (y 16) as floor 11, with its zone back on.
		Wall top = Object.FindObjectsOfType<Wall>().Single(w => w.transform.position.y == 18);
		Assert.True(top.transform.Find("ScoreZone").gameObject.activeSelf);
		Assert.Equal(-4.89f, top.transform.Find("Cloud_Left").localPosition.x, 3);
		Assert.DoesNotContain(Object.FindObjectsOfType<Wall>(), w => w.transform.position.y == -2);

		Frames(1);
		Transform camera = Camera.main.transform;
		Assert.Equal(8 - 0.414f, camera.position.y, 3);
		Assert.Equal(-2 - (8 - 0.414f) / 3, camera.Find("Mountain").localPosition.y, 3);
		Assert.Equal(4 - (8 - 0.414f) / 7.5f, camera.Find("Moon").localPosition.y, 3);
		Assert.Equal((8 - 0.414f) / 5, camera.Find("Sky").localPosition.x, 3);
	}

	[Fact]
	public void Items_JewelAddsCoinsAndNinjaWoodAddsAFollowerThatReplaysTheLeader()
	{
		ToGameScene();
		UserManager.Instance.AddNinja(2);
		UserManager.Instance.ChangeNinja(1);
		Run("send GameScene OnPlay");
		Frames(100);

		GameObject jewel = GameObject.Find("Item");
		Run("touch Item");
		Assert.Contains("AudioSource.Play: Item", Said());
		Frames(1);
		Assert.True(jewel == null);

		Run("tap BtJump", "move 25");
		NinjaWood wood = Object.FindObjectOfType<NinjaWood>();
		Assert.Equal(36, wood.transform.parent.position.y);
		EngineHost.Contact(NinjaObject, wood.gameObject);
		Frames(1);
		FollowerNinja follower = Object.FindObjectOfType<FollowerNinja>();
		Assert.Equal(2, follower.NinjaId);
		System.Collections.Generic.List<Vector3> path = new System.Collections.Generic.List<Vector3>();
		for (int i = 0; i < 10; i++)
		{
			Frames(1);
			path.Add(NinjaObject.transform.position);
		}
		Assert.Equal(path[path.Count - 7].x, follower.transform.position.x);

		Run("touch Deadline");
		Assert.Equal(1, UserManager.Instance.Choco);
		Assert.Equal("10", Label("UIResult/NinjaCrewBonus"));
	}

	[Fact]
	public void GameOver_ScoresSavesBestsAndReports()
	{
		Play();
		Run("touch ScoreZone", "touch ScoreZone", "tap BtJump", "tap BtJump", "land", "tap BtJump");
		Said();
		Run("touch Deadline");
		Assert.Equal("3", Label("UIResult/FloorScore"));
		Assert.Equal("+2", Label("UIResult/DoubleJumpBonus"));
		Assert.Equal("5", Label("UIResult/Score"));
		Assert.Equal("0", Label("UIResult/NinjaCrewBonus"));
		Assert.Equal("NEW BEST!", Label("UIResult/Best"));
		Assert.True(Shown("UIResult"));
		Assert.False(Shown("GameLayer"));
		Assert.Equal(5, UserManager.Instance.BestScore);
		Assert.Equal(3, UserManager.Instance.BestFloor);
		string said = Said();
		Assert.Contains("GameService: score 5 to leaderboard_score", said);
		Assert.Contains("GameService: score 3 to leaderboard_floor", said);
		Assert.Contains("GameService: score 0 to leaderboard_choco", said);
		Assert.Equal(4, said.Split('\n').Count(line => line.StartsWith("GoogleAnalytics: event Result/")));

		// A fall that comes to rest ends the next run; its score is no new best.
		Run("touch Floor", "send GameScene OnPlay", "tap BtJump", "land", "move -4", "land");
		Assert.Equal("BEST 5", Label("UIResult/Best"));
	}

	[Fact]
	public void Floor_ExplodesDropsTheFollowersAndReturnsToTheTitle()
	{
		ToGameScene();
		UserManager.Instance.AddNinja(2);
		Run("send GameScene OnPlay");
		Frames(10);
		Ninja.AddFollower();
		Run("touch Deadline");
		Said();
		Run("touch Floor");
		string said = Said();
		Assert.Contains("AudioSource.Play: FloorSound", said);
		Assert.Contains("UITweener.PlayForward: UIBottom", said);
		Assert.Equal(Ninja.State.kIdle, Ninja.CurrentState);
		Assert.Empty(Object.FindObjectsOfType<FollowerNinja>());
		Assert.True(Shown("BtStart") && Shown("UIRetry") && Shown("UITop"));
		Assert.False(TouchManager.Instance.isTouchEnabled);
	}

	[Fact]
	public void Pause_StopsTimeAndResumesAfterTheCountdownOrAtOnce()
	{
		Play();
		Frames(2);
		Run("tap BtPause");
		Assert.True(Shown("PopUpPause"));
		Assert.Contains("Ads: banner 2 shown", Said());
		Assert.Equal(0, Time.timeScale);
		Assert.False(TouchManager.Instance.isTouchEnabled);

		Run("send GameScene OnPopupPauseResume");
		Assert.False(Shown("PopUpPause"));
		Assert.Equal("3", Label("PauseTimer/Label"));
		Run("frames 200");
		Assert.Equal(1, Time.timeScale);
		Assert.True(TouchManager.Instance.isTouchEnabled);
		Assert.False(Shown("PauseTimer"));

		Run("tap BtPause", "send GameScene OnPopUpPauseStop");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PopUpPause"));
	}

	[Fact]
	public void BackKey_ClosesWhatIsOpenInOrderThenPausesOrAsksToQuit()
	{
		ToGameScene();
		Run("show UIShop", "send GameScene OnBtShopCallback", "send GameScene OnClickBtOption");
		Back();
		Assert.False(Shown("UIShop"));
		Assert.True(Shown("UIHowTo"));
		Back();
		Assert.False(Shown("UIHowTo"));
		Assert.True(Shown("PopUpOption"));
		Back();
		Assert.False(Shown("PopUpOption"));
		Back();
		Assert.True(Shown("PopUpExit"));
		Back();
		Assert.False(Shown("PopUpExit"));

		Run("send GameScene OnPlay");
		Back();
		Assert.True(Shown("PopUpPause"));
		Back();
		Assert.False(Shown("PopUpPause"));
		Assert.True(Shown("PauseTimer"));

		Run("send GameScene OnPopUpExitYes");
		Assert.True(EngineHost.HasQuit);
	}

	[Fact]
	public void Background_DuringARunSwapsTheExitPopupForPause()
	{
		ToGameScene();
		Run("background");
		Assert.False(Shown("PopUpPause"));

		Run("send GameScene OnPlay", "send GameScene OpenPopUpExit", "background");
		Assert.True(Shown("PopUpPause"));
		Assert.False(Shown("PopUpExit"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Shop_SelectsBuysAndCloses()
	{
		ToGameScene();
		UserManager.Instance.IncreaseCoin(60);
		Run("send GameScene OnClickCloseHowToPlay", "show UIShop", "send GameScene OnBtShopCallback");
		Assert.Equal("x15", Label("UIShop/Ninja02/Price"));
		Assert.True(Find("UIShop/Ninja02/TapHere").activeSelf);
		Assert.True(Find("UIShop/Ninja03/TapHere").activeSelf);

		Run("send UIShop/Ninja03 OnClick");
		Assert.Equal(10, UserManager.Instance.Choco);
		Assert.Equal(3, UserManager.Instance.CurrentNinja);
		Assert.Equal("SELECTED", Label("UIShop/Ninja03/Price"));
		Assert.False(Find("UIShop/Ninja03/TapHere").activeSelf);
		Assert.False(Find("UIShop/Ninja02/TapHere").activeSelf);

		Run("send UIShop/Ninja02 OnClick");
		Assert.Equal(10, UserManager.Instance.Choco);
		Assert.False(UserManager.Instance.IsHaveNinja(2));

		UserManager.Instance.AddNinja(4);
		Run("send UIShop/Ninja03 OnClick");
		Assert.Equal(3, UserManager.Instance.CurrentNinja);
		Assert.Equal("SELECT", Label("UIShop/Ninja04/Price"));

		Run("send UIShop/CoinPack OnClick");
		Assert.Contains("Billing: purchase of coin_pack asked", Said());

		Run("send UIShop/BtBack OnClick");
		Assert.False(Shown("UIShop"));
		Assert.True(Shown("BtStart"));
		Assert.False(EngineHost.HasQuit);
		Back();
		Assert.True(Shown("PopUpExit"));
	}

	[Fact]
	public void Coins_LabelAndBubbleFollowTheBalance()
	{
		ToGameScene();
		UserManager.Instance.IncreaseCoin(15);
		Frames(1);
		Assert.Equal("x15", Label("UITop/LabelChoco"));
		Assert.True(Shown("Bubble"));
		UserManager.Instance.DecreaseCoin(1);
		Frames(1);
		Assert.Equal("x14", Label("UITop/LabelChoco"));
		Assert.False(Shown("Bubble"));
	}

	[Fact]
	public void SavedRecord_IsFoundOnTheNextLaunch()
	{
		ToGameScene();
		UserManager.Instance.AddNinja(2);
		Run("send GameScene OnPlay");
		Frames(100);
		Run("touch Item", "touch ScoreZone", "touch Deadline");

		Scenes.Boot();
		Assert.Equal(1, UserManager.Instance.Choco);
		Assert.Equal(1, UserManager.Instance.GamePlayed);
		Assert.Equal(2, UserManager.Instance.BestScore);
		Assert.Equal(2, UserManager.Instance.BestFloor);
		Assert.Equal(2, UserManager.Instance.CurrentNinja);
		Assert.True(UserManager.Instance.IsHaveNinja(1) && UserManager.Instance.IsHaveNinja(2));
	}

	[Fact]
	public void GameServices_FirstConnectionSendsTheBestsAndScreensOpen()
	{
		UserProperty record = new UserProperty { gamePlayed = 3, bestScore = 42, bestFloor = 30, coin = 7 };
		record.ninjaList.Add(1);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("UserProperty", Utility.BytesToBase64String(BinaryUtil<UserProperty>.Serialize(record)));
		Scenes.Boot();
		string said = Said();
		Assert.Contains("GameService: score 42 to leaderboard_score", said);
		Assert.Contains("GameService: score 30 to leaderboard_floor", said);
		Assert.Contains("GameService: score 7 to leaderboard_choco", said);

		ToGameScene();
		Run("send GameScene OnBtLeaderCallback", "send GameScene OnBtAchivementCallback");
		said = Said();
		Assert.Contains("GameService: leaderboards shown", said);
		Assert.Contains("GameService: achievements shown", said);
	}

	[Fact]
	public void NoAds_UnpaidChangesNothingPaidRemovesTheBannerAndRestoreRechecks()
	{
		ToGameScene();
		Run("send GameScene OnBtNoAdsCallback");
		Frames(1);
		Assert.Contains("purchase of no_ads not paid", Said());
		Assert.True(DRABEROAdManager.Instance.IsUseAdMob);

		UM_InAppPurchaseManager.PaidProducts.Add(Scenes.NoAdsProductId);
		Run("send GameScene OnBtNoAdsCallback");
		Frames(1);
		Assert.Contains("Ads: banner 1 removed", Said());
		Assert.False(DRABEROAdManager.Instance.IsUseAdMob);
		Assert.False(DRABEROAdManager.Instance.IsUseChartBoost);

		Run("send GameScene OnClickBtRestorePurchases");
		Assert.Contains("Popup: RESTORE PURCHASES - Sucess", Said());

		// Owned already: ads go off once billing connects on the next launch; a restore before it
		// connects only says so.
		EngineHost.Start("Boot");
		EngineHost.Frame();
		PurchaseManager.Instance.Restore();
		Assert.Contains("Popup: RESTORE PURCHASES - Check network state", Said());
		Assert.True(DRABEROAdManager.Instance.IsUseAdMob);
		EngineHost.Frame();
		Assert.False(DRABEROAdManager.Instance.IsUseAdMob);
	}

	[Fact]
	public void MoreAppsRateUsAndDonation_ReachTheirServices()
	{
		ToGameScene();
		Run("send GameScene OnBtMoreCallback", "send DRABEROAdManager ShowRateUsPopup");
		string said = Said();
		Assert.Contains("Chartboost: show more apps", said);
		Assert.DoesNotContain("Rate us", said);
		Run("send DRABEROAdManager InitRateUs app.id", "send DRABEROAdManager ShowRateUsPopup");
		Assert.Contains("Rate us popup: Like this game? - Please rate to support future updates! (app.id)", Said());

		Run("send PurchaseManager PurchaseDonation");
		Frames(1);
		Assert.Contains("purchase of donation not paid", Said());
		UM_InAppPurchaseManager.PaidProducts.Add(Scenes.DonationProductId);
		Run("send PurchaseManager PurchaseDonation");
		Frames(1);
		Assert.Contains("Popup: THANK YOU!", Said());
	}

	[Fact]
	public void Options_SoundToggleIsShownAppliedAndKept()
	{
		ToGameScene();
		Run("send GameScene OnClickBtOption");
		Assert.Equal("SOUND ON", Label("PopUpOption/BtSound/Label"));
		Run("send GameScene OnClickBtSound");
		Assert.Equal("SOUND OFF", Label("PopUpOption/BtSound/Label"));
		Assert.Equal(0, AudioListener.volume);

		Scenes.Boot();
		Assert.False(OptionManager.Instance.SoundEnable);
		Assert.Equal(0, AudioListener.volume);
		ToGameScene();
		Run("send GameScene OnClickBtOption", "send GameScene OnClickBtSound");
		Assert.Equal("SOUND ON", Label("PopUpOption/BtSound/Label"));
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void HowTo_OpensAndCloses()
	{
		ToGameScene();
		Run("send GameScene OnClickCloseHowToPlay");
		Assert.False(Shown("UIHowTo"));
		Run("send GameScene OnClickBtHowToPlay");
		Assert.True(Shown("UIHowTo"));
	}

	[Fact]
	public void EpicFails_TheHundredthSendsItsAchievement()
	{
		for (int i = 0; i < 99; i++) Run("send UserManager IncreaseEpicFail");
		Assert.DoesNotContain("achievement_15", Said());
		Run("send UserManager IncreaseEpicFail");
		Assert.Contains("GameService: achievement_15 +100", Said());
	}
}
