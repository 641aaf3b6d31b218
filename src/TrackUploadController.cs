/*
 * Uploads the current track and records play results. After the name check, the items are saved,
 * stamped with the signed-in user's id, and sent through a chain: track data, then its info is
 * fetched, edited and pushed, then the image. Each link starts only when the previous one
 * succeeds, and any failure shows the same error. Start stores each new screenshot, so the upload
 * uses the latest one taken.
 */
using System;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public class TrackUploadController : MonoBehaviour
{
    public TrackScreenShot trackScreenShot;
    public TrackNameValidator nameValidator;
    public InputField trackNameInput;
    public Slider ratingSlider;

    private Texture2D trackImage;

    void Start()
    {
        trackScreenShot.OnScreenShotTaken += texture => trackImage = texture;
    }

    public void SaveTrackData()
    {
        string trackName = trackNameInput.text;
        // A rejected name stops the upload before anything is saved or sent.
        if (nameValidator.ContainsSpecialCharacters(trackName) || nameValidator.ContainsProfanity(trackName))
        {
            UIManager.ShowUiElement("TrackNameErrorMessage", "TownBuilder");
            return;
        }

        FirebaseRepo repo = SaveAndLoadHandler.Instance.miniGolfRepo;
        TownBuilder_Json_SaveSystem.Instance.SaveItems();
        ItemHolder track = TownBuilder_Json_SaveSystem.Instance.itemHolder;
        track.UserId = FirebaseAuthHandler.Instance.AuthId;
        // Validity is read now, before the asynchronous chain starts, so later edits can't change
        // the stored status.
        bool isComplete = FindObjectOfType<TrackValidator>().IsValidTrack;

        repo.PushTrackData(track, () => repo.RetrieveTrackInfoByTrackId(track.trackId, info =>
        {
            // A missing info record for this track id ends the chain as a failure.
            if (info == null)
            {
                UploadFailed();
                return;
            }
            info.trackName = trackName;
            info.trackStatus = isComplete ? "complete" : "creating";
            // ToFileTimeUtc gives UTC as 100-nanosecond intervals since 1601.
            info.uploadTime = DateTime.Now.ToFileTimeUtc();
            // trackImage is still null if no screenshot has been taken yet.
            repo.PushTrackInfo(info, () => repo.PushTrackImage(track.trackId, trackImage,
                uploaded => UIManager.ShowUiElement("UploadSuccessMessage", "TownBuilder"), UploadFailed), UploadFailed);
        }), UploadFailed);
    }

    void UploadFailed()
    {
        UIManager.ShowUiElement("UploadErrorMessage", "TownBuilder");
    }

    public void UpdateTrackPlayAndRating()
    {
        // The cast truncates the rating, so a slider at 4.7 sends 4.
        SaveAndLoadHandler.Instance.miniGolfRepo.UpdateTrackInfo(TownBuilder_Json_SaveSystem.Instance.itemHolder.trackId,
            (int)ratingSlider.value, FindObjectOfType<GameScript>().currentNumberOfStrokes);
    }
}
