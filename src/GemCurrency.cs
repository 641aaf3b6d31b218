/*
 * Keeps the gem balance, loaded from SaveAndLoad in Awake and saved back after every change.
 */
using UnityEngine;

public class GemCurrency : Singleton<GemCurrency>
{
    public float Balance { get; private set; }

    public void Awake()
    {
        Balance = SaveAndLoad.Instance.GetGemCount();
    }

    public void AddGems(int amount, string reason)
    {
        Debug.Log("Gems given " + amount + " for " + reason);
        Balance += amount;
        SaveAndLoad.Instance.SaveGemCount(Balance);
    }

    public void SpendGems(int amount, string reason)
    {
        // A short balance makes the spend a silent no-op: with 3 gems, spending 5 leaves 3, saves
        // nothing and raises no mood event.
        if (Balance >= amount)
        {
            Debug.Log("Gems spent " + amount + " for " + reason);
            Balance -= amount;
            SaveAndLoad.Instance.SaveGemCount(Balance);

            MoodScoreManager.instance.ProcessMoodEvent(MoodEvent.gemsPurchase);
        }
    }

    public bool CanAfford(int cost)
    {
        return Balance >= cost;
    }
}
