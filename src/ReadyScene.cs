using UnityEngine;
using PelbeLor;


public class ReadyScene : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Loads the game scene whatever the touch phase, so every phase the button reports triggers a
    /// load.
    /// </summary>
    private void OnBtStartCallback(TouchPhase phase, Vector3 pos) {
        Application.LoadLevel("GameScene2");

    }

    private void OnBtLeaderCallback(TouchPhase phase, Vector3 pos) {
        
    }

    private void OnBtAchivementCallback(TouchPhase phase, Vector3 pos) {
        
    }

    private void OnBtMoreCallback(TouchPhase phase, Vector3 pos) {
        // Asks the shared ad manager to show its more-apps page.
        DRABEROAdManager.Instance.ShowChartBoostMoreApps();
    }

    private void OnBtNoAdsCallback(TouchPhase phase, Vector3 pos) {

    }

    private void OnBtShopCallback(TouchPhase phase, Vector3 pos) {

    }
}
