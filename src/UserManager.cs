/*
 * Keeps the player's persistent record: coins (exposed as Choco), play count, best floor and
 * score, an epic-fail counter, owned ninja ids and the selected ninja. The record is one
 * UserProperty object, serialized to binary and Base64-encoded under a single PlayerPrefs key.
 * Start loads it, or creates a fresh one that owns ninja 1. Most mutating methods save right after
 * changing the record, and AddNinja relies on its closing ChangeNinja call to save.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;
using PelbeLor;
using PelbeLor.Library;

/// <summary>
/// Serializable so BinaryUtil can write it; currentSelectedNinja starts at 1, matching the ninja
/// every new record owns.
/// </summary>
[System.Serializable]
public class UserProperty {
    public int coin;
    public int gamePlayed;
    public int bestFloor;
    public int bestScore;
    public int epicFail;
    public List<int> ninjaList = new List<int>();
    public int currentSelectedNinja = 1;
}

public class UserManager : TMonoSingleton<UserManager> {
    private const string m_kUserString = "UserProperty";

    private UserProperty m_userProperty;
    public int BestFloor {
        get {
            return m_userProperty.bestFloor;
        }
    }
    public int BestScore {
        get {
            return m_userProperty.bestScore;
        }
    }
    
    public int Choco {
        get {
            return m_userProperty.coin;
        }
    }

    public int CurrentNinja {
        get {
            return m_userProperty.currentSelectedNinja;
        }
    }

    public int GamePlayed {
        get {
            return m_userProperty.gamePlayed;
        }
    }

    public List<int> NinjaList {
        get {
            return m_userProperty.ninjaList;
        }
    }

	// Use this for initialization
	void Start () {
        // The properties read m_userProperty, which stays null until this runs, so they cannot be
        // used earlier.
        loadProperty();
	}

    private void initProperty() {
        m_userProperty = new UserProperty();
        m_userProperty.ninjaList.Add(1);
        saveProperty();
    }

    private void saveProperty() {
        
        string s = Utility.BytesToBase64String(BinaryUtil<UserProperty>.Serialize(m_userProperty));
        PlayerPrefs.SetString(m_kUserString, s);
    }

    private void loadProperty() {
        // A stored record that deserializes to null is replaced by a fresh one, and ninja 1 is
        // re-added if missing. That re-add is written at the next save.
        if (PlayerPrefs.HasKey(m_kUserString)) {
            m_userProperty = BinaryUtil<UserProperty>.Deserialize(Utility.Base64StringToBytes(PlayerPrefs.GetString(m_kUserString)));
            if (null == m_userProperty) {
                initProperty();
            }
            
            if (!IsHaveNinja(1)) {
                m_userProperty.ninjaList.Add(1);
            }
        } else {
            initProperty();
        }
    }

    /// <summary>
    /// No range check is made here; ShopItemNinja checks the balance before calling DecreaseCoin.
    /// </summary>
    public void IncreaseCoin(int amount) {
        m_userProperty.coin += amount;
        saveProperty();

    }
    public void DecreaseCoin(int amount) {
        m_userProperty.coin -= amount;
        saveProperty();

    }

    public void IncreaseGamePlayed() {
        ++m_userProperty.gamePlayed;
        saveProperty();
    }

    /// <summary>
    /// Saves only when the new value beats the record, for example 120 against a best of 100.
    /// </summary>
    public void ApplyBestScore(int currentScore) {
        if (currentScore > m_userProperty.bestScore) {
            m_userProperty.bestScore = currentScore;
            saveProperty();
        }
    }

    public void ApplyBestFloor(int currentFloor) {
        if (currentFloor > m_userProperty.bestFloor) {
            m_userProperty.bestFloor = currentFloor;
            saveProperty();
        }
    }

    /// <summary>
    /// List.Find returns 0 when nothing matches, so an id of 0 always reads as not owned.
    /// </summary>
    public bool IsHaveNinja(int ninjaId) {
        return 0 != m_userProperty.ninjaList.Find(x => x == ninjaId);
    }

    public bool ChangeNinja(int ninjaId) {

        if (false == IsHaveNinja(ninjaId))
            return false;

        m_userProperty.currentSelectedNinja = ninjaId;
        saveProperty();

        string ninjaIdString = ninjaId.ToString();

        // Ids below 10 are zero-padded, so id 3 loads Animation/Ninja/03/Ninja_03 onto the
        // Animator of the object named Ninja.
        if (ninjaId < 10) {
            ninjaIdString = "0" + ninjaIdString;
        }

        string ninjaString = "Animation/Ninja/" + ninjaIdString + "/Ninja_" + ninjaIdString;
        Animator ninjaAnimator = GameObject.Find("Ninja").GetComponent<Animator>();
        ninjaAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(ninjaString);

        return true;
    }

    /// <summary>
    /// Returns false for an id already owned. Otherwise it checks every ownership threshold, so
    /// each call at 5 or more owned ninjas sends the lower achievements again; for example, a 12th
    /// ninja increments achievements 9 and 10.
    /// </summary>
    public bool AddNinja(int ninjaId) {
        if (IsHaveNinja(ninjaId))
            return false;

        m_userProperty.ninjaList.Add(ninjaId);

        int ninjaCount = m_userProperty.ninjaList.Count;
        if (5 <= ninjaCount) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[9], 100);

        }
        if (10 <= ninjaCount) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[10], 100);
        }
        if (15 <= ninjaCount) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[11], 100);
        }
        if (20 <= ninjaCount) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[12], 100);
        }
        if (25 <= ninjaCount) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[13], 100);
        }
        if (30 <= ninjaCount) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[14], 100);
        }

        return ChangeNinja(ninjaId);
    }

    /// <summary>
    /// From the hundredth call on, each call increments achievement 15.
    /// </summary>
    public void IncreaseEpicFail() {
        m_userProperty.epicFail++;

        if (100 <= m_userProperty.epicFail) {
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(UltimateMobileSettings.Instance.Achievements[15], 100);
        }


    }


}
