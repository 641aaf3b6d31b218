/*
 * Fills a track's info card, and when played stores the track id and player mode in PlayerPrefs
 * before loading the TownBuilder scene behind a loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrackInfoPanel : MonoBehaviour
{

    [Header("References Setup")]
    public Text trackNameText;
    public Text playCountText;
    public Text madeByText;
    public Slider ratingSlider;
    public Image trackImage;

    string trackId;

    public string TrackId { get { return trackId; }}

    public void SetTrackInfo(string trackId, string trackName, string creatorName, double playCount, double trackRating, Sprite trackSprite) {
        this.trackNameText.text = trackName;
        // N0 rounds to a whole number with group separators, so 12345.6 plays shows as 12,346 in
        // an English culture.
        this.playCountText.text = "No. of Plays: " + playCount.ToString("N0");
        this.madeByText.text = "Creator: " + creatorName;
        // The rating is clamped to the slider's 0 to 5 range, so 7.2 becomes 5 and -1 becomes 0.
        this.ratingSlider.value = Mathf.Clamp((float)trackRating, 0f, 5f);
        this.trackImage.sprite = trackSprite;
        this.trackId = trackId;
    }

    public void PlayTrack() {
        Debug.Log("TrackInfoPanel: trackid=" + trackId);
        PlayerPrefs.SetString("TrackOpenMode", "player");
        // The TownBuilder scene loads from the loading screen's callback, so these keys are
        // written before it starts.
        PlayerPrefs.SetString("TrackToLoad", trackId);
        LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                SceneManager.LoadScene("TownBuilder");
            }, 2.0f);
    }

}
