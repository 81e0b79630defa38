/*
 * Singleton that loads item prefabs once in Initialize, chooses by floor what a wall drops, and
 * maps ninja ids to prices. The drop is built as a weighted candidate list and handed to
 * RandomUtil.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;
using PelbeLor.Library;

public class GameLevelManager : TMonoSingleton<GameLevelManager> {
	private List<GameObject> m_gameItems;

	public override void Initialize () 
	{
		// DropItem relies on this order: indices 0–2 are the three jewels and index 3 is
		// NinjaWood.
		m_gameItems = new List<GameObject>();
		m_gameItems.Add( Resources.Load<GameObject>("Prefabs/Jewel1") );
		m_gameItems.Add( Resources.Load<GameObject>("Prefabs/Jewel2") );
		m_gameItems.Add( Resources.Load<GameObject>("Prefabs/Jewel3") );
		m_gameItems.Add( Resources.Load<GameObject>("Prefabs/NinjaWood") );
	}
	
	public GameObject DropItem(int floor)
	{
		// Each pair is a candidate with an integer weight. Every branch below makes the weights
		// sum to 100, and a null candidate means no item.
		List<KeyValuePair<GameObject, int>> drop = new List<KeyValuePair<GameObject, int>> ();
		
		if (floor == 3) {
			drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[0], 100));
		} else if (floor == 4) {
			drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[1], 95));
			drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[2], 5));
		} else if (floor > 4) {
			// Every twentieth floor, such as 20 or 40, gives a certain NinjaWood, but only while
			// the owned ninja list has more entries than the follower count plus one. Otherwise
			// the ordinary table applies.
			if (floor % 20 == 0 && TMonoSingleton<UserManager>.Instance.NinjaList.Count > GameObject.Find("Ninja").GetComponent<Ninja>().FollowerCount + 1) {

				drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[3], 100));
			} else {

				drop.Add( new KeyValuePair<GameObject, int>(null, 20));
				drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[0], 75));
				drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[1], 3));
				drop.Add( new KeyValuePair<GameObject, int>(m_gameItems[2], 1));
			}
		}	 else {
			// Floors below 3 drop nothing.
			drop.Add( new KeyValuePair<GameObject, int>(null, 100));
		}

		return RandomUtil<GameObject>.GenerateProbResult (drop);
	}

	/// <summary>
	/// Fixed price table for ninja ids 1 to 40. Id 1 and any unknown id cost 0.
	/// </summary>
	public int GetNinjaPrice(int ninjaId)
	{
		switch (ninjaId) {
		case 1:
			return 0;
		case 2:
			return 15;		
		case 3:
			return 50;		
		case 4:
			return 100;		
		case 5:
			return 200;		
		case 6:
			return 250;		
		case 7:
			return 300;		
		case 8:
			return 500;		
		case 9:
			return 700;		
		case 10:
			return 1000;		
		case 11:
			return 1300;		
		case 12:
			return 1500;		
		case 13:
			return 1500;		
		case 14:
			return 1500;		
		case 15:
			return 2000;		
		case 16:
			return 1500;		
		case 17:
			return 1500;		
		case 18:
			return 1500;		
		case 19:
			return 2000;		
		case 20:
			return 2000;		
		case 21:
			return 1500;		
		case 22:
			return 2000;		
		case 23:
			return 1500;		
		case 24:
			return 2000;		
		case 25:
			return 1500;		
		case 26:
			return 1000;		
		case 27:
			return 1000;		
		case 28:
			return 1000;		
		case 29:
			return 1000;		
		case 30:
			return 1000;		
		case 31:
			return 1500;		
		case 32:
			return 1000;		
		case 33:
			return 1500;		
		case 34:
			return 1500;		
		case 35:
			return 1500;		
		case 36:
			return 2000;		
		case 37:
			return 1500;		
		case 38:
			return 2000;		
		case 39:
			return 2000;		
		case 40:
			return 2000;		
		default:
			return 0;
		}
	}
}
