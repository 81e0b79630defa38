/*
 * Plain data holder for one run's outcome: floor, bonuses, coins, score and followers.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class GameResult
{
	public int floor;
	public int jumpBonus;
	public int coin;
	public int score;
	public bool isNewBest;
	public int follower;

}
