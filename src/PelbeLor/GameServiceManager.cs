/*
 * Wraps a shared game-services singleton so the rest of the game can submit scores, increment
 * achievements and open leaderboard or achievement screens. Initialize registers for the
 * player_connected event and uses two PlayerPrefs flags to decide whether to connect
 * automatically. The event handler sets m_isConnected, which gates every score and achievement
 * call, and on the first successful login it uploads the user's stored records. The UI methods
 * request a connection first when not connected.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
using PelbeLor.Library;

namespace PelbeLor {
    public class GameServiceManager : TMonoSingleton<GameServiceManager> {
        /// <summary>
        /// PlayerPrefs flags: the success key is written on the first connection event, and the try
        /// key on the first automatic attempt.
        /// </summary>
        private const string m_kGooglePlayLoginSuccessKey = "GooglePlaySuccess";
        private const string m_kGooglePlayLoginTryKey = "GooglePlayTry";
        private bool m_isConnected;

        public bool isConnected {
            get {
                return m_isConnected;
            }
        }
        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }

        public override void Initialize() {
            DontDestroyOnLoad(SA_Singleton<UM_GameServiceManager>.instance);
            m_isConnected = false;





            SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnAndroidPlayerConnected);
            
            // Connects automatically when no attempt has been recorded yet or a previous
            // connection succeeded. After a first attempt that never connected, startup stops
            // connecting and only CheckConnection in the UI methods does.
            if(false == PlayerPrefs.HasKey(m_kGooglePlayLoginTryKey) || PlayerPrefs.HasKey(m_kGooglePlayLoginSuccessKey)) {
                PlayerPrefs.SetInt(m_kGooglePlayLoginTryKey, 1);
                SA_Singleton<UM_GameServiceManager>.instance.Connect();
            }

        }

        public void OnAndroidPlayerConnected(CEvent e) {
            m_isConnected = true;
            // Uploads the saved bests only the first time a connection is seen, and only if at
            // least one game was played. Best score, best floor and Choco go to leaderboards 0, 1
            // and 2.
            if (false == PlayerPrefs.HasKey(m_kGooglePlayLoginSuccessKey)) {
                PlayerPrefs.SetInt(m_kGooglePlayLoginSuccessKey, 1);

                if (0 < TMonoSingleton<UserManager>.Instance.GamePlayed) {
                    TMonoSingleton<GameServiceManager>.Instance.SubmitScore(UltimateMobileSettings.Instance.Leaderboards[0], 
                        TMonoSingleton<UserManager>.Instance.BestScore);

                    TMonoSingleton<GameServiceManager>.Instance.SubmitScore(UltimateMobileSettings.Instance.Leaderboards[1],
                        TMonoSingleton<UserManager>.Instance.BestFloor);

                    TMonoSingleton<GameServiceManager>.Instance.SubmitScore(UltimateMobileSettings.Instance.Leaderboards[2],
                        TMonoSingleton<UserManager>.Instance.Choco);
                }
            }
            

        }


        public void CheckConnection() {
            if (false == m_isConnected) {
                SA_Singleton<UM_GameServiceManager>.instance.Connect();
            }
        }

        /// <summary>
        /// Silently dropped while not connected; nothing is queued for later.
        /// </summary>
        public void IncrementAchievement(string id, float per) {
            if (false == isConnected)
                return;

            SA_Singleton<UM_GameServiceManager>.instance.IncrementAchievement(id, per);
        }

        public void IncrementAchievement(UM_Achievement achievement, float per) {
            if (false == isConnected)
                return;
            SA_Singleton<UM_GameServiceManager>.instance.IncrementAchievement(achievement, per);
        }

        public void SubmitScore(UM_Leaderboard leaderboard, int score) {
            if (false == isConnected)
                return;

            SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(leaderboard, score);
        }

        public void SubmitScore(string id, int score) {
            if (false == isConnected)
                return;

            SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(id, score);
        }

        /// <summary>
        /// Requests a connection when needed, then opens the screen without checking whether the
        /// connection succeeded.
        /// </summary>
        public void ShowLeaderBoardUI(UM_Leaderboard leaderboard) {
            CheckConnection();
            SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI(leaderboard);
        }

        public void ShowLeaderBoardsUI() {
            CheckConnection();
            SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();
        }

        public void ShowAchivmentsUI() {
            CheckConnection();
            SA_Singleton<UM_GameServiceManager>.instance.ShowAchivmentsUI();
        }
    }
}
