/*
 * Tests the track builder scene: shop buttons, buying, placing, storing and selling items, saving
 * and loading layouts, web track transfer, windows, test play and icon capture. Scene registers
 * and loads a "TownBuilder" scene whose lambda wires the camera, a PlaceableArea floor, the HUD,
 * the shop tabs, the item creator, the save system and a single stock window. It stores these in
 * instance fields. Btn and Click reach shop buttons by item name, and New creates placed items
 * through the creator, so tests can work through the UI or around it. Assertions read PlayerPrefs
 * "<name>Stored" and "<icon>Unlocked" keys, the coin balance, button windows, placed
 * TownBuilder_Item objects and the JSON save file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DoozyUI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Props = TownBuilder_StockAndPricing.TownBuilder_ItemProperties;

public class TrackBuilderTests : GameTest
{
    /// <summary>
    /// These fields are set only inside the scene lambda in Scene, so they are null until Scene has
    /// loaded the scene.
    /// </summary>
    Camera cam; TownBuild_ItemCreator creator; TownBuilder_Json_SaveSystem save; JellyToenItem_SelectionFollow follow;
    TownBuilder_UI_HUD hud; TownBuilder_UI_Shop shop; TownBuilder_UI_BuyWithCoins buy; TownBuilder_StockAndPricing stock;
    /// <summary>
    /// The six HUD labels, in the order coins, stars, chocolate, mallow, jelly cubes, rock,
    /// matching the names array in Scene.
    /// </summary>
    TownBuilder_ItemSelection pick; GameObject house, tree; Text[] hudTexts = new Text[6];

    /// <summary>
    /// SetParent with worldPositionStays false keeps the child's local transform at its defaults.
    /// The Unity bool check leaves the object at the root when no parent is given.
    /// </summary>
    static GameObject Go(string n, Transform p = null, bool on = true)
    {
        var g = new GameObject(n);
        if (p) g.transform.SetParent(p, false);
        g.SetActive(on);
        return g;
    }
    static T Add<T>(string n, Transform p = null, bool on = true) where T : Component => Go(n, p, on).AddComponent<T>();
    /// <summary>
    /// The CanvasGroup is added before the GuiWindow component, so it already exists when that
    /// component is attached.
    /// </summary>
    static T Win<T>(string n, bool on = true) where T : GuiWindow
    {
        var g = Go(n, null, on);
        g.AddComponent<CanvasGroup>();
        return g.AddComponent<T>();
    }
    /// <summary>
    /// Registers the object as a UIElement in the "TownBuilder" category. UIManager.GetUiElements
    /// looks it up by that name and category.
    /// </summary>
    static UIElement El(string n, GameObject g)
    {
        var e = g.AddComponent<UIElement>();
        e.elementName = n; e.elementCategory = "TownBuilder";
        return e;
    }
    /// <summary>
    /// Writes a private instance field by name. If the name does not match a field, GetField
    /// returns null and SetValue throws a NullReferenceException.
    /// </summary>
    static void Set(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);
    /// <summary>
    /// The sprite name is the icon id used in unlock keys. For example, "iHouse" pairs with the
    /// iHouseUnlocked key that Scene sets.
    /// </summary>
    static Sprite Icon(string n) { var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), default); s.name = n; return s; }
    static Props Prop(string n, string icon, int cost, GameObject p = null, bool soon = false) =>
        new Props { name = n, Icon = Icon(icon), coinCost = cost, prefab = p, ComingSoon = soon };
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, "expected " + e + " got " + a);
    static void Coins(float c) => Engine.Run(() => CurrencySystem.Instance.AddMoney(c));
    static TownBuilder_Item[] Items() => Object.FindObjectsOfType<TownBuilder_Item>();
    /// <summary>
    /// The layout file that the save system writes and that the load, web and delete-mode tests
    /// check for.
    /// </summary>
    static string SaveFile => Path.Combine(Application.persistentDataPath, "TownBuilder.json");

    /// <summary>
    /// A trigger BoxCollider plus a Rigidbody lets two placed pieces raise trigger contacts. The
    /// Standard material gives a _Color that the overlap test reads.
    /// </summary>
    static GameObject Piece(string n)
    {
        var g = Go(n);
        g.AddComponent<BoxCollider>().isTrigger = true;
        g.AddComponent<Rigidbody>();
        g.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Standard")) };
        g.AddComponent<TownBuilder_Item>();
        return Engine.MakePrefab(g);
    }

    /// <summary>
    /// Every status window and label is a child of the button, so each instance made from the
    /// prefab carries its own copies.
    /// </summary>
    static GameObject ButtonPrefab()
    {
        var b = Add<TownBuilder_ItemButton>("Btn");
        b.gameObject.AddComponent<Image>(); b.gameObject.AddComponent<Button>(); b.gameObject.AddComponent<ButtonBehaviour>();
        b.LockedWindow = Go("L", b.transform); b.InStockWindow = Go("S", b.transform); b.CostWindow = Go("C", b.transform); b.ComingSoon = Go("Soon", b.transform);
        b.IconToSwitch = Add<Image>("I", b.transform); b.TitleLabel = Add<Text>("T", b.transform);
        b.CoinCostLabel = Add<Text>("P", b.transform); b.InStockText = Add<Text>("N", b.transform);
        return Engine.MakePrefab(b.gameObject);
    }

    // The builder scene: camera looking down on a PlaceableArea floor, HUD, shop, creator, save system and one shop window.
    void Scene(bool firstVisit = false)
    {
        // Only the House and Tree icons are unlocked; Castle and Statue are not. Leaving
        // GaveFreeTree unset on a first visit is what gives TreeStored 3 in Job26.
        PlayerPrefs.SetInt("iHouseUnlocked", 1); PlayerPrefs.SetInt("thumb_tree_bubblePinkUnlocked", 1);
        if (!firstVisit) PlayerPrefs.SetInt("GaveFreeTree", 1);
        GlobalSettings.Instance.InTestMode = false;
        // The lambda runs when LoadScene loads the scene. RunFor(0.1) then lets every component's
        // startup run before the test continues.
        Engine.RegisterScene("TownBuilder", () =>
        {
            Make<MoodScoreManager>(); Make<EventSystem>();
            cam = Add<Camera>("Cam"); cam.tag = "MainCamera";
            // The camera sits 10 above the origin, pitched 90 degrees to look straight down. A
            // screen point under the mouse therefore maps to an x/z point on the floor, which the
            // drag test relies on.
            cam.transform.position = new Vector3(0, 10, 0); cam.transform.eulerAngles = new Vector3(90, 0, 0);
            cam.gameObject.AddComponent<AudioSource>(); cam.gameObject.AddComponent<RayCatcher>();
            // A floor 100 by 1 by 100, centred at y = -0.5, so its top face is at y = 0.
            var floor = Add<BoxCollider>("Floor"); floor.size = new Vector3(100, 1, 100); floor.transform.position = Vector3.down * 0.5f; floor.tag = "PlaceableArea";
            follow = Win<JellyToenItem_SelectionFollow>("SelectionMenuButtons");
            follow.transform.SetParent(Go("HudParent").transform, false);
            follow.placeButton = follow.gameObject.AddComponent<Button>();
            hud = Win<TownBuilder_UI_HUD>("Hud"); El("Hud", hud.gameObject);
            var names = new[] { "CoinsTXT", "StarsTXT", "Chocolate", "Mallow", "JellyCubes", "Rock" };
            // Each label is written into the HUD's private field of the same name and kept in
            // hudTexts for assertions.
            for (int i = 0; i < 6; i++) Set(hud, names[i], hudTexts[i] = Add<Text>(names[i], hud.transform));
            shop = Win<TownBuilder_UI_Shop>("Shop");
            // The five tabs are in order, and index 3 is Props, which OpenPropsTab must activate
            // alone in Job31.
            shop.Tabs = new[] { "Tracks", "Scenery", "Vegitation", "Props", "Obstacles" }.Select(n => Go(n, shop.transform)).ToArray();
            shop.TracksTab = shop.Tabs[0]; shop.SceneryTab = shop.Tabs[1]; shop.VegitationTab = shop.Tabs[2]; shop.PropsTab = shop.Tabs[3]; shop.ObstaclesTab = shop.Tabs[4];
            shop.Tabs[0].AddComponent<ScrollRect>();
            El("ItemSelection", Go("ItemSelection"));
            shop.hud = hud; hud.shop = shop.gameObject;
            creator = Add<TownBuild_ItemCreator>("Creator"); creator.hud = hud; creator.shop = shop.gameObject;
            // The delete-mode selection window starts inactive and is handed to the creator's
            // private selectionWindow field.
            pick = Win<TownBuilder_ItemSelection>("DeleteWindow", false); Set(creator, "selectionWindow", pick);
            save = Add<TownBuilder_Json_SaveSystem>("Save");
            // The house and tree prefabs are also kept in fields for the New helper.
            Add<TownBuilder_PrefabList>("Prefabs").PrefabList = new List<GameObject> { (house = Piece("House")), (tree = Piece("Tree")) };
            var sel = Add<TownBuilder_SelectableItems>("Selection");
            buy = Win<TownBuilder_UI_BuyWithCoins>("BuyWithCoins", false);
            buy.menuSelection = sel; buy.hud = hud; buy.shop = shop; buy.productImage = buy.gameObject.AddComponent<Image>();
            buy.amountInCoinsLabel = Add<Text>("Price", buy.transform); buy.adsLeftLabel = Add<Text>("AdsLeft", buy.transform);
            buy.buyCoins = Win<TownBuilder_UI_BuyCoinsScreen>("BuyCoins", false); buy.rewardVideoButton = buy.gameObject.AddComponent<Button>();
            Set(sel, "buyWithCoinsScreen", buy); Set(sel, "shopWindow", shop);
            // The stock window is its own parent for created buttons. Castle is marked coming soon
            // and has no prefab, and Statue is locked and has no prefab.
            stock = Add<TownBuilder_StockAndPricing>("Window"); stock.WindowParent = stock.transform; stock.buttonPrefab = ButtonPrefab();
            stock.itemsForSale = new List<Props> { Prop("House", "iHouse", 100, house), Prop("Tree", "thumb_tree_bubblePink", 50, tree),
                Prop("Castle", "iCastle", 300, null, true), Prop("Statue", "iStatue", 500) };
        });
        Engine.LoadScene("TownBuilder");
        Engine.RunFor(0.1f);
    }

    /// <summary>
    /// Created buttons are found by item name. First throws if no button has that name.
    /// </summary>
    TownBuilder_ItemButton Btn(string n) => stock.createdItems.First(g => g.name == n).GetComponent<TownBuilder_ItemButton>();

    void Click(string n)
    {
        var b = Btn(n);
        // The button becomes the EventSystem's selected object before its listeners run, as it
        // would after a real click.
        Engine.Run(() => { EventSystem.current.SetSelectedGameObject(b.gameObject); b.GetComponent<Button>().onClick.Invoke(); });
    }

    /// <summary>
    /// Selects the prefab in the creator, creates it at the origin, moves the new item to (x, 1, z)
    /// and returns the creator's current item.
    /// </summary>
    TownBuilder_Item New(GameObject p, float x = 0, float z = 0) => Engine.Run(() =>
    {
        creator.SetObjectSelectedFromMenu(p);
        creator.CreateItem(Vector3.zero);
        creator.ClickedOnItem.transform.position = new Vector3(x, 1, z);
        return creator.ClickedOnItem;
    });

    /// <summary>
    /// The validator window and the startup CreatorEx both start inactive. ballOffset of one unit
    /// up puts the ball at (2, 1, 4) over the start piece at (2, 0, 4) in Job34.
    /// </summary>
    TestTrack Tester()
    {
        var t = Make<TestTrack>();
        Make<TrackValidator>();
        t.TrackValidator = Add<TownBuilder_UI_TrackValidator>("Why", null, false);
        t.TrackValidator.text = Add<Text>("Msg");
        El("TrackValidator", t.TrackValidator.gameObject);
        t.uiParent = Go("UI"); t.cam = Go("EditCam"); t.gridProjector = Make<Projector>();
        var run = t.startupObject = Add<CreatorEx>("Run", null, false);
        run.gameScriptPrefab = Engine.MakePrefab(Go("Game")); run.gameScriptPrefab.AddComponent<GameScript>();
        run.ballPrefab = Engine.MakePrefab(Go("Ball")); run.ballPrefab.AddComponent<BallScript>();
        run.ballOffset = Vector3.up;
        return t;
    }

    /// <summary>
    /// House is unlocked, so it shows its cost window with "100", and its ParentTab is the stock
    /// window. Castle shows Coming Soon and cannot be clicked. Toggling the window off and on
    /// refreshes the buttons, so Tree then shows the 3 free trees as "X 3".
    /// </summary>
    [Fact]
    public void Job26_ShopButtons_PricesComingSoonAndFreeTrees()
    {
        Scene(firstVisit: true);
        var h = Btn("House");
        Assert.True(h.CostWindow.activeSelf);
        Assert.Equal("100", h.CoinCostLabel.text);
        Assert.Same(stock.gameObject, h.ParentTab);
        var c = Btn("Castle");
        Assert.True(c.ComingSoon.activeSelf);
        Assert.Equal("Coming Soon", c.TitleLabel.text);
        Assert.False(c.GetComponent<Button>().interactable);
        Assert.Equal(3, PlayerPrefs.GetInt("TreeStored"));
        Engine.Run(() => { stock.gameObject.SetActive(false); stock.gameObject.SetActive(true); });
        Assert.True(Btn("Tree").InStockWindow.activeSelf && !Btn("Tree").CostWindow.activeSelf);
        Assert.Equal("X 3", Btn("Tree").InStockText.text);
        Assert.True(c.ComingSoon.activeSelf && h.CostWindow.activeSelf);
    }

    /// <summary>
    /// With 1 house stored and 60 coins, the first House click takes the stored one for free and
    /// the button returns to its cost window. Tree at 50 leaves 10. A second House click at 100 is
    /// above 10, so the buy window opens with "100" and no third item is made.
    /// </summary>
    [Fact]
    public void Job27_PickItem_FromStockPaidOrBuyWindowWhenUnaffordable()
    {
        PlayerPrefs.SetInt("HouseStored", 1);
        Scene();
        Coins(60);
        Click("House");
        Assert.Equal(0, PlayerPrefs.GetInt("HouseStored"));
        Assert.True(Btn("House").CostWindow.activeSelf);
        Click("Tree");
        Assert.Equal(10, CurrencySystem.Instance.Balance);
        Assert.Equal(new[] { "House", "Tree" }, Items().Select(i => i.name).OrderBy(n => n));
        Click("House");
        Assert.True(buy.gameObject.activeSelf);
        Assert.Equal("100", buy.amountInCoinsLabel.text);
        Assert.Equal(2, Items().Length);
    }

    /// <summary>
    /// The new track piece's disabled child collider must be enabled once the piece is created.
    /// </summary>
    [Fact]
    public void Job27_PickTrackPiece_EnablesTheNewPiecesChildColliders()
    {
        Scene();
        Go("Spare", creator.transform);
        var g = Go("Straight"); g.tag = "Track"; g.AddComponent<BoxCollider>(); Go("Selection", g.transform);
        Add<BoxCollider>("Rail", g.transform).enabled = false;
        var t = New(Engine.MakePrefab(g));
        Assert.True(t.transform.Find("Rail").GetComponent<BoxCollider>().enabled);
    }

    /// <summary>
    /// With 0 coins, House opens the buy window, and BuyWithCoins opens the buy-coins screen
    /// instead of buying. After the reward video, buying the 100-coin house leaves 100, so the
    /// reward must have added 200. The ads-left counter reads 2.
    /// </summary>
    [Fact]
    public void Job28_BuyWithCoins_NotEnoughThenRewardVideoThenBuy()
    {
        Scene();
        Advertisement.Initialize("1");
        Click("House");
        Engine.Step();
        Assert.Equal("100", buy.amountInCoinsLabel.text);
        Engine.Run(buy.BuyWithCoins);
        Assert.True(buy.buyCoins.gameObject.activeSelf);
        Assert.Empty(Items());
        Engine.Run(buy.StartRewardVideoForDoubleCurrency);
        Assert.Equal(2, PlayerPrefs.GetInt("townBuilderNotEnoughCoinsAdsLeft"));
        Assert.Equal("2", buy.adsLeftLabel.text);
        Engine.Run(buy.BuyWithCoins);
        Engine.RunFor(0.5f);
        Assert.Equal(100, CurrencySystem.Instance.Balance);
        Assert.Equal("100", hudTexts[0].text);
        Assert.Equal("House", Items().Single().name);
        Assert.False(buy.gameObject.activeSelf);
    }

    /// <summary>
    /// The new house starts at (0, 0.75, 0). After PlaceItem nothing is selected and the house is
    /// on layer 8. A tap selects it again. Dragging to (3.3, 0, -1.8) snaps it to (3, 0.25, -2).
    /// Storing removes it and sets HouseStored to 1.
    /// </summary>
    [Fact]
    public void Job29_EditItem_TapSelectDragSnappedPlaceAndStore()
    {
        Scene();
        Coins(100);
        Click("House");
        var h = creator.ClickedOnItem;
        Near(new Vector3(0, 0.75f, 0), h.transform.position);
        Engine.Run(follow.PlaceItem);
        Assert.Null(creator.ClickedOnItem);
        Assert.Equal(8, h.gameObject.layer);
        Input.SetMousePosition(cam.WorldToScreenPoint(h.transform.position));
        Engine.Run(() => { h.OnMouseDown(); h.OnMouseUp(); });
        Assert.Same(h, creator.ClickedOnItem);
        Input.SetMousePosition(cam.WorldToScreenPoint(new Vector3(3.3f, 0, -1.8f)));
        Engine.Run(h.OnMouseDrag);
        Near(new Vector3(3, 0.25f, -2), h.transform.position);
        Engine.Run(follow.StoreItem);
        Engine.Step();
        Assert.Empty(Items());
        Assert.Equal(1, PlayerPrefs.GetInt("HouseStored"));
        Assert.True(Btn("House").InStockWindow.activeSelf);
        Assert.Equal("X 1", Btn("House").InStockText.text);
    }

    /// <summary>
    /// StoreAll stores one house and one tree. SellAll on a fresh pair pays 100 + 50 = 150, the
    /// full coin cost, and leaves an empty layout in the save file.
    /// </summary>
    [Fact]
    public void Job29_StoreAllSellAllAndDeleteModeSave()
    {
        Scene();
        New(house, 3); New(tree, -3);
        Engine.RunFor(1);
        Engine.Run(creator.StoreAll);
        Engine.Step();
        Assert.Empty(Items());
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("HouseStored"), PlayerPrefs.GetInt("TreeStored") });
        New(house, 3); New(tree, -3);
        Engine.RunFor(1);
        Engine.Run(creator.SellAll);
        Engine.Step();
        Assert.Empty(Items());
        Assert.Equal(150, CurrencySystem.Instance.Balance);
        Assert.Empty(JsonUtility.FromJson<ItemHolder>(File.ReadAllText(SaveFile)).data);
        Engine.Run(creator.ToggleDeleteMode);
        Assert.True(creator.DeleteMode && pick.gameObject.activeSelf);
        // The save file is deleted so the check below can show that leaving delete mode writes it
        // again.
        File.Delete(SaveFile);
        Engine.Run(creator.ToggleDeleteMode);
        Engine.RunFor(1.1f);
        Assert.False(creator.DeleteMode || pick.gameObject.activeSelf);
        Assert.True(File.Exists(SaveFile));
    }

    /// <summary>
    /// Saved items come back with their x/z and y = 1, scale one, and justCreated cleared.
    /// "Missing" adds nothing, "Mine" adds the 2 copied items and the holder adds 1 tree at x = 7,
    /// so 2 + 2 + 1 = 5 items.
    /// </summary>
    [Fact]
    public void Job30_Layout_SaveThenLoadFromSceneFileNamedFileAndHolder()
    {
        Scene();
        New(house, 2, 3); New(tree, -4, 1);
        Engine.RunFor(1);
        Engine.Run(save.SaveItems);
        File.Copy(SaveFile, Path.Combine(Application.persistentDataPath, "Mine.json"));
        foreach (var i in Items()) Object.Destroy(i.gameObject);
        Engine.Step();
        Engine.Run(() => save.LoadItems());
        var got = Items().OrderBy(i => i.name).ToArray();
        Assert.Equal(new[] { "House", "Tree" }, got.Select(i => i.name));
        Near(new Vector3(2, 1, 3), got[0].transform.position);
        Near(Vector3.one, got[1].transform.localScale);
        Assert.False(got[1].justCreated);
        var holder = new ItemHolder { data = new List<JTownItem> { new JTownItem { Name = "Tree", PosX = 7, ScaleX = 1, ScaleY = 1, ScaleZ = 1 } } };
        Engine.Run(() => { save.LoadItems("Missing"); save.LoadItems("Mine"); save.LoadItems(holder); });
        Assert.Equal(5, Items().Length);
        Assert.Contains(Items(), i => i.name == "Tree" && i.transform.position.x == 7);
    }

    /// <summary>
    /// Pressing Q uploads the saved layout. After the local file and items are removed, pressing D
    /// downloads it back into TownBuilder.json, and loading it restores both items. DeleteTrack
    /// removes the file without calling OnFailure. Downloading "Nope" calls OnFailure and writes no
    /// file.
    /// </summary>
    [Fact]
    public void Job46_WebServiceTracks_KeysQAndDUploadAndDownloadTheLayout()
    {
        Scene();
        New(house, 2, 3); New(tree, -4, 1);
        Engine.RunFor(1);
        Engine.Run(save.SaveItems);
        var web = Make<WebService_Tracks>();
        bool failed = false;
        web.OnFailure = () => failed = true;
        Input.PressKey(KeyCode.Q);
        Engine.Step();
        File.Delete(SaveFile);
        foreach (var i in Items()) Object.Destroy(i.gameObject);
        Input.PressKey(KeyCode.D);
        Engine.RunFor(0.1f);
        Assert.True(File.Exists(SaveFile));
        Engine.Run(() => save.LoadItems("TownBuilder"));
        Assert.Equal(new[] { "House", "Tree" }, Items().Select(i => i.name).OrderBy(n => n));
        Engine.Run(web.DeleteTrack);
        Assert.False(File.Exists(SaveFile) || failed);

        Engine.Run(() => web.DownloadTrack("Nope"));
        Engine.RunFor(0.1f);
        Assert.True(failed);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Nope.json")));
    }

    /// <summary>
    /// Opening the shop shows the ItemSelection panel, blocks placing and swaps the build-menu
    /// sprite. OpenPropsTab leaves only tab 3 active. Opening the settings menu closes the shop.
    /// Closing the menu shows the HUD again within 0.1 s.
    /// </summary>
    [Fact]
    public void Job31_BuilderWindows_ShopToggleTabsHudMenuSettingsAndCoinScreen()
    {
        Scene();
        var panel = UIManager.GetUiElements("ItemSelection", "TownBuilder")[0];
        shop.buildMenu = Make<Image>(); shop.closeShopImage = Icon("close");
        Engine.Run(shop.ToggleShopState);
        Assert.True(panel.isVisible && shop.shopOpen);
        Assert.False(GlobalSettings.Instance.CanPlaceItems);
        Assert.Same(shop.closeShopImage, shop.buildMenu.sprite);
        Engine.Run(shop.OpenPropsTab);
        Assert.Equal(new[] { false, false, false, true, false }, shop.Tabs.Select(t => t.activeSelf));
        var menu = hud.settingsScreen = Win<TownBuilder_SettingsMenu>("Settings", false);
        menu.hud = hud;
        Engine.Run(() => hud.OpenMenu(Make<ButtonBehaviour>()));
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(panel.isVisible || shop.shopOpen);
        hud.GetComponent<UIElement>().isVisible = false;
        Engine.Run(menu.Close);
        Engine.RunFor(0.1f);
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(hud.GetComponent<UIElement>().isVisible);
        hud.coinsScreen = Win<TownBuilder_UI_BuyCoinsScreen>("Coins", false);
        Engine.Run(hud.OpenBuyCoinScreen);
        Assert.True(hud.coinsScreen.gameObject.activeSelf);
    }

    /// <summary>
    /// Reopening after 0.5 s of a close fade must leave the window active at alpha 1. CloseWindow
    /// with a 0.2 s delay and a 0.3 s move must have deactivated the window within 0.6 s.
    /// </summary>
    [Fact]
    public void Job31_GuiWindow_ReopenDuringCloseFadeStaysOpen_DelayedMoveOutDeactivates()
    {
        var w = Win<TownBuilder_ItemSelection>("Window");
        Engine.Run(w.ToggleWindow);
        Engine.RunFor(0.5f);
        Engine.Run(() => w.OpenWindow());
        Engine.RunFor(1.5f);
        Assert.True(w.gameObject.activeSelf);
        Assert.Equal(1f, w.canvasGroup.alpha);
        Engine.Run(() => w.CloseWindow(0.2f, Vector3.up * 100, 0.3f));
        Engine.RunFor(0.6f);
        Assert.False(w.gameObject.activeSelf);
    }

    /// <summary>
    /// With 7 stars and 250 coins, the calls add 2 chocolate, 1 mallow, 1 jelly and 3 rock, and
    /// every HUD label must show these values.
    /// </summary>
    [Fact]
    public void Job32_DevelopmentMenu_AddsResourcesShownOnHud()
    {
        PlayerPrefs.SetInt("TotalStars", 7);
        Scene();
        Coins(250);
        var dev = Make<TownBuilder_DevelopmentMenu>();
        Engine.Step();
        Engine.Run(() => { dev.AddChocolate(); dev.AddChocolate(); dev.AddMallow(); dev.AddJelly(); dev.AddRock(); dev.AddRock(); dev.AddRock(); });
        Assert.Equal(new[] { "250", "7", "2", "1", "1", "3" }, hudTexts.Select(t => t.text));
    }

    /// <summary>
    /// Unlock goes through every object in shop.Tabs, including the inactive tab2, and writes
    /// Unlocked keys for Bench and Statue. After a refresh, Statue shows its 500 cost window and
    /// not its locked window.
    /// </summary>
    [Fact]
    public void Job33_UnlockAll_UnlocksEveryTabsItems()
    {
        Scene();
        var tab2 = Add<TownBuilder_StockAndPricing>("Tab2", null, false);
        tab2.itemsForSale.Add(Prop("Bench", "iBench", 10));
        shop.Tabs = new[] { stock.gameObject, tab2.gameObject };
        var unlock = Make<UnlockAllItems>();
        Engine.Run(unlock.Unlock);
        Assert.True(PlayerPrefs.HasKey("iBenchUnlocked") && PlayerPrefs.HasKey("iStatueUnlocked"));
        Engine.Run(() => { stock.gameObject.SetActive(false); stock.gameObject.SetActive(true); });
        var s = Btn("Statue");
        Assert.True(s.CostWindow.activeSelf && !s.LockedWindow.activeSelf);
        Assert.Equal("500", s.CoinCostLabel.text);
    }

    /// <summary>
    /// The start piece at (2, 0, 4) is turned 90 degrees about y. The ball appears one unit above
    /// it, at (2, 1, 4), facing +x. Test mode hides the edit UI, camera and grid, and shows the
    /// exit button in place of pause.
    /// </summary>
    [Fact]
    public void Job34_TestTrack_RunsFromStartPieceThenExitsBackToEditing()
    {
        Scene();
        PlayerPrefs.SetString("TrackOpenMode", "creator");
        var t = Tester();
        var start = Make<StartTrackTagger>();
        start.transform.position = new Vector3(2, 0, 4); start.transform.eulerAngles = new Vector3(0, 90, 0);
        Make<HoleTagger>();
        var exit = Make<ExitTestingButtonsSetup>();
        exit.pauseButtonObj = Go("Pause"); exit.extiTestingButtonObj = Go("ExitTest", null, false);
        var warning = El("ExitWarning", Go("Warning", null, false));
        var leave = Make<TownBuilderExit>();
        Engine.Step();
        Engine.Run(t.Test);
        var ball = Object.FindObjectOfType<BallScript>();
        Near(new Vector3(2, 1, 4), ball.transform.position);
        Near(Vector3.right, ball.transform.forward);
        Assert.True(GlobalSettings.Instance.InTestMode && Object.FindObjectOfType<GameScript>());
        Assert.False(t.uiParent.activeSelf || t.cam.activeSelf || t.gridProjector.enabled);
        Assert.True(exit.extiTestingButtonObj.activeSelf && !exit.pauseButtonObj.activeSelf);

        // Retry through UIHelper: the new ball plays for the new GameScript and holes.
        var bar = Make<PowerBarController>(); bar.powerSlider = Make<Slider>();
        // The retry ball prefab gets a collider, a Rigidbody with drag 1, a power of 20 and an
        // aiming prefab, so a 0.9 shot makes one stroke and reaches the hole within 3 s.
        var prefab = t.startupObject.ballPrefab;
        prefab.AddComponent<SphereCollider>(); prefab.AddComponent<Rigidbody>().drag = 1;
        prefab.GetComponent<BallScript>().ballPower = 20; prefab.GetComponent<BallScript>().AimingObject = Engine.MakePrefab(Go("Aimer"));
        GolfPlayTests.Solid("Hole", new Vector3(8, 0, 4), new Vector3(2, 1, 4), true).AddComponent<VictoryTrigger>();
        Engine.Run(Make<UIHelper>().RetryTrackPlay);
        Engine.RunFor(1.1f);
        var game = Object.FindObjectOfType<GameScript>();
        Engine.Run(() => { bar.powerSlider.value = 0.9f; bar.FireBall(); });
        Assert.Equal(1, game.currentNumberOfStrokes);
        Assert.True(Engine.RunUntil(() => game.isLevelComplete, 3));
        // Leaving test mode destroys the ball and GameScript, restores the edit UI and clears
        // InTestMode. TownBuilderExit then shows the exit warning.
        Engine.Run(exit.ExitTrackTestingMode);
        Engine.Step();
        Assert.Null(Object.FindObjectOfType<BallScript>());
        Assert.Null(Object.FindObjectOfType<GameScript>());
        Assert.True(t.uiParent.activeSelf && t.cam.activeSelf && t.gridProjector.enabled);
        Assert.False(GlobalSettings.Instance.InTestMode);
        Engine.Run(leave.Exit);
        Assert.True(warning.isVisible);
    }

    /// <summary>
    /// An 8 by 8 screen keeps captures small. TakePic writes Solo.png, the coroutine writes a PNG
    /// for each stocked item and removes its model, and placing index 1 creates the Lamp. The test
    /// expects exactly three PNG files.
    /// </summary>
    [Fact]
    public void Job35_IconPictures_SingleShotEveryItemAndPlacedItem()
    {
        Screen.SetSize(8, 8);
        var tool = Make<IconPictureTool>();
        tool.itemName = "Solo";
        var items = Add<TownBuilder_StockAndPricing>("Tab", null, false);
        items.itemsForSale.Add(Prop("Bench", "iB", 1, Engine.MakePrefab(Go("Bench"))));
        items.itemsForSale.Add(Prop("Lamp", "iL", 1, Engine.MakePrefab(Go("Lamp"))));
        Engine.Run(tool.TakePic);
        Engine.Run(() => tool.StartCoroutine(tool.TakePics(items)));
        Engine.RunFor(0.3f);
        Engine.Run(() => tool.PlaceItemForIconTaking(1, items));
        Assert.Equal("Lamp", tool.createdObject.name);
        Engine.Run(() => tool.StartCoroutine(tool.TakePics()));
        Engine.RunFor(0.1f);
        Assert.True(tool.createdObject == null);
        Assert.Null(GameObject.Find("Bench"));
        var dir = Path.Combine(Application.persistentDataPath, "Assets/Resources/TownBuilderIcons/Icons");
        Assert.Equal(new[] { "Bench.png", "Lamp.png", "Solo.png" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
    }

    /// <summary>
    /// Two stored houses read "X 2". Each click takes one out. DeductFromStock at 0 keeps the count
    /// at 0 instead of going negative. StoreItem puts the selected house back, showing "X 1".
    /// </summary>
    [Fact]
    public void ItemButton_StockCountsFollowDeductAndStore()
    {
        PlayerPrefs.SetInt("HouseStored", 2);
        Scene();
        var b = Btn("House");
        Assert.Equal("X 2", b.InStockText.text);
        Click("House");
        Assert.Equal(1, b.AmountStored);
        Assert.Equal("X 1", b.InStockText.text);
        Assert.True(b.InStockWindow.activeSelf);
        Click("House");
        Assert.Equal(0, PlayerPrefs.GetInt("HouseStored"));
        Assert.True(b.CostWindow.activeSelf && !b.InStockWindow.activeSelf);
        Engine.Run(b.DeductFromStock);
        Assert.Equal(0, PlayerPrefs.GetInt("HouseStored"));
        Assert.Equal(0, b.AmountStored);
        Engine.Run(follow.StoreItem);
        Assert.Equal(1, b.AmountStored);
        Assert.Equal("X 1", b.InStockText.text);
        Assert.True(b.InStockWindow.activeSelf);
    }

    /// <summary>
    /// A tree 0.5 from the house overlaps it, so the place button is disabled and the tree turns
    /// red. At (5, 1, 5) it turns cyan and can be placed. An overlapping TownBuilder_ChildTrigger
    /// on the tree makes canPlace false again.
    /// </summary>
    [Fact]
    public void Overlap_TurnsItemRedAndBlocksPlacement_ChildTriggerToo()
    {
        Scene();
        New(house);
        var b = New(tree, 0.5f);
        Engine.RunFor(1);
        Engine.Run(() => creator.SetClickedObject(b));
        Assert.False(follow.placeButton.interactable);
        Assert.Equal((Color)new Color32(255, 86, 86, 178), b.materials[0].GetColor("_Color"));
        b.transform.position = new Vector3(5, 1, 5);
        Engine.RunFor(0.05f);
        Engine.Run(() => creator.SetClickedObject(b));
        Assert.True(follow.placeButton.interactable);
        Assert.Equal((Color)new Color32(120, 255, 255, 255), b.materials[0].GetColor("_Color"));
        var arm = Add<TownBuilder_ChildTrigger>("Arm", b.transform);
        arm.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        arm.transform.position = new Vector3(0.5f, 1, 0);
        Engine.RunFor(0.05f);
        Assert.False(b.canPlace);
    }

    /// <summary>
    /// Without a start piece the validator explains why. With only a start piece it asks for a
    /// hole. Either way the run object stays inactive and no ball is spawned.
    /// </summary>
    [Fact]
    public void TrackValidator_WithoutStartPieceOrHole_ShowsWhyAndDoesNotRun()
    {
        var t = Tester();
        Engine.Run(t.Test);
        Assert.Contains("starting track", t.TrackValidator.text.text);
        Assert.True(UIManager.GetUiElements("TrackValidator", "TownBuilder")[0].isVisible);
        Make<StartTrackTagger>();
        Engine.Run(t.Test);
        Assert.Contains("hole", t.TrackValidator.text.text);
        Assert.False(t.startupObject.gameObject.activeSelf);
        Assert.Null(Object.FindObjectOfType<BallScript>());
    }
}
