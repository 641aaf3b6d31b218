/*
 * Drives one track slot: SetTrackInfo fills the texts and images, parses the state string, then
 * toggles four object lists so only the current state's objects are active. Play either asks the
 * slot controller for a new track or saves the id and mode and loads TownBuilder. Buying spends
 * currency, bumps a saved counter and re-fills the panel as unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DoozyUI;

public class TrackSlotPanel : MonoBehaviour
{

    public enum TrackState {
        locked,
        unlocked,
        creating,
        complete
    }

    [Header("Set References")]
    public Text trackNameText;
    public Text playCountText;
    public Slider ratingSlider;
    public List<Image> trackImages;

    [Space]
    public Text trackPriceText;

    /// <summary>
    /// SetTrackInfo stores these for the later button handlers; trackState is locked, the enum's
    /// first value, until SetTrackInfo runs.
    /// </summary>
    string trackId;
    double playCount;
    int trackPrice;
    TrackState trackState;

    [Space]
    [Tooltip("Objects in this list will be shown when slot is locked")]
    public List<GameObject> unlockedStateObjects;

    [Space]
    [Tooltip("Objects in this list will be shown when slot is locked")]
    public List<GameObject> lockedStateObjects;

    [Space]
    public List<GameObject> creatingStateObjects;

    [Space]
    public List<GameObject> completeStateObjects;

    public void SetTrackInfo(string trackId, string trackName, double playCount, double trackRating, string trackState, Sprite trackSprite, int trackPrice = 0) {

        this.trackNameText.text = trackName;
        this.playCountText.text = "No. of Plays: " + playCount.ToString("N0");
        this.ratingSlider.value = Mathf.Clamp((float)trackRating, 0f, 5f);
        // A null sprite leaves the current images as they are, so PurchaseSlot's re-fill with null
        // keeps them.
        if(trackSprite != null) {
            SetTrackImages(trackSprite);
        }
        this.trackId = trackId;
        this.trackPrice = trackPrice;
        this.playCount = playCount;
        this.trackPriceText.text = trackPrice.ToString();
        // The state must be parsed before SetSlotObjects reads it.
        SetTrackState(trackState);
        SetSlotObjects();

        
    }

    void SetTrackImages(Sprite trackSprite) {
        if (trackSprite != null) {
            foreach (Image image in trackImages) {
                image.sprite = trackSprite;
            }
        }
    }

    /// <summary>
    /// Any string other than complete, creating or unlocked, including null or a different letter
    /// case, maps to locked.
    /// </summary>
    void SetTrackState(string statusString = "locked")
    {
        Debug.Log("TrackSlotPanel: status=" + statusString);
        switch (statusString)
        {

            case "complete":
                trackState = TrackState.complete;
                break;
            case "creating":
                trackState = TrackState.creating;
                break;
            case "unlocked":
                trackState = TrackState.unlocked;
                break;
            default:
                trackState = TrackState.locked;
                break;

        }
    }
    void SetSlotObjects()
    {

        // An object placed in more than one list ends up with the setting of the last list looped,
        // the locked one.
        foreach (GameObject obj in completeStateObjects) {
            obj.SetActive(trackState == TrackState.complete);
        }
        foreach (GameObject obj in creatingStateObjects) {
            obj.SetActive(trackState == TrackState.creating);
        }

        foreach (GameObject obj in unlockedStateObjects) {
            obj.SetActive(trackState == TrackState.unlocked);
        }
        foreach (GameObject obj in lockedStateObjects) {
            obj.SetActive(trackState == TrackState.locked);
        }

    }

    public void PlayTrack() {

        Debug.Log("PlayButton: trackId=" + trackId);
        // A null or empty id marks a slot with no track yet, so a new one is created instead of
        // loaded.
        if (string.IsNullOrEmpty(trackId)) {
            FindObjectOfType<TrackSlotsController>().CreateAndLoadNewTrackSlot();
        }
        else {
            // Complete tracks open for playing; any other state opens in creator mode with item
            // placement turned on.
            PlayerPrefs.SetString("TrackOpenMode", trackState == TrackState.complete? "player" : "creator");
            PlayerPrefs.SetString("TrackToLoad", trackId);
            if(trackState != TrackState.complete) {
                GlobalSettings.Instance.CanPlaceItems = true;
            }
            LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                SceneManager.LoadScene("TownBuilder");
            }, 2.0f);
        }

    }

    public void DeleteTrack() {
        FindObjectOfType<TrackSlotsController>().DeleteTrackInfo(trackId, playCount);
    }

    public void PurchaseSlot() {
        // A balance equal to the price is enough, so a balance of 100 buys a slot priced 100.
        if(CurrencySystem.Instance.Balance >= trackPrice) {
            CurrencySystem.Instance.SpendMoney(trackPrice);
            int slotPurchased = PlayerPrefs.GetInt("TrackSlotsPurchasedCount", 0);
            // The pre-increment stores the new count, so 2 becomes 3.
            PlayerPrefs.SetInt("TrackSlotsPurchasedCount", ++slotPurchased);

            // Re-fills the panel as unlocked with no name, zero plays and zero rating, and the
            // default price of 0, which also sets the price text to 0.
            SetTrackInfo(trackId, string.Empty, 0, 0.0, "unlocked", null);

            // Passes how many children this slot's parent has, this slot included.
            FindObjectOfType<TrackSlotsController>().AddExtraSlots(this.transform.parent.childCount);
        }
        else {
            Debug.Log("Not Enough Cash For purchasing track slot");
            UIManager.ShowUiElement("OccludePanel", "TrackSlots");
            UIManager.ShowUiElement("GetCoinsPanel", "TrackSlots");
        }
    }

}
