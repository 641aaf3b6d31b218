/*
 * Item shop window with five category tabs, plus the global flag that allows placing items in the
 * scene. At start, a coroutine shows the shop, activates each tab in turn one frame apart and then
 * closes the shop. Opening sets CanPlaceItems false and closing sets it true, and ToggleShopState
 * also swaps the build button's sprite. Tab switching deactivates every entry in Tabs before
 * activating the chosen one.
 */
using System.Collections;
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
using Firebase.Analytics;

public class TownBuilder_UI_Shop : GuiWindow
{

    public TownBuilder_UI_HUD hud;
    public TownBuild_ItemCreator jellyTownCreation;
    public GameObject[] Tabs;
    public GameObject TracksTab;
    public GameObject SceneryTab;
    public GameObject VegitationTab;
    public GameObject PropsTab;
    public GameObject ObstaclesTab;
    public Image buildMenu;
    public Sprite closeShopImage;
    public Sprite buildWindowImage;
    public GameObject tutorialMask;

    ScrollRect tutorialSceneryTabScroll;

    public bool canSelectItemsFromScene;
    public bool wasShopOpenedByPlayer;
    public bool shopOpen;

    void Start()
    {
        InitializeShop();
    }

    public void InitializeShop()
    {
        // The coroutine runs up to its first yield at once, but CloseShop at its end runs frames
        // later, after tutorialSceneryTabScroll below is assigned; CloseShop dereferences that
        // reference.
        StartCoroutine(OpenAllTabsForInitialization());

        tutorialSceneryTabScroll = TracksTab.GetComponentInChildren<ScrollRect>();


        if (!tutorialSceneryTabScroll.enabled)
            tutorialSceneryTabScroll.enabled = true;// Glob


        // Globs
        GlobalSettings.Instance.CanPlaceItems = true;

    }

    /// <summary>
    /// Unity runs Start only on active objects, so giving each tab an active frame lets its
    /// components initialize before the shop is hidden. Tracks is opened last, so it is the tab
    /// showing when the shop next opens.
    /// </summary>
    IEnumerator OpenAllTabsForInitialization()
    {
        UIManager.ShowUiElement("ItemSelection", "TownBuilder");
        yield return new WaitForEndOfFrame();

        OpenPropsTab();
        yield return new WaitForEndOfFrame();

        OpenVegitationTab();
        yield return new WaitForEndOfFrame();

        OpenSceneryTab();
        yield return new WaitForEndOfFrame();

        OpenObstaclesTab();

        yield return new WaitForEndOfFrame();

        OpenTracksTab();



        CloseShop();

        Debug.Log("We should of enabled everything ");

    }

    public void OpenShop()
    {
        UIManager.ShowUiElement("ItemSelection", "TownBuilder");
        UIManager.ShowUiElement("Sidebar", "TownBuilder");
        shopOpen = true;


        // Globs
        GlobalSettings.Instance.CanPlaceItems = false;

    }

    public void CloseShop()
    {
        UIManager.HideUiElement("ItemSelection", "TownBuilder");
        UIManager.HideUiElement("Sidebar", "TownBuilder");
        shopOpen = false;

        if (!tutorialSceneryTabScroll.enabled)
            tutorialSceneryTabScroll.enabled = true;// Glob

        // Globs
        GlobalSettings.Instance.CanPlaceItems = true;

    }

    public void ToggleShopState()
    {
        // OpenShop and CloseShop also set shopOpen, so calls from elsewhere keep this toggle in
        // step, though only this path changes the sprite and wasShopOpenedByPlayer.
        if (!shopOpen)
        {
            OpenShop();
            wasShopOpenedByPlayer = true;
            buildMenu.sprite = closeShopImage;
        }
        else
        {
            CloseShop();
            buildMenu.sprite = buildWindowImage;
            wasShopOpenedByPlayer = false;
        }

    }

    void CloseAllTabs()
    {
        foreach (var item in Tabs)
        {
            item.SetActive(false);
        }
    }



    public void OpenTracksTab()
    {
        CloseAllTabs();
        TracksTab.SetActive(true);


    }
    public void OpenSceneryTab()
    {
        CloseAllTabs();
        SceneryTab.SetActive(true);

    }
    public void OpenVegitationTab()
    {
        CloseAllTabs();
        VegitationTab.SetActive(true);


    }
    public void OpenPropsTab()
    {
        CloseAllTabs();
        PropsTab.SetActive(true);


    }
    public void OpenObstaclesTab()
    {
        CloseAllTabs();
        ObstaclesTab.SetActive(true);

    }
}
