/*
 * Wires the ready screen's buttons to touch callbacks by object name. The start button loads
 * GameScene2, the more button shows the ad manager's more-apps page, and the remaining buttons
 * have empty handlers.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;


public class ReadyScene : MonoBehaviour {
    // Use this for initialization
    void Start() {
        TouchUtility.SetCallback("BtStart", OnBtStartCallback);
        TouchUtility.SetCallback("BtLeader", OnBtLeaderCallback);
        TouchUtility.SetCallback("BtAchivement", OnBtAchivementCallback);
        TouchUtility.SetCallback("BtMore", OnBtMoreCallback);
        TouchUtility.SetCallback("BtNoAds", OnBtNoAdsCallback);
        TouchUtility.SetCallback("BtShop", OnBtShopCallback);
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// phase and pos are ignored, so each invocation loads GameScene2.
    /// </summary>
    private void OnBtStartCallback(TouchPhase phase, Vector3 pos) {
        Application.LoadLevel("GameScene2");

    }

    private void OnBtLeaderCallback(TouchPhase phase, Vector3 pos) {
        
    }

    private void OnBtAchivementCallback(TouchPhase phase, Vector3 pos) {
        
    }

    private void OnBtMoreCallback(TouchPhase phase, Vector3 pos) {
        DRABEROAdManager.Instance.ShowChartBoostMoreApps();
    }

    private void OnBtNoAdsCallback(TouchPhase phase, Vector3 pos) {

    }

    private void OnBtShopCallback(TouchPhase phase, Vector3 pos) {

    }
}
