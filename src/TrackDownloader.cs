/*
 * Opens the track named by the "TrackToLoad" preference once the scene starts. Start reads and
 * clears the stored id and open mode, waits one second, then asks the repository for the track
 * data. The result callback loads the items into the save system. Unless the track was opened in
 * creator mode, it then fetches the track info and starts play through TestTrack. The
 * OccludePanel, LoadingPanel and LoadingErrorMessage elements of the TownBuilder view show
 * progress and failure.
 */
using Torlarix.Utils;
using DoozyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackDownloader : MonoBehaviour
{
    private bool isCreatingTrack;

    private string trackId = string.Empty;

    public string TrackId { get => trackId; }

    // Start is called before the first frame update
    private void Start()
    {
        // Any open mode containing "creator" counts as creator mode; a missing preference gives an
        // empty string and so normal play.
        isCreatingTrack = PlayerPrefs.GetString("TrackOpenMode", string.Empty).Contains("creator");
        trackId = PlayerPrefs.GetString("TrackToLoad", string.Empty);

        // The preference is cleared at once, so a later load of this scene with no new id skips
        // the download, while the id stays in trackId for retries.
        PlayerPrefs.SetString("TrackToLoad", string.Empty);

        StartCoroutine(DelayedDownloadTrack());
    }

    /// <summary>
    /// Reuses the id read in Start, since the preference itself has already been cleared.
    /// </summary>
    public void RetryTrackDownload()
    {
        DownloadTrack(trackId);
    }

    private IEnumerator DelayedDownloadTrack()
    {
        yield return new WaitForSeconds(1);
        DownloadTrack(trackId);
    }

    private void DownloadTrack(string trackIdString)
    {
        if (!string.IsNullOrEmpty(trackIdString))
        {
            Debug.Log("TrackDownloader: Track Download trackId=" + trackIdString);
            UIManager.ShowUiElement("OccludePanel", "TownBuilder");
            UIManager.ShowUiElement("LoadingPanel", "TownBuilder");

            SaveAndLoadHandler.Instance.miniGolfRepo.RetriveTrackById(trackIdString, HandleTrackRetriveResult);
        }
        else
        {
            Debug.Log("TrackDownloader: Track Download Skipped trackId empty");
        }
    }

    private void HandleTrackRetriveResult(ItemHolder itemHolder, bool isSuccess)
    {
        if (isSuccess)
        {
            Debug.Log("TrackDownloadController: track data recieved");
            if (itemHolder != null)
            {
                TownBuilder_Json_SaveSystem.Instance.LoadItems(itemHolder);

                //Update main track info for normal users only
                if (!isCreatingTrack)
                {
                    // Play starts only after this second request returns info; a null result swaps
                    // the loading panel for the error message.
                    SaveAndLoadHandler.Instance.miniGolfRepo.RetrieveTrackInfoByTrackId(itemHolder.trackId, (result) =>
                    {
                        if (result != null)
                        {
                            TownBuilder_Json_SaveSystem.Instance.trackInfoItemHolder = result;
                            FindObjectOfType<TestTrack>().PlayTrack();
                        }
                        else
                        {
                            UIManager.HideUiElement("LoadingPanel", "TownBuilder");
                            UIManager.ShowUiElement("LoadingErrorMessage", "TownBuilder");
                        }
                    });
                }
            }
            // Runs as soon as the info request is issued, without waiting for its callback.
            Debug.Log("TrackDownloadController: Hiding loading panel");
            UIManager.HideUiElement("OccludePanel", "TownBuilder");
            UIManager.HideUiElement("LoadingPanel", "TownBuilder");
        }
        else
        {
            // On failure the occlude panel shown in DownloadTrack stays visible behind the error
            // message.
            UIManager.HideUiElement("LoadingPanel", "TownBuilder");
            UIManager.ShowUiElement("LoadingErrorMessage", "TownBuilder");
        }
    }
}
