/*
 * Manages the player's own track slots. It lists the tracks fetched for the current user, adds
 * free and purchasable empty slots after them, creates new tracks, and deletes tracks after
 * confirmation. The repository answers FetchSlots through the OnRecievedTrackInfo event; the
 * handler keeps the list for RepopulateSlots and builds one TrackSlotPanel per track, oldest
 * upload first. Creating a track pushes its data, then its info, then stores the new id and
 * creator mode in PlayerPrefs and loads the TownBuilder scene. Deleting takes two calls:
 * DeleteTrackInfo records the id and fills the warning, and ForceDeleteTrackInfo deletes and
 * refetches. The coins text follows the CurrencySystem balance.
 */
using Torlarix.Utils;
using DoozyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrackSlotsController : MonoBehaviour
{
    [Header(" Set References")]
    [Tooltip("Scrollview content holder reference for TrackSlot panels")]
    public Transform trackSlotsParent;

    public Text deleteWarningText;
    /// <summary>
    /// Copy of the warning template with its "(NUM)" placeholder, taken in Start so each
    /// DeleteTrackInfo call substitutes into a fresh copy.
    /// </summary>
    private string defaultDeleteWarningText;
    [Space]
    public Text coinsText;

    [Header("Settings")]
    [Tooltip("TrackSlot ui panel prefab")]
    public GameObject trackSotsPrefab;

    public Sprite defTrackSprite;

    [Space]
    public List<int> trackPricing;
    private string trackIdToDelete;
    private List<TrackInfoItemHolder> activeTrackInfoItems;

    // Start is called before the first frame update
    private void Start()
    {
        // Start shows the balance with group separators, while later updates from
        // HandleMoneyUpdated use the plain "0" format.
        coinsText.text = CurrencySystem.Instance.Balance.ToString("N0");
        CurrencySystem.Instance.OnMoneyUpdated += HandleMoneyUpdated;

        SaveAndLoadHandler.Instance.miniGolfRepo.OnRecievedTrackInfo += HandleRetrivedTrackInfo;
        SaveAndLoadHandler.Instance.miniGolfRepo.OnRetriveTrackInfoFailed += HandleRetriveTracksFailed;

        defaultDeleteWarningText = deleteWarningText.text;

        FetchSlots();
    }

    private void HandleMoneyUpdated(float money)
    {
        coinsText.text = money.ToString("0");
    }

    private void OnDestroy()
    {
        CurrencySystem.Instance.OnMoneyUpdated -= HandleMoneyUpdated;

        SaveAndLoadHandler.Instance.miniGolfRepo.OnRecievedTrackInfo -= HandleRetrivedTrackInfo;
        SaveAndLoadHandler.Instance.miniGolfRepo.OnRetriveTrackInfoFailed -= HandleRetriveTracksFailed;
    }

    private void HandleRetriveTracksFailed()
    {
        UIManager.ShowUiElement("OccludePanel", "TrackSlots");
        UIManager.ShowUiElement("LoadingErrorMessage", "TrackSlots");
    }

    private void HandleRetrivedTrackInfo(List<TrackInfoItemHolder> trackInfoList)
    {
        activeTrackInfoItems = trackInfoList;
        StartCoroutine(PopulateSlots(trackInfoList));
    }

    public void FetchSlots()
    {
        UIManager.ShowUiElement("LoadingPanel", "TrackSlots");
        UIManager.HideUiElement("TrackListPanel", "TrackSlots");

        SaveAndLoadHandler.Instance.miniGolfRepo.RetrieveTrackInfoByAuthId();
    }

    private IEnumerator PopulateSlots(List<TrackInfoItemHolder> trackInfoList)
    {
        // Sorts the passed list in place, oldest upload first, which also reorders
        // activeTrackInfoItems because the handler passes that same list.
        trackInfoList.Sort((x, y) => x.uploadTime.CompareTo(y.uploadTime));
        GameObjectTools.ClearChilds(trackSlotsParent);
        Debug.Log("TrackSlotsController:TrackInfoList count=" + trackInfoList.Count);

        int trackCount = 0;
        foreach (TrackInfoItemHolder trackInfo in trackInfoList)
        {
            bool isImageProcessed = false;
            Sprite trackIconSprite = defTrackSprite;
            SaveAndLoadHandler.Instance.miniGolfRepo.RetriveTrackImageSprite(trackInfo.trackId, (sprite) =>
            {
                if (sprite != null) trackIconSprite = sprite;
                isImageProcessed = true;
            });

            yield return new WaitUntil(() => { return isImageProcessed; });

            TrackSlotPanel trackSlotPanel = Instantiate(trackSotsPrefab, trackSlotsParent).GetComponent<TrackSlotPanel>();
            trackSlotPanel.SetTrackInfo(trackInfo.trackId, trackInfo.trackName, trackInfo.playCount, trackInfo.trackRating, trackInfo.trackStatus, trackIconSprite, 0);

            trackCount++;
        }

        // The purchased count only grows here: it is raised to the number of existing tracks,
        // never lowered.
        if (PlayerPrefs.GetInt("TrackSlotsPurchasedCount", 0) < trackInfoList.Count)
        {
            PlayerPrefs.SetInt("TrackSlotsPurchasedCount", trackInfoList.Count);
        }

        AddExtraSlots(trackCount);
        UIManager.HideUiElement("LoadingPanel", "TrackSlots");
        UIManager.ShowUiElement("TrackListPanel", "TrackSlots");
    }

    public void RepopulateSlots()
    {
        UIManager.ShowUiElement("LoadingPanel", "TrackSlots");
        UIManager.HideUiElement("TrackListPanel", "TrackSlots");
        StartCoroutine(PopulateSlots(activeTrackInfoItems));
    }

    public void AddExtraSlots(int trackCount = 0)
    {
        //Free slots up to the purchased count, then stop at the first locked slot
        int purchasedTrackSlotCount = PlayerPrefs.GetInt("TrackSlotsPurchasedCount", 0);
        // Builds empty slots from index trackCount up to the larger of trackCount + 3 and
        // purchased count + 3. With 2 tracks and 3 purchased, indexes 2 and 3 are free, since an
        // index equal to the purchased count still counts as free. Index 4 then takes
        // GetTrackPrice(4): a positive price adds one locked slot and ends the method, so at most
        // one locked slot shows.
        for (int i = 0; i < Mathf.Max(trackCount + 3, purchasedTrackSlotCount + 3); i++)
        {
            if (i >= trackCount)
            {
                int price = i <= purchasedTrackSlotCount ? 0 : GetTrackPrice(i);

                TrackSlotPanel trackSlotPanel = Instantiate(trackSotsPrefab, trackSlotsParent).GetComponent<TrackSlotPanel>();
                if (price > 0)
                {
                    trackSlotPanel.SetTrackInfo(string.Empty, string.Empty, 0, 0, "locked", null, price);
                    return;
                }
                else
                {
                    trackSlotPanel.SetTrackInfo(string.Empty, string.Empty, 0, 0, "unlocked", null, price);
                }
            }
        }
    }

    private int GetTrackPrice(int trackIndex)
    {
        // With no pricing every index costs 0, so every slot in the loop range is built unlocked.
        if (trackPricing.Count == 0)
        {
            Debug.LogWarning("Track pricing is notr added");
            return 0;
        }

        if (trackIndex >= 0 && trackIndex < trackPricing.Count)
        {
            return trackPricing[trackIndex];
        }
        else
        {
            // Indexes past the list reuse the last price: with prices [100, 200], index 5 costs
            // 200.
            return trackPricing[trackPricing.Count - 1];
        }
    }

    public void CreateAndLoadNewTrackSlot()
    {
        UIManager.ShowUiElement("CreatingTrackPanel", "TrackSlots");
        UIManager.HideUiElement("TrackListPanel", "TrackSlots");

        ItemHolder itemHolder = new ItemHolder
        {
            UserId = SaveAndLoadHandler.Instance.miniGolfRepo.GetUserId(),
            data = new List<JTownItem>()
        };

        TrackInfoItemHolder trackInfoItem = new TrackInfoItemHolder()
        {
            trackId = itemHolder.trackId,
            creatorName = PlayGamesManager.Instance.DisplayName,
            UserId = SaveAndLoadHandler.Instance.miniGolfRepo.GetUserId(),
            trackStatus = "creating",

            uploadTime = DateTime.Now.ToFileTimeUtc(), //Current UTC file time
            playCount = DateTime.Now.ToFileTimeUtc() / 1e+20,
            trackRating = DateTime.Now.ToFileTimeUtc() / 1e+20,
        };

        // The info is pushed only after the data push succeeds; either failure hides the creating
        // panel and shows the create error.
        SaveAndLoadHandler.Instance.miniGolfRepo.PushTrackData(itemHolder, () =>
        {
            SaveAndLoadHandler.Instance.miniGolfRepo.PushTrackInfo(trackInfoItem, () =>
            {
                // These are the keys TrackDownloader.Start reads and then clears.
                PlayerPrefs.SetString("TrackOpenMode", "creator");
                PlayerPrefs.SetString("TrackToLoad", itemHolder.trackId);
                GlobalSettings.Instance.CanPlaceItems = true;
                //Show loading screen
                LoadingScreenManager.instance.ShowLoadingScreen(LoadinScreenType.randomBgRandomText, () =>
                {
                    SceneManager.LoadScene("TownBuilder");
                }, 2f);
            }, () =>
            {
                HandleTrackCtreateFailure();
            });
        }, () =>
        {
            HandleTrackCtreateFailure();
        });
    }

    private void HandleTrackCtreateFailure()
    {
        UIManager.HideUiElement("CreatingTrackPanel", "TrackSlots");
        UIManager.ShowUiElement("CreateErrorMessage", "TrackSlots");
    }

    public void DeleteTrackInfo(string trackId, double playCount)
    {
        // Resetting to the template first means repeated calls always find the placeholder; a play
        // count of 12345 shows as "12,345" under an English culture.
        deleteWarningText.text = defaultDeleteWarningText;
        deleteWarningText.text = deleteWarningText.text.Replace("(NUM)", playCount.ToString("N0"));
        // ForceDeleteTrackInfo deletes this stored id, so DeleteTrackInfo must run before it.
        trackIdToDelete = trackId;
    }

    public void ForceDeleteTrackInfo()
    {
        UIManager.HideUiElement("TrackListPanel", "TrackSlots");
        UIManager.ShowUiElement("LoadingPanel", "TrackSlots");
        SaveAndLoadHandler.Instance.miniGolfRepo.DeleteTrackInfo(trackIdToDelete, () =>
        {
            // A successful delete refetches the whole list, and the slots are rebuilt through the
            // event handler.
            FetchSlots();
        },
            () =>
            {
                UIManager.HideUiElement("LoadingPanel", "TrackSlots");
                UIManager.ShowUiElement("DeleteErrorMessage", "TrackSlots");
            });
    }
}
