/*
 * Game item that, when earned, calls AddFollower on the scene object named "Ninja".
 */
using UnityEngine;

public class NinjaWood : GameItemObjectBase 
{
	public NinjaWood ()
	{

	}

	protected override void earn()
	{
		GameObject.Find("Ninja").GetComponent<Ninja>().AddFollower();
	}

}
