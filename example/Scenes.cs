/*
 * Builds the two scenes in code for EngineHost: Boot registers buildBoot and buildGame under their
 * scene names, loads Boot and runs two frames. The builders create the named objects, tags,
 * colliders and components the game scripts look up, and buildBoot also registers item prefabs and
 * the ninja animator controllers as resources for Resources.Load. Positions are in world units,
 * and each collider is a box centred on its object.
 */
using UnityEngine;
using PelbeLor;

/// <summary>
/// The game's scenes and assets, built in code with what the scripts look up by name, tag, child
/// or component (Unity's scene and prefab files are not in the repository). Art is left out.
/// </summary>
public static class Scenes
{
	public const string NoAdsProductId = "no_ads";
	public const string DonationProductId = "donation";

	/// <summary>A fresh launch: the boot scene is loaded and its first two frames run.</summary>
	public static void Boot()
	{
		EngineHost.RegisterScene("Boot", buildBoot);
		EngineHost.RegisterScene("GameScene2", buildGame);
		EngineHost.Start("Boot");
		EngineHost.Frame();
		EngineHost.Frame();
	}

	static GameObject child(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent == null ? null : parent.transform;
		// This is the local position, so x and y are relative to the parent.
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static GameObject withCollider(string name, GameObject parent, float x, float y, float width, float height)
	{
		GameObject go = child(name, parent, x, y);
		// Width and height are the full box: a 0.8 button at x -2.5 covers -2.9 to -2.1, because
		// OverlapPointAll compares against half the size.
		go.AddComponent<Collider2D>().size = new Vector2(width, height);
		return go;
	}

	static GameObject camera(string name)
	{
		GameObject go = child(name, null, 0, 0);
		// Camera.main finds cameras by this tag.
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go;
	}

	static UILabel label(string name, GameObject parent)
	{
		return child(name, parent).AddComponent<UILabel>();
	}

	static void buildBoot()
	{
		Application.platform = RuntimePlatform.Android;
		Initializer init = child("Initializer", null).AddComponent<Initializer>();
		init.UseGoogleAdmob = true;
		init.UseGoogleAnalytics = true;
		init.UseGameService = true;
		init.UseChartBoost = true;
		init.AndroidNoAdProductId = NoAdsProductId;
		init.AndroidDonationProductId = DonationProductId;

		camera("Main Camera");
		child("ReadyScene", null).AddComponent<ReadyScene>();
		string[] buttons = { "BtStart", "BtMore", "BtLeader", "BtAchivement", "BtNoAds", "BtShop" };
		for (int i = 0; i < buttons.Length; i++)
		{
			// Six buttons one unit apart, from x -2.5 to 2.5 at y -3; at 0.8 wide, a tap in the
			// 0.2 gaps hits none of them.
			withCollider(buttons[i], null, -2.5f + i, -3, 0.8f, 0.8f);
		}

		int[] coins = { 1, 5, 10 };
		for (int i = 0; i < coins.Length; i++)
		{
			item("Jewel" + (i + 1)).AddComponent<Jewel>().coin = coins[i];
		}
		item("NinjaWood").AddComponent<NinjaWood>();
		for (int id = 1; id <= 40; id++)
		{
			string nn = id.ToString("00");
			// ToString("00") pads the id, so id 7 gives "Animation/Ninja/07/Ninja_07".
			EngineHost.AddResource("Animation/Ninja/" + nn + "/Ninja_" + nn, new RuntimeAnimatorController());
		}
	}

	static GameObject item(string name)
	{
		GameObject go = EngineHost.Asset(child(name, null));
		// Playing "Disappear" makes the Animator send "Die" to this object on the next frame.
		go.AddComponent<Animator>().SetEndEvent("Disappear", "Die");
		go.AddComponent<AudioSource>();
		go.AddComponent<AnimationFunction>();
		go.AddComponent<Collider2D>();
		// Resources.Load finds the prefab under this path.
		EngineHost.AddResource("Prefabs/" + name, go);
		return go;
	}

	static void buildGame()
	{
		child("GameScene", null).AddComponent<GameScene>();

		GameObject wall = EngineHost.Asset(child("Wall", null));
		wall.AddComponent<Wall>();
		child("Guide", wall);
		child("Cloud_Left", wall);
		child("Cloud_Right", wall);
		GameObject scoreZone = child("ScoreZone", wall);
		scoreZone.tag = "ScoreZone";
		scoreZone.AddComponent<ScoreZone>();
		scoreZone.AddComponent<Collider2D>();
		child("GameLayer", null).AddComponent<Walls>().Wall = wall;

		GameObject result = child("UIResult", null);
		result.AddComponent<UITweener>();
		foreach (string name in new string[] { "FloorScore", "DoubleJumpBonus", "Score", "NinjaCrewBonus", "Best" })
		{
			label(name, result);
		}
		foreach (string name in new string[] { "BtStart", "UIRetry", "PopUpPause", "PopUpExit", "UIGame", "UIHowTo" })
		{
			child(name, null);
		}
		child("UIBottom", null).AddComponent<UITweener>();
		GameObject timer = child("PauseTimer", null);
		timer.AddComponent<PauseTimer>();
		label("Label", timer);
		label("Label", child("BtSound", child("PopUpOption", null)));

		GameObject shop = child("UIShop", null);
		shop.AddComponent<ShopUI>();
		// UIPlayTween deactivates its target when Play runs with disableWhenFinished set, so
		// BtBack closes the shop.
		UIPlayTween back = child("BtBack", shop).AddComponent<UIPlayTween>();
		back.tweenTarget = shop;
		back.disableWhenFinished = true;
		for (int id = 2; id <= 5; id++)
		{
			GameObject shopItem = child("Ninja" + id.ToString("00"), shop);
			shopItem.AddComponent<ShopItemNinja>().ninjaId = id;
			shopItem.AddComponent<UI2DSprite>();
			shopItem.AddComponent<UIButton>();
			child("Icon", shopItem).AddComponent<UI2DSprite>();
			label("Price", shopItem);
			// TapHere goes only under Ninja02 and Ninja03.
			if (id <= 3)
			{
				child("TapHere", shopItem);
			}
		}
		child("CoinPack", shop).AddComponent<ShopItemCoin>().purchaseId = "coin_pack";

		GameObject top = child("UITop", null);
		label("LabelChoco", top).gameObject.AddComponent<LabelChoco>();
		GameObject bubble = child("BubbleIcon", top);
		bubble.AddComponent<BubbleIcon>();
		child("Bubble", bubble);
		child("CurrentFloor", null).AddComponent<GUIText>();

		GameObject follower = EngineHost.Asset(child("Follower", null));
		follower.AddComponent<FollowerNinja>();
		follower.AddComponent<Animator>();
		GameObject explosion = EngineHost.Asset(child("Explosion", null));
		explosion.AddComponent<AnimationFunction>();

		// The ninja starts at y -3, half a unit above the floor at -3.5; the deadline is lower, at
		// -6.
		GameObject ninjaObject = child("Ninja", null, 0, -3);
		ninjaObject.tag = "Ninja";
		ninjaObject.AddComponent<Animator>();
		ninjaObject.AddComponent<Rigidbody2D>();
		ninjaObject.AddComponent<Collider2D>();
		Ninja ninja = ninjaObject.AddComponent<Ninja>();
		ninja.m_explosion = explosion;
		ninja.Follower = follower;
		child("Dust", ninjaObject);
		foreach (string name in new string[] { "JumpSound", "DoubleJumpSound", "DyingSound", "HitSound", "FloorSound" })
		{
			child(name, ninjaObject).AddComponent<AudioSource>();
		}

		withCollider("Deadline", null, 0, -6, 6.4f, 0.1f).tag = "Deadline";
		withCollider("Floor", null, 0, -3.5f, 6.4f, 0.1f).tag = "Floor";

		GameObject cam = camera("Camera");
		cam.AddComponent<GameSceneCamera>();
		child("Mountain", cam, 0, -2);
		child("Sky", cam);
		child("Moon", cam, 1.5f, 4);
		// BtJump covers the camera's whole 6.4 by 11.4 area and BtPause sits inside it, so a tap
		// on BtPause hits both and TouchManager keeps the higher-priority handler.
		withCollider("BtJump", cam, 0, 0, 6.4f, 11.4f);
		withCollider("BtPause", cam, 2.8f, 5.3f, 0.8f, 0.8f);

		for (int i = 0; i < 3; i++)
		{
			// Clouds at (-2, 2), (0, 5) and (2, 8).
			child("Cloud", null, -2 + 2 * i, 2 + 3 * i).AddComponent<Cloud>();
		}
	}
}
