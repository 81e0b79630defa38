/*
 * Pickup that, when collected, adds its coin value to the Ninja's chocolate count.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class Jewel : GameItemObjectBase {
	public int coin = 1;

	public Jewel()
	{
	}
	protected override void earn()
	{
		GameObject ninja = GameObject.Find ("Ninja");
		ninja.GetComponent<Ninja> ().EarnedChoco (coin);
	}

}
