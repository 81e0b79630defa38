using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state is static: every test class shares one collection, so they run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// Each test starts from cleared PlayerPrefs, an unpaid store and a fresh boot of the example's
/// scenes, and reads what the game logs.
/// </summary>
[Collection("Engine")]
public abstract class GameTest : IDisposable
{
	readonly StringWriter m_log = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(m_log);
		PlayerPrefs.DeleteAll();
		UM_InAppPurchaseManager.PaidProducts.Clear();
		Scenes.Boot();
	}

	public void Dispose() { Console.SetOut(m_console); }

	/// <summary>What was logged since the last call.</summary>
	protected string Said()
	{
		string said = m_log.ToString();
		m_log.GetStringBuilder().Clear();
		return said;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	/// <summary>Frames without waiting for real time.</summary>
	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame();
	}

	/// <summary>The back key, past SystemManager's 0.2 s repeat delay.</summary>
	protected static void Back()
	{
		Thread.Sleep(220);
		Run("key escape");
	}

	protected static void ToGameScene() { Run("tap BtStart"); Frames(2); }

	/// <summary>Into the game scene and a run, with its ten walls built.</summary>
	protected static void Play()
	{
		ToGameScene();
		Run("send GameScene OnPlay");
		Frames(100);
	}

	protected static GameObject Find(string path) { return EngineHost.Find(path); }
	protected static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static GameObject NinjaObject { get { return GameObject.Find("Ninja"); } }
	protected static Ninja Ninja { get { return NinjaObject.GetComponent<Ninja>(); } }

	protected static void MoveNinja(float x, float y)
	{
		NinjaObject.transform.position = new Vector3(x, y);
	}
}
