using UnityEngine;

public class Item : MonoBehaviour
{
    //Used for leaderboards
    public int coinValue;
    public int gemValue;

    public Sprite myIcon;

    /// <summary>
    /// Marks this item unlocked by saving a value under its name plus "Unlocked".
    /// </summary>
    public void UnlockMe()
    {
        PlayerPrefs.SetString(name + "Unlocked", "Unlock");
    }

}
