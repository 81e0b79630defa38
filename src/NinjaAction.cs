/*
 * Pairs a position with an animation name, which starts out empty.
 */
using UnityEngine;

public class NinjaAction {

	public Vector3 position;
	public string animation = string.Empty;
}
