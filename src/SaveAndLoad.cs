/*
 * Persists player progress in PlayerPrefs behind a lazily created singleton. This covers balance,
 * gems, per-level scores and maximums, the next level, unlocks, promo and ad counters, bought land
 * and a star total. Instance finds an existing SaveAndLoad in the scene or builds a GameObject
 * holding one, and Start keeps it across scene loads. Getters on keys never set return 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class SaveAndLoad : MonoBehaviour
{
    public static SaveAndLoad _instance;
    public static SaveAndLoad Instance
    {
        get
        {
            // The lookup runs whenever the cached reference compares as null, which under Unity's
            // equality includes a destroyed object.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SaveAndLoad>();

                if (_instance == null)
                {
                    GameObject SaveLoad = new GameObject("SaveAndLoad");
                    _instance = SaveLoad.AddComponent<SaveAndLoad>();
                }
            }
            return _instance;
        }
    }
    private void Start()
    {

        DontDestroyOnLoad(this);
    }
    public void SaveBalance(float currentBalance)
    {
        PlayerPrefs.SetFloat("Balance", currentBalance);
    }
    public float GetBalance()
    {
        return PlayerPrefs.GetFloat("Balance");
    }
    public void SaveGemCount(float currentBalance)
    {
        PlayerPrefs.SetFloat("GemCount", currentBalance);
    }
    public float GetGemCount()
    {
        return PlayerPrefs.GetFloat("GemCount");
    }
    public void SaveScore(int levelNum, int par)
    {
        // Level 3 stores its score under "course3" and its maximum under "courseMax3".
        PlayerPrefs.SetInt("course" + levelNum, par);
    }
    public void SaveScoreMax(int levelNum, int parMax)
    {
        PlayerPrefs.SetInt("courseMax" + levelNum, parMax);
    }
    public int GetScoreForLevel(int levelNum)
    {
        return PlayerPrefs.GetInt("course" + levelNum);
    }
    public int GetScoreMaxForLevel(int levelNum)
    {
        return PlayerPrefs.GetInt("courseMax" + levelNum);
    }
    public void SetLevelUnlocked(int index)
    {
        string zone = PlayerPrefs.GetString("ActiveZone");
        int level = PlayerPrefs.GetInt("LevelToActivate");
        // The key is built from the stored ActiveZone and LevelToActivate, so zone "A" with level
        // 2 sets "ALevel3Unlocked" to 1.
        PlayerPrefs.SetInt(zone + "Level" + (level + 1) + "Unlocked", 1);
    }
    public void SetNextLevelToActivate()
    {
        int level = PlayerPrefs.GetInt("LevelToActivate");
        // Reads, increments and stores LevelToActivate, so an unset value of 0 becomes 1.
        level++;
        Debug.LogWarning("Saved level is " + level);
        PlayerPrefs.SetInt("LevelToActivate", level);
        Debug.LogWarning("Saved level is after" + level);

    }
    public void SetNextLevelToActivate(int level)
    {
        PlayerPrefs.SetInt("LevelToActivate", level);
    }
    public int NextLevelToLoad()
    {
        return PlayerPrefs.GetInt("LevelToActivate");
    }
    public void SetCurrentPromoCount(int amount)
    {
        // Adds to the stored count, so a negative amount lowers it; ResetPromoCount sets it back
        // to 0.
        int count = PlayerPrefs.GetInt("CurrentPromoCount");
        count += amount;
        PlayerPrefs.SetInt("CurrentPromoCount", count);
    }
    public void SaveUnlockedItem(GameObject item)
    {
        // Items are keyed by GameObject name, so two items with the same name share one unlock
        // flag.
        PlayerPrefs.SetString(item.name + "Unlocked", "Unlock");
    }
    public void ResetPromoCount()
    {
        PlayerPrefs.SetInt("CurrentPromoCount", 0);
    }
    public void SaveAdIndex(int amount)
    {
        PlayerPrefs.SetInt("AdIndex", amount);
    }
    public int GetAdIndex()
    {
        return PlayerPrefs.GetInt("AdIndex");
    }
    public void SaveLandBought(int landNumber)
    {
        PlayerPrefs.SetInt("LandBought" + landNumber, 1);
    }
    public bool OwnsLand(int landNumber)
    {
        // Ownership only checks that the key exists, so any stored value counts as owned.
        return PlayerPrefs.HasKey("LandBought" + landNumber);
    }
    public void AddToTotalStars(int amount)
    {
        int count = PlayerPrefs.GetInt("TotalStars");
        count += amount;
        PlayerPrefs.SetInt("TotalStars", count);
    }
    public int GetTotalStars()
    {
        return PlayerPrefs.GetInt("TotalStars");
    }
}
