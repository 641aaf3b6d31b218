/*
 * Shows a paged list of completed tracks fetched from the repository with a chosen sort mode.
 * FetchSlots disables the controls and requests one item more than a page. The repository answers
 * through the OnRecievedTrackInfo event, whose handler builds one TrackInfoPanel per track after
 * fetching that track's image. The first and last items of each result are kept as cursors, and
 * the next and previous page calls pass them back with a direction. Changing the sort mode returns
 * to page one.
 */
using Torlarix.Utils;
using DoozyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackSelectionController : MonoBehaviour
{
    [Header(" Set References")]
    [Tooltip("Scrollview content holder reference for TrackSlot panels")]
    public Transform trackPanelsParent;

    public Button nextPageButton;
    public Button previousPageButton;

    [Space]
    public List<Toggle> sortToggles;

    [Space]
    public Text pageNoText;

    [Header("Settings")]
    [Tooltip("TrackSlot ui panel prefab")]
    public GameObject trackinfoPanelPrefab;

    public Sprite defTrackSprite;
    /// <summary>
    /// Paging cursors: the first and last entries of the latest result, passed as the reference
    /// item to the next fetch.
    /// </summary>
    private TrackInfoItemHolder startTrackInfoItem;
    private TrackInfoItemHolder endTrackInfoItem;

    [Space]
    private TracksSortMode sortMode;

    [Space]
    [Header("Pagination Settings")]
    private int pageIndex = 1;

    public int itemsPerPage = 10;

    // Start is called before the first frame update
    private void Start()
    {
        // The handlers stay subscribed until OnDestroy, so every track info result the repository
        // raises while this object lives is shown here.
        SaveAndLoadHandler.Instance.miniGolfRepo.OnRecievedTrackInfo += HandleRetrivedTrackInfo;
        SaveAndLoadHandler.Instance.miniGolfRepo.OnRetriveTrackInfoFailed += HandleRetriveTracksFailed;

        FetchSlots(null, true);
    }

    private void OnDestroy()
    {
        SaveAndLoadHandler.Instance.miniGolfRepo.OnRecievedTrackInfo -= HandleRetrivedTrackInfo;
        SaveAndLoadHandler.Instance.miniGolfRepo.OnRetriveTrackInfoFailed -= HandleRetriveTracksFailed;
    }

    private void HandleRetriveTracksFailed()
    {
        UIManager.ShowUiElement("OccludePanel", "TrackSelection");
        UIManager.ShowUiElement("LoadingErrorMessage", "TrackSelection");
    }

    private void HandleRetrivedTrackInfo(List<TrackInfoItemHolder> trackInfoList)
    {
        StartCoroutine(PopulateSlots(trackInfoList));
    }

    public void FetchSlots(TrackInfoItemHolder refTrackItemHolder, bool forwardDirection)
    {
        SetControllsState(false);
        UIManager.ShowUiElement("LoadingPanel", "TrackSelection");
        UIManager.HideUiElement("TrackListPanel", "TrackSelection");

        //Set one item per page more to check if next page is available or not
        SaveAndLoadHandler.Instance.miniGolfRepo.RetriveCompletedTrackInfo(sortMode, itemsPerPage + 1, refTrackItemHolder, forwardDirection);
    }

    private IEnumerator PopulateSlots(List<TrackInfoItemHolder> trackInfoList)
    {
        Debug.Log("TrackSelectionController: Populating Tracks trackCount=" + trackInfoList.Count);
        GameObjectTools.ClearChilds(trackPanelsParent);

        // When the extra probe item arrived, it is not shown: 11 items with 10 per page build 10
        // panels, while fewer items are all shown.
        for (int i = 0; i < (itemsPerPage + 1 == trackInfoList.Count ? trackInfoList.Count - 1 : trackInfoList.Count); i++)
        {
            bool isImageProcessed = false;
            TrackInfoItemHolder trackInfo = trackInfoList[i];
            Sprite trackIconSprite = defTrackSprite;
            // Images load one at a time. The wait below keeps panels in list order, and the
            // default sprite stays when no sprite comes back.
            SaveAndLoadHandler.Instance.miniGolfRepo.RetriveTrackImageSprite(trackInfo.trackId, (sprite) =>
            {
                if (sprite != null) trackIconSprite = sprite;
                isImageProcessed = true;
            });

            yield return new WaitUntil(() => { return isImageProcessed; });

            TrackInfoPanel trackInfoPanel = Instantiate(trackinfoPanelPrefab, trackPanelsParent).GetComponent<TrackInfoPanel>();

            trackInfoPanel.SetTrackInfo(trackInfo.trackId, trackInfo.trackName, trackInfo.creatorName, trackInfo.playCount, trackInfo.trackRating, trackIconSprite);
        }

        if (trackInfoList.Count > 0)
        {
            startTrackInfoItem = trackInfoList[0]; //first slot added
            // When the probe item is present, this is that undisplayed item, so the next page
            // fetch starts from it.
            endTrackInfoItem = trackInfoList[trackInfoList.Count - 1]; //last slot added
        }
        // Re-enables the toggles; the page buttons are then set again from the pagination state.
        SetControllsState(true);

        SetPageNoText();
        previousPageButton.interactable = pageIndex > 1;
        // Only a result larger than a page enables the next button.
        nextPageButton.interactable = trackInfoList.Count > itemsPerPage;

        UIManager.HideUiElement("LoadingPanel", "TrackSelection");
        UIManager.ShowUiElement("TrackListPanel", "TrackSelection");
    }

    public void SetControllsState(bool state)
    {
        nextPageButton.interactable = state;
        previousPageButton.interactable = state;
        int count = 0;
        foreach (Toggle toggle in sortToggles)
        {
            toggle.interactable = state;
            count++;
        }
        Debug.Log("ActiveToggles=" + count);
    }

    private void SetPageNoText()
    {
        pageNoText.text = pageIndex.ToString();
    }

    public void LoadNexPage()
    {
        pageIndex++;
        // If the next result is empty, the start cursor stays at this item, since PopulateSlots
        // only updates the cursors for a non-empty list.
        startTrackInfoItem = endTrackInfoItem;
        FetchSlots(endTrackInfoItem, true);
    }

    public void LoadPreviousPage()
    {
        // Going back fetches in the reverse direction from the first item of the current page.
        pageIndex--;
        FetchSlots(startTrackInfoItem, false);
    }

    public void ResetSortMode(TracksSortMode trackSortMode)
    {
        sortMode = trackSortMode;
        // Page one with a null reference item fetches from the start of the newly sorted list.
        pageIndex = 1;
        FetchSlots(null, true);
    }

    public void SetSortModeToLatest()
    {
        ResetSortMode(TracksSortMode.latest);
    }

    public void SetSortModeToPlays()
    {
        ResetSortMode(TracksSortMode.plays);
    }

    public void SetSortModeToRating()
    {
        ResetSortMode(TracksSortMode.rating);
    }
}
