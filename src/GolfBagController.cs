/*
 * Counts each award in PlayerPrefs under the bag type's name, where a missing key reads as 0, and
 * pays only positive coin and gem amounts.
 */
using UnityEngine;

public class GolfBagController : MonoBehaviour
{
    public void AwardBag(BagTypes bagType, int coins, int gems)
    {
        string key = bagType.ToString();
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);

        if (coins > 0)
            CurrencySystem.Instance.AddMoney(coins);

        if (gems > 0)
            GemCurrency.Instance.AddGems(gems, "Golf bag " + key);
    }
}
