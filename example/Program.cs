/*
 * Drives the game from standard input: Main boots the scenes, then gives each line to Run until
 * input ends or the game quits, printing the message of any exception and going on with the next
 * line. Run turns the first word into a host input, a direct change to the scene or a frame count,
 * then steps EngineHost; "state" prints the live scene instead and runs no frame.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using PelbeLor;

/// <summary>
/// The game's start: it loads the boot scene and plays Unity's part, one typed command a line
/// (README lists them). The game's own classes do the rest.
/// </summary>
public static class Program
{
	/// <summary>
	/// GameObject.Find in Unity returns only active objects, so "state" lists just the panels now
	/// shown.
	/// </summary>
	static readonly string[] m_panels = { "GameLayer", "UIResult", "BtStart", "UIRetry", "UIBottom", "PopUpPause", "PopUpExit", "UIGame", "UIHowTo", "UITop", "PauseTimer", "PopUpOption", "UIShop" };

	public static void Main()
	{
		Scenes.Boot();
		string line;
		while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>What the host does for one command, then the frames: one, or N for "frames N",
	/// in real time.</summary>
	public static void Run(string line)
	{
		// Empty entries are dropped, so doubled spaces still give one word each, and a blank line
		// does nothing.
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// The boot scene has no Ninja, so land and move throw there and Main prints the error.
		GameObject ninja = GameObject.Find("Ninja");
		int frames = 1;
		switch (words[0])
		{
			case "frames": frames = int.Parse(words[1]); break;
			// The camera's position is taken off here and added back by ScreenToWorldPoint, so the
			// touch lands on the object: an object at y -3 with the camera at y 2 gives -5, then
			// -3 again.
			case "tap": EngineHost.Touch(find(words[1]).transform.position - Camera.main.transform.position); break;
			case "key" when words[1] == "escape": EngineHost.Key(KeyCode.Escape); break;
			case "background": EngineHost.Background(); break;
			case "send":
				GameObject target = find(words[1]);
				if (!target.activeInHierarchy) throw new ArgumentException(words[1] + " is not active");
				target.SendMessage(words[2], words.Length > 3 ? words[3] : null); break;
			case "show": find(words[1]).SetActive(true); break;
			case "touch": EngineHost.Contact(ninja, GameObject.Find(words[1]) ?? throw new ArgumentException("no active " + words[1])); break;
			case "land": ninja.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0); break;
			// Invariant culture, so "-3.5" parses with a dot on any locale.
			case "move": move(ninja, float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "state": printState(ninja); return;
			default: Console.WriteLine("unknown command: " + line); return;
		}
		for (int i = 0; i < frames && !EngineHost.HasQuit; i++)
		{
			EngineHost.Frame();
			// Integer division gives a 16 ms pause a frame.
			if (frames > 1) Thread.Sleep(1000 / 60);
		}
	}

	static GameObject find(string path)
	{
		return EngineHost.Find(path) ?? throw new ArgumentException("no object " + path);
	}

	// The ninja's height is now y; going down, it falls until it lands.
	static void move(GameObject ninja, float y)
	{
		Vector3 pos = ninja.transform.position;
		// Only a drop sets a falling velocity; moving up leaves the velocity as it was.
		if (y < pos.y) ninja.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
		pos.y = y;
		ninja.transform.position = pos;
	}

	static void printState(GameObject ninja)
	{
		Console.WriteLine("panels: " + string.Join(" ", Array.FindAll(m_panels, name => GameObject.Find(name) != null)));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			Console.WriteLine("label " + label.transform.parent.gameObject.name + "/" + label.gameObject.name + ": " + label.text);
		}
		if (ninja != null)
		{
			Console.WriteLine("ninja: " + ninja.GetComponent<Ninja>().CurrentState + " at " + (Vector2)ninja.transform.position);
			Console.WriteLine("floor: " + GameObject.Find("CurrentFloor").GetComponent<GUIText>().text);
		}
		Console.WriteLine("coins: " + UserManager.Instance.Choco);
		Camera camera = Camera.main;
		Console.WriteLine("camera: y " + camera.transform.position.y.ToString("F2") + ", background " + camera.backgroundColor);
		Console.WriteLine("timeScale: " + Time.timeScale + ", touch: " + (TouchManager.Instance.isTouchEnabled ? "on" : "off"));
	}
}
