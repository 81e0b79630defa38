/*
 * Exercises the game's scoring, achievement, drop, wall, combo, advert, save, touch and sky rules
 * through the shared GameTest helpers. Each test first reaches a scene with ToGameScene, Play or
 * Scenes.Boot, then drives managers or scripted input. It checks the outcome through result
 * labels, logged lines from Said, PlayerPrefs or scene objects.
 */
using System;
using System.Linq;
using PelbeLor;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that play rests on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void Score_IsFloorPlusBonusPlusTenAFollowerAndOnlyAHigherOneIsNew()
	{
		ToGameScene();
		// The score is 12 + 3 + 10·2 = 35, with 20 shown as the crew bonus.
		GameManager.Instance.GameOver(12, 3, 0, 2);
		Assert.Equal("35", Label("UIResult/Score"));
		Assert.Equal("20", Label("UIResult/NinjaCrewBonus"));
		Assert.Equal("NEW BEST!", Label("UIResult/Best"));
		// This gives 13 + 2 + 20 = 35, which ties the best rather than beating it, so the score
		// stays "BEST 35" while the best floor still rises to 13.
		GameManager.Instance.GameOver(13, 2, 0, 2);
		Assert.Equal("BEST 35", Label("UIResult/Best"));
		Assert.Equal(35, UserManager.Instance.BestScore);
		Assert.Equal(13, UserManager.Instance.BestFloor);
	}

	[Fact]
	public void Achievements_FollowTheScoreAndNinjaCountThresholds()
	{
		ToGameScene();
		GameManager.Instance.GameOver(50, 0, 0, 0);
		string said = Said();
		foreach (int sent in new int[] { 0, 1, 2, 3 }) Assert.Contains("achievement_" + sent + " +100", said);
		// The trailing space limits the match to id 4 in the "achievement_N +100" form, so a
		// longer id starting with 4 does not count.
		Assert.DoesNotContain("achievement_4 ", said);

		// Together with ninja 1, which is owned from boot, this makes four ninjas and no
		// achievement 9. The fifth, added below, unlocks it.
		for (int id = 2; id <= 4; id++) UserManager.Instance.AddNinja(id);
		Assert.DoesNotContain("achievement_9", Said());
		UserManager.Instance.AddNinja(5);
		Assert.Contains("achievement_9 +100", Said());
	}

	[Fact]
	public void Drops_DependOnTheFloorAndASpareNinja()
	{
		ToGameScene();
		GameLevelManager levels = GameLevelManager.Instance;
		Assert.Null(levels.DropItem(2));
		Assert.Equal("Jewel1", levels.DropItem(3).name);
		// Fifty draws give the random choice room to show any drop outside the two jewels.
		Assert.All(Enumerable.Range(0, 50), i => Assert.Contains(levels.DropItem(4).name, new[] { "Jewel2", "Jewel3" }));
		Assert.All(Enumerable.Range(0, 50), i => Assert.NotEqual("NinjaWood", levels.DropItem(20)?.name));

		UserManager.Instance.AddNinja(2);
		Assert.Equal("NinjaWood", levels.DropItem(20).name);
		Ninja.AddFollower();
		// Once ninja 2 follows, it is no longer spare. The null coalesce turns "no drop" into a
		// non-matching name.
		Assert.NotEqual("NinjaWood", levels.DropItem(40)?.name ?? "none");
	}

	[Fact]
	public void WallGap_NarrowsWithTheFloor()
	{
		Play();
		Wall wall = UnityEngine.Object.FindObjectOfType<Wall>();
		// Each pair is a floor and the expected half gap, compared to three decimals.
		foreach (var (floor, gap) in new[] { (5, 4.9f), (15, 4.85f), (25, 4.725f), (35, 4.65f), (45, 4.61f) })
		{
			wall.SetFloor(floor);
			wall.Reposition(new Vector3(0, 0));
			Assert.Equal(-gap, wall.transform.Find("Cloud_Left").localPosition.x, 3);
			Assert.Equal(gap, wall.transform.Find("Cloud_Right").localPosition.x, 3);
			Assert.InRange(wall.transform.position.x, -2.5f, 2f);
		}
		// Floor 1 is the special case: the wall sits at x = 1 with the guide shown.
		wall.SetFloor(1);
		wall.Reposition(new Vector3(0, 0));
		Assert.Equal(1, wall.transform.position.x);
		Assert.True(wall.transform.Find("Guide").gameObject.activeSelf);
	}

	[Fact]
	public void ComboBonus_CountsChainsOfTwoOrMoreLeftFromIdleOnly()
	{
		Play();
		// Between landings the taps run one, three and two long before the Deadline touch ends the
		// game.
		Run("tap BtJump", "land", "tap BtJump", "tap BtJump", "tap BtJump", "land", "tap BtJump", "tap BtJump", "touch Deadline");
		Assert.Equal("+3", Label("UIResult/DoubleJumpBonus"));
	}

	[Fact]
	public void Interstitial_ShowsFromTheFourthResultAtMostOnceInThreeMinutes()
	{
		ToGameScene();
		DRABEROAdManager ads = DRABEROAdManager.Instance;
		// The first three results show no interstitial.
		for (int i = 0; i < 3; i++) ads.ShowAdMobInterstisial();
		Assert.DoesNotContain("interstitial shown", Said());
		for (int i = 0; i < 60 && !Said().Contains("interstitial shown"); i++) ads.ShowAdMobInterstisial();
		// The stored last-show time must be within a second of now.
		Assert.True(PlayerPrefs.GetInt("LastAdmobInterstisialTimeAd") >= Utility.ConvertToUnixTimestamp(DateTime.UtcNow) - 1);
		// Closing it loads the next one, after the game scene's banner has loaded too.
		Frames(1);
		Assert.Contains("interstitial loading", Said());
		// These calls fall inside the three-minute gap, so none shows.
		for (int i = 0; i < 60; i++) ads.ShowAdMobInterstisial();
		Assert.DoesNotContain("interstitial shown", Said());

		// The last show is kept: a launch within the three minutes shows none either.
		Scenes.Boot();
		// The timestamp outlives a reboot through PlayerPrefs.
		for (int i = 0; i < 60; i++) DRABEROAdManager.Instance.ShowAdMobInterstisial();
		Assert.DoesNotContain("interstitial shown", Said());
	}

	[Fact]
	public void Save_ThatDoesNotLoadIsReplacedAndNinjaOneIsAlwaysOwned()
	{
		// Four arbitrary bytes do not deserialize, so boot replaces the save with a default one.
		PlayerPrefs.SetString("UserProperty", Utility.BytesToBase64String(new byte[] { 1, 2, 3, 4 }));
		Scenes.Boot();
		Assert.Equal(0, UserManager.Instance.Choco);
		Assert.True(UserManager.Instance.IsHaveNinja(1));

		UserProperty record = new UserProperty { coin = 9 };
		PlayerPrefs.SetString("UserProperty", Utility.BytesToBase64String(BinaryUtil<UserProperty>.Serialize(record)));
		Scenes.Boot();
		Assert.Equal(9, UserManager.Instance.Choco);
		Assert.True(UserManager.Instance.IsHaveNinja(1));

		// A record cut short is not Base64 at all.
		string saved = PlayerPrefs.GetString("UserProperty");
		// Dropping three characters leaves a string that is not valid Base64, which again resets
		// the save.
		PlayerPrefs.SetString("UserProperty", saved.Substring(0, saved.Length - 3));
		Scenes.Boot();
		Assert.Equal(0, UserManager.Instance.Choco);
	}

	[Fact]
	public void Touch_GoesToTheHighestPriorityAndNowhereWhileOff()
	{
		Play();
		// The pause button wins over the jump area: the ninja stays idle and the pause popup
		// opens.
		Run("tap BtPause");
		Assert.Equal(Ninja.State.kIdle, Ninja.CurrentState);
		Assert.True(Shown("PopUpPause"));

		// After the popup's stop handler, touch is off and the jump tap is ignored.
		Run("send GameScene OnPopUpPauseStop", "tap BtJump");
		Assert.False(TouchManager.Instance.isTouchEnabled);
		Assert.Equal(Ninja.State.kIdle, Ninja.CurrentState);
	}

	[Fact]
	public void SkyColour_ChangesInBandsWithHeight()
	{
		ToGameScene();
		Color blue = new Color(20 / 255f, 191 / 255f, 231 / 255f);
		Color red = new Color(1, 82 / 255f, 99 / 255f);
		Color teal = new Color(5 / 255f, 43 / 255f, 53 / 255f);
		Color half(Color a, Color b) { return new Color((a.r + b.r) / 2, (a.g + b.g) / 2, (a.b + b.b) / 2); }
		// At 24 the sky is still blue. 27.5 and 32.5 sit halfway through the blue-red and red-teal
		// blends.
		foreach (var (climb, colour) in new[] { (0f, blue), (24f, blue), (27.5f, half(blue, red)), (32.5f, half(red, teal)), (40f, teal) })
		{
			MoveNinja(0, climb + 0.414f);
			Frames(1);
			Color c = Camera.main.backgroundColor;
			Assert.Equal(colour.r, c.r, 3);
			Assert.Equal(colour.g, c.g, 3);
			Assert.Equal(colour.b, c.b, 3);
		}
		// Below the start, the camera stays clamped at y = 0.
		MoveNinja(0, -3);
		Frames(1);
		Assert.Equal(0, Camera.main.transform.position.y);
	}
}
