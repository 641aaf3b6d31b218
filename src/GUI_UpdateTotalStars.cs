/*
 * On Awake, shows the saved star total from SaveAndLoad, writes each world's star threshold to its
 * label, then unlocks every zone whose threshold the total meets or exceeds. The thresholds come
 * from the per-world inspector fields, one field, label and zone for each world.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_UpdateTotalStars : MonoBehaviour
{
    [Header("UI Elements")]
    public Text totalStarText;
    public Slider slider;
    [Header("Stars For Worlds")]
    public int harbourStars;
    public Text harbourStarsText;
    public UnlockZone harbourZone;

    public int pirateIslandStars;
    public Text pirateStarsText;
    public UnlockZone pirateIslandZone;

    public int miniGolfStars;
    public Text miniGolfStarsText;
    public UnlockZone miniGolfZone;

    public int crazyGolfStars;
    public Text crazyGolfStarsText;
    public UnlockZone crazyGolfZone;

    public int azureRocksStars;
    public Text azureRocksStarsText;
    public UnlockZone azureRocksZone;


    /// <summary>
    /// Serializable pair of a zone and its star threshold, so the pair can be edited in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class Zones
    {
        public UnlockZone zone;
        public int stars;
    }
    // Use this for initialization
    void Awake()
    {
        totalStarText.text = SaveAndLoad.Instance.GetTotalStars().ToString();
        SetStarsText();
        CheckifZoneIsUnlocked();
    }

    private void SetStarsText()
    {
        harbourStarsText.text = harbourStars.ToString();
        pirateStarsText.text = pirateIslandStars.ToString();
        miniGolfStarsText.text = miniGolfStars.ToString();
        crazyGolfStarsText.text = crazyGolfStars.ToString();
        azureRocksStarsText.text = azureRocksStars.ToString();
    }
    /// <summary>
    /// Each threshold is compared to the total separately, so several zones can unlock in one call;
    /// with a total of 12 and thresholds 0, 10 and 15, the first two unlock. A zero threshold
    /// always unlocks, and nothing here locks a zone again.
    /// </summary>
    public void CheckifZoneIsUnlocked()
    {
        if(SaveAndLoad.Instance.GetTotalStars() >= harbourStars)
        {
            harbourZone.Unlock();
        }
        if(SaveAndLoad.Instance.GetTotalStars() >= pirateIslandStars)
        {
            pirateIslandZone.Unlock();
        }
        if(SaveAndLoad.Instance.GetTotalStars() >= miniGolfStars)
        {
            miniGolfZone.Unlock();
        }
        if(SaveAndLoad.Instance.GetTotalStars() >= crazyGolfStars)
        {
            crazyGolfZone.Unlock();
        }
        if(SaveAndLoad.Instance.GetTotalStars() >= azureRocksStars)
        {
            azureRocksZone.Unlock();
        }
    }

    
}
