using System;
using UnityEngine;

public class CurrencySystem : MonoBehaviour
{
    // Create a singleton 
    public static CurrencySystem _instance;
    /// <summary>
    /// Uses an existing component first and creates a new GameObject only if none exists, so this
    /// never returns null.
    /// </summary>
    public static CurrencySystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CurrencySystem>();

                if (_instance == null)
                {
                    GameObject go = new GameObject("CurrencySystem");
                    _instance = go.AddComponent<CurrencySystem>();
                }
            }

            return _instance;
        }
    }

    public float Balance { get; private set; }
    /// <summary>
    /// Listeners receive the new balance only after it has been saved.
    /// </summary>
    public System.Action<float> OnMoneyUpdated;

    public void Awake()
    {
        // When the game starts, load the save and set the player's balance
        Balance = SaveAndLoad.Instance.GetBalance();
    }

    public void AddMoney(float amount)
    {
        Debug.Log("Amount given is " + amount + " :: Balance is " + Balance);
        Balance += amount;

        // Everytime balance is incremented/decremented, save it!
        SaveAndLoad.Instance.SaveBalance(Balance);

        // If there is some other object listening for this event, then update it.
        if (OnMoneyUpdated != null)
            OnMoneyUpdated(Balance);
    }

    public void SpendMoney(float amount)
    {

        // An unaffordable amount is ignored. Nothing is deducted, saved or raised, and
        // MoodScoreManager is not told.
        if (Balance >= amount)
        {
            Debug.Log("Buying Item");
            Balance -= amount;

            // Everytime balance is incremented/decremented, save it!
            SaveAndLoad.Instance.SaveBalance(Balance);
            if (OnMoneyUpdated != null)
                OnMoneyUpdated(Balance); 

			MoodScoreManager.instance.ProcessMoodEvent (MoodEvent.coinsPurchase);
        }
     
    }
	
	public bool CanAfford(int cost)
	{
		return Balance >= cost;
	}



}
