/*
 * Runs the start and end of a game against the scene, the user data and the online services. Start
 * caches the scene's GameScene, which Ready and GameOver use, so Start must run before them. The
 * int overload of GameOver builds a GameResult and passes it to the other overload. That overload
 * updates UserManager, submits leaderboard scores, increments achievements by score threshold,
 * sends analytics events and finally hands the result to the scene.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class GameManager : TMonoSingleton<GameManager>
{	
	/// <summary>
	/// Start overwrites any value set in the editor.
	/// </summary>
	public GameScene m_scene;
	
	public override void Initialize()
	{		
		
	}
	
	// Use this for initialization
	public void Start () 
	{
		m_scene = FindObjectOfType<GameScene>();
	}
	
	public void Ready()
	{
		m_scene.OnFloor();
	}
	
	public void StartGame()
	{
		TMonoSingleton<UserManager>.Instance.IncreaseGamePlayed();
		
		GameObject.Find("CurrentFloor").GetComponent<GUIText>().text = "1F";
	}
	
	public void GameOver(int floor, int jumpBonus, int coin, int follower)
	{
		GameResult result = new GameResult();
		result.floor = floor;
		result.jumpBonus = jumpBonus;
		result.coin = coin;
		result.follower = follower;
		// Coins add nothing to the score, and each follower counts as ten floors; for example,
		// floor 12, jumpBonus 3 and follower 2 give 12 + 3 + 20 = 35.
		result.score = floor + jumpBonus + follower * 10;
		
		GameOver(result);
	}
	
	public void GameOver(GameResult result)
	{
		// This is checked before ApplyBestScore, so it compares against the previous best; a tie
		// is not a new best.
		if(TMonoSingleton<UserManager>.Instance.BestScore < result.score)
		{
			result.isNewBest = true;
		}
		
		TMonoSingleton<UserManager>.Instance.ApplyBestScore(result.score);
		TMonoSingleton<UserManager>.Instance.ApplyBestFloor(result.floor);
		TMonoSingleton<UserManager>.Instance.IncreaseCoin(result.coin);

        // Leaderboards 0, 1 and 2 take the score, the floor and UserManager's Choco, which is read
        // after IncreaseCoin has run.
        TMonoSingleton<GameServiceManager>.Instance.SubmitScore(UltimateMobileSettings.Instance.Leaderboards[0], result.score);
        TMonoSingleton<GameServiceManager>.Instance.SubmitScore(UltimateMobileSettings.Instance.Leaderboards[1], result.floor);
        TMonoSingleton<GameServiceManager>.Instance.SubmitScore(UltimateMobileSettings.Instance.Leaderboards[2], TMonoSingleton<UserManager>.Instance.Choco);

        // These are separate ifs, not else-if, so a score of 35 increments achievements 0, 1 and
        // 2, each by 100.
        if (10 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[0], 100.0f);
        }
        if (20 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[1], 100.0f);
        }
        if (30 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[2], 100.0f);
        }
        if (50 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[3], 100.0f);
        }
        if (80 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[4], 100.0f);
        }
        if (100 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[5], 100.0f);
        }
        if (150 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[6], 100.0f);
        }
        if (200 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[7], 100.0f);
        }
        if (500 <= result.score)
        {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[8], 100.0f);
        }
        // Total packs all three values into one label; the other events send one value as both
        // label and event value.
        GoogleAnalytics.Client.SendEventHit("Result", "Total", "Score : " + result.score + " Floor : " + result.floor + " Choco : " + result.coin, result.score);
        GoogleAnalytics.Client.SendEventHit("Result", "Score", result.score.ToString(), result.score);
        GoogleAnalytics.Client.SendEventHit("Result", "Floor", result.floor.ToString(), result.floor);
        GoogleAnalytics.Client.SendEventHit("Result", "Choco", result.coin.ToString(), result.coin);


        // Called last, with isNewBest already set.
        m_scene.ApplyResult(result);
		
	}
}
