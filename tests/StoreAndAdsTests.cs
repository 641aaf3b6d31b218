/*
 * Tests the mini golf store, the classic shop items, the item info window, the store analytics and
 * the ads handlers. Static builders at the top assemble each scene's objects: tab sets, store
 * buttons with every UI field filled, shop items, the item window and an ads scene. Each test
 * seeds PlayerPrefs and the coin balance, then calls Engine.Step so the scene's startup code runs
 * before anything is clicked. It then drives the UI through button clicks or direct calls inside
 * Engine.Run. Assertions read back the balance, PlayerPrefs keys such as CurrentBall, TrackSkin
 * and "<icon>Unlocked", which objects are active, and the Firebase and Unity analytics logs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class StoreAndAdsTests : GameTest
{
    /// <summary>
    /// Builds a sprite with no texture, a default rect and a default pivot, and sets only its name.
    /// The tests depend on that name: Sp("ball_red") passed to InfoWindow.OpenWindow is what ends
    /// up in CurrentBall in Job22.
    /// </summary>
    static Sprite Sp(string name) { var s = Sprite.Create(null, default, default); s.name = name; return s; }
    static float Coins() => Engine.Run(() => CurrencySystem.Instance.Balance);
    static void Give(float n) => Engine.Run(() => CurrencySystem.Instance.AddMoney(n));
    /// <summary>
    /// Invokes the Button's onClick listeners directly, so whatever the component registered runs
    /// without an event system or pointer input.
    /// </summary>
    static void Click(Component b) => Engine.Run(() => b.GetComponent<Button>().onClick.Invoke());
    /// <summary>
    /// Reads PlayerPrefs outside Engine.Run. It returns the empty string when the key was never
    /// written, which is what the NotEqual check in the IAP window test relies on.
    /// </summary>
    static string Current(string key) => PlayerPrefs.GetString(key);

    // Ball and track buttons share their field names: give every UI field its own object.
    static T StoreButton<T>(string icon, int cost) where T : MonoBehaviour
    {
        // The root object is named after the icon, and Image, Button and ButtonBehaviour are
        // attached before T.
        var go = new GameObject(icon);
        go.AddComponent<Image>(); go.AddComponent<Button>(); go.AddComponent<ButtonBehaviour>();
        T b = go.AddComponent<T>();
        // Every public field of type GameObject, Text or Image gets a new object named after the
        // field. Fields of any other type keep their default values.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(GameObject)) f.SetValue(b, new GameObject(f.Name));
            else if (f.FieldType == typeof(Text)) f.SetValue(b, Make<Text>(f.Name));
            else if (f.FieldType == typeof(Image)) f.SetValue(b, Make<Image>(f.Name));
        // dynamic lets the same member writes serve both MiniGolfStore_ItemButton and
        // MiniGolfStore_TrackButton. A member that T lacks fails only at run time, with a binder
        // exception.
        dynamic d = b;
        d.CoinCost = cost;
        d.Prefab = Engine.MakePrefab(new GameObject(icon));
        d.SetTitleAndIcon(Sp(icon), icon);
        return b;
    }

    /// <summary>
    /// Creates four tab objects. Each MiniGolfStore_TabController gets the StoreTab value cast from
    /// its index, and all of them share the same allTabs array. Index 2 is the "CoinsTab" object
    /// that the not-enough-coins tests expect to see opened. Only index 0 starts active.
    /// </summary>
    static GameObject[] StoreTabs()
    {
        Make<MoodScoreManager>();
        Make<MiniGolfStore_Controller>();
        var tabs = new[] { "Balls", "Tracks", "Coins", "Gems" }.Select(n => new GameObject(n + "Tab")).ToArray();
        for (int i = 0; i < tabs.Length; i++)
        {
            var t = Make<MiniGolfStore_TabController>();
            t.storeTab = (MiniGolfStore_TabController.StoreTab)i; t.allTabs = tabs; t.myTab = tabs[i];
            tabs[i].SetActive(i == 0);
        }
        return tabs;
    }

    /// <summary>
    /// Store_GuiController gets the inactive NotEnoughCoins object as its only window. The object
    /// is returned so a test can see whether a failed purchase turned it on.
    /// </summary>
    static GameObject ClassicStore()
    {
        Make<MoodScoreManager>(); Make<Store_Controller>(); Make<Image>("Back (1)").enabled = false;
        var noCoins = new GameObject("NotEnoughCoins");
        noCoins.SetActive(false);
        Make<Store_GuiController>().windows = new[] { noCoins };
        return noCoins;
    }

    /// <summary>
    /// The child Image named "Icon" carries a sprite named after the item id. With ball set to
    /// false the item is a track: selecting it writes TrackSkin instead of CurrentBall, as the test
    /// ending in the TrackSkin check shows.
    /// </summary>
    static ShopItemProperties ShopItem(string icon, float cost, bool ball = true)
    {
        var s = Make<ShopItemProperties>(icon);
        var img = Make<Image>("Icon"); img.sprite = Sp(icon); img.transform.parent = s.transform;
        s.Price = Make<Text>("Price"); s.EquipedText = Make<Text>("Equiped"); s.EquipText = Make<Text>("Equip");
        s.cost = cost; s.isBall = ball;
        return s;
    }

    /// <summary>
    /// The window starts inactive and holds three item prefabs. The "ItemPosition" child is where
    /// Job22 finds the instantiated "ball_red(Clone)", at BallOffset (0, 1, 0).
    /// </summary>
    static InfoWindow ItemWindow()
    {
        Make<MoodScoreManager>();
        var w = Make<InfoWindow>();
        new GameObject("ItemPosition").transform.parent = w.transform;
        w.Shop = Make<CanvasGroup>("Shop");
        w.Title = Make<Text>(); w.Description = Make<Text>(); w.Cost = Make<Text>(); w.Icon = Make<Image>("Icon");
        w.BallOffset = new Vector3(0, 1, 0);
        w.items = new[] { "ball_blue", "ball_red", "ball_gold" }.Select(n => Engine.MakePrefab(new GameObject(n))).ToArray();
        w.gameObject.SetActive(false);
        return w;
    }

    /// <summary>
    /// Returns a GameScript that has a loading-screen object, together with the ads handler.
    /// autoInit is copied into AutoInitAds.
    /// </summary>
    static (GameScript, Torlarix_AdsHandler) AdsScene(bool autoInit = true)
    {
        var gs = Make<GameScript>(); gs.loadingScreen = new GameObject("Loading");
        var ads = Make<Torlarix_AdsHandler>(); ads.AutoInitAds = autoInit;
        return (gs, ads);
    }

    /// <summary>
    /// blue is pre-unlocked and the balance is 300. Buying red at 250 leaves 50 and equips it, and
    /// the Firebase log records "item=cost". Clicking blue, which is already owned, equips it for
    /// free and moves red back to the equip state. gold at 900 is above the 50 left, so the Coins
    /// tab (index 2) opens in place of the Balls tab, nothing is unlocked and nothing is charged.
    /// </summary>
    [Fact]
    public void Job17_BallShop_BuyEquipOwnedAndNotEnoughCoins()
    {
        var tabs = StoreTabs();
        var red = StoreButton<MiniGolfStore_ItemButton>("ball_red", 250);
        var blue = StoreButton<MiniGolfStore_ItemButton>("ball_blue", 100);
        var gold = StoreButton<MiniGolfStore_ItemButton>("ball_gold", 900);
        PlayerPrefs.SetString("ball_blueUnlocked", "Unlocked");
        Give(300);
        Engine.Step();
        // The cost label is filled during the startup step, before any click.
        Assert.Equal("900", gold.CoinCostLabel.text);
        Click(red);
        Assert.Equal(50, Coins());
        Assert.Equal("ball_red", Current("CurrentBall"));
        Assert.True(red.equipedStatus.activeSelf);
        Assert.Contains("spend_virtual_currency ball_red=250", FirebaseAnalytics.Logged);
        Click(blue);
        Assert.Equal("ball_blue", Current("CurrentBall"));
        Assert.True(blue.equipedStatus.activeSelf && red.equipStatus.activeSelf && !red.equipedStatus.activeSelf);
        Click(gold);
        Assert.True(tabs[2].activeSelf && !tabs[0].activeSelf);
        Assert.False(PlayerPrefs.HasKey("ball_goldUnlocked"));
        Assert.Equal(50, Coins());
    }

    /// <summary>
    /// Track buttons store the bought icon name under TrackSkin. grass at 200 of 300 leaves 100.
    /// lava at 500 cannot be afforded, so the Coins tab opens. ice costs only 10, but once
    /// ShowComingSoon has run, clicking it neither unlocks it nor charges anything.
    /// </summary>
    [Fact]
    public void Job18_TrackShop_BuyByIconNameNotEnoughCoinsComingSoon()
    {
        var tabs = StoreTabs();
        var grass = StoreButton<MiniGolfStore_TrackButton>("track_grass", 200);
        var lava = StoreButton<MiniGolfStore_TrackButton>("track_lava", 500);
        var ice = StoreButton<MiniGolfStore_TrackButton>("track_ice", 10);
        Give(300);
        Engine.Step();
        Click(grass);
        Assert.Equal("track_grass", Current("TrackSkin"));
        Assert.True(PlayerPrefs.HasKey("track_grassUnlocked") && grass.equipedStatus.activeSelf);
        Assert.Equal(100, Coins());
        Click(lava);
        Assert.True(tabs[2].activeSelf);
        Engine.Run(ice.ShowComingSoon);
        Click(ice);
        Assert.False(PlayerPrefs.HasKey("track_iceUnlocked"));
        Assert.Equal(100, Coins());
    }

    /// <summary>
    /// OpenWindow selects a tab by name. The name "Hats" matches no tab, and the test expects the
    /// Tracks selection to stay exactly as it was.
    /// </summary>
    [Fact]
    public void Job19_StoreTabs_OpenOneTabClosesTheOthers()
    {
        var tabs = StoreTabs();
        Engine.Step();
        var store = Engine.Run(() => Object.FindObjectOfType<MiniGolfStore_Controller>());
        Engine.Run(() => store.OpenWindow("Tracks"));
        Assert.Equal(new[] { false, true, false, false }, tabs.Select(t => t.activeSelf));
        Engine.Run(() => store.OpenWindow("Hats"));
        Assert.Equal(new[] { false, true, false, false }, tabs.Select(t => t.activeSelf));
    }

    /// <summary>
    /// The first reward call happens while no UnityAdsInit exists, and the balance stays 0. After a
    /// UnityAdsInit is created and started, the same call finishes the video, pays 200 and
    /// deactivates the offer's own object.
    /// </summary>
    [Fact]
    public void Job20_RewardVideo_FinishedAdPays200AndHidesOffer()
    {
        var r = Make<MiniGolfStore_RewardCoins>();
        Engine.Step();
        Engine.Run(r.StartRewardVideoFor200Coins);
        Assert.Equal(0, Coins());
        Make<UnityAdsInit>();
        Engine.Step();
        Engine.Run(r.StartRewardVideoFor200Coins);
        Assert.Equal(200, Coins());
        Assert.False(r.gameObject.activeSelf);
        Assert.Contains("Mini Golf Store 200 Coins Reward Video Finished", FirebaseAnalytics.Logged);
    }

    /// <summary>
    /// With 200 coins and no ball owned, both items show FREE. Picking blue, priced 500, costs
    /// nothing. After that, red shows its real price of 100, and buying it takes the balance from
    /// 200 to 100, equips it and sends a "Purchased Ball" event keyed by the item.
    /// </summary>
    [Fact]
    public void Job21_ClassicStore_FirstPickFreeThenBuy()
    {
        ClassicStore();
        var red = ShopItem("ball_red", 100);
        var blue = ShopItem("ball_blue", 500);
        Give(200);
        Engine.Step();
        Assert.Equal(new[] { "FREE", "FREE" }, new[] { red.Price.text, blue.Price.text });
        Engine.Run(blue.TryToSelectMe);
        Assert.Equal(200, Coins());
        Assert.True(blue.EquipText.gameObject.activeSelf && !blue.Price.gameObject.activeSelf);
        Assert.Equal("100", red.Price.text);
        Engine.Run(red.TryToSelectMe);
        Assert.Equal(100, Coins());
        Assert.Equal("ball_red", Current("CurrentBall"));
        Assert.True(red.EquipedText.gameObject.activeSelf && !red.EquipText.gameObject.activeSelf);
        Assert.Contains(Analytics.SentEvents, e => e.Key == "Purchased Ball" && e.Value.ContainsKey("ball_red"));
    }

    /// <summary>
    /// No coins are given in this test. The 900 gold ball is still taken as the free first pick.
    /// silver, also at 900, is then refused and the NotEnoughCoins window opens. Reselecting the
    /// owned gold ball and the unlocked ice track equips both, and the balance stays at 0.
    /// </summary>
    [Fact]
    public void ShopItem_FreePickOnlyOnce_ThenUnaffordableOpensNotEnoughCoins_OwnedEquipsFree()
    {
        var noCoins = ClassicStore();
        var gold = ShopItem("ball_gold", 900);
        var silver = ShopItem("ball_silver", 900);
        var ice = ShopItem("track_ice", 300, ball: false);
        // Stored as an int here, while other tests store a string. The test expects the item to
        // count as owned either way.
        PlayerPrefs.SetInt("track_iceUnlocked", 1);
        Engine.Step();
        Engine.Run(gold.TryToSelectMe);
        Assert.True(PlayerPrefs.HasKey("ball_goldUnlocked"));
        Engine.Run(silver.TryToSelectMe);
        Assert.True(noCoins.activeSelf);
        Assert.False(PlayerPrefs.HasKey("ball_silverUnlocked"));
        Engine.Run(() => { gold.TryToSelectMe(); ice.TryToSelectMe(); });
        Assert.Equal(("ball_gold", "track_ice"), (Current("CurrentBall"), Current("TrackSkin")));
        Assert.Equal(2, Analytics.SentEvents.Count(e => e.Key == "Selected Ball"));
        Assert.Equal(0, Coins());
    }

    /// <summary>
    /// The IAP item's price label is expected to be empty. The zero-cost track reads FREE, and
    /// ball_001_GOLFBALL is expected to be owned without any Unlocked key.
    /// </summary>
    [Fact]
    public void ShopItem_PriceLabels_IapFromStoreZeroCostFreeGolfBallAlwaysOwned()
    {
        ClassicStore();
        PlayerPrefs.SetInt("FirstTimePlayer", 1);
        Make<Purchaser>().productIds.Add("unlock_all");
        var iap = ShopItem("unlock_all_icon", 4, ball: false);
        iap.IsInAppPurchase = true; iap.itemCode = "unlock_all";
        var free = ShopItem("track_sand", 0, ball: false);
        var golf = ShopItem("ball_001_GOLFBALL", 50);
        Engine.Step();
        Assert.Equal(("", "FREE"), (iap.Price.text, free.Price.text));
        Assert.True(golf.IsOwned && !iap.IsOwned);
    }

    /// <summary>
    /// blue is equipped and then deactivated while red is bought. When blue is active again it must
    /// show the equip state rather than equiped, so its status is expected to refresh whenever it
    /// is shown, not only when it is clicked.
    /// </summary>
    [Fact]
    public void BallShop_HiddenButtonShowsEquipWhenShownAfterAnotherBuy()
    {
        StoreTabs();
        var red = StoreButton<MiniGolfStore_ItemButton>("ball_red", 100);
        var blue = StoreButton<MiniGolfStore_ItemButton>("ball_blue", 100);
        PlayerPrefs.SetString("ball_blueUnlocked", "Unlocked");
        PlayerPrefs.SetString("CurrentBall", "ball_blue");
        Give(100);
        Engine.Step();
        Assert.True(blue.equipedStatus.activeSelf);
        blue.gameObject.SetActive(false);
        Click(red);
        Engine.Run(() => blue.gameObject.SetActive(true));
        Assert.True(blue.equipStatus.activeSelf && !blue.equipedStatus.activeSelf && red.equipedStatus.activeSelf);
    }

    /// <summary>
    /// An empty product id makes this a coin purchase with the price string "150". While the window
    /// is open, the Shop canvas alpha is 0. Purchasing takes 200 to 50, equips the ball, unlocks
    /// it, closes the window, restores alpha 1 and destroys the shown model.
    /// </summary>
    [Fact]
    public void Job22_ItemWindow_OpenShowsItemPurchaseSpendsAndCloses()
    {
        var w = ItemWindow();
        Give(200);
        Engine.Step();
        Engine.Run(() => w.OpenWindow("", "CurrentBall", "Red", "A red ball", "150", Sp("ball_red")));
        var shown = w.transform.Find("ItemPosition/ball_red(Clone)").gameObject;
        Assert.Equal(new Vector3(0, 1, 0), shown.transform.localPosition);
        Assert.Equal(("150", 0f), (w.Cost.text, w.Shop.alpha));
        Engine.Run(w.PurchaseItem);
        // This step lets the pending Destroy take effect, so the Unity null comparison on shown
        // holds.
        Engine.Step();
        Assert.Equal(50, Coins());
        Assert.Equal("ball_red", Current("CurrentBall"));
        Assert.True(PlayerPrefs.HasKey("ball_redUnlocked"));
        Assert.True(!w.gameObject.activeSelf && w.Shop.alpha == 1 && shown == null);
    }

    /// <summary>
    /// A product id known to the Purchaser turns the window into an in-app purchase, and its cost
    /// label stays empty.
    /// </summary>
    [Fact]
    public void ItemWindow_IapPurchase_FailsUnpaidAndGrantsNothing()
    {
        Make<Purchaser>().productIds.AddRange(new[] { "gold_ball", "coins_1000" });
        var w = ItemWindow();
        Give(200);
        Engine.Step();
        Engine.Run(() => w.OpenWindow("gold_ball", "CurrentBall", "Gold", "", "0", Sp("ball_gold")));
        Assert.Equal("", w.Cost.text);
        // Console.Out is swapped to capture the purchase-failure message. The finally block
        // restores it, so output after this test is not lost.
        var log = new StringWriter(); var console = System.Console.Out;
        System.Console.SetOut(log);
        try { Engine.Run(w.PurchaseItem); } finally { System.Console.SetOut(console); }
        Assert.Contains("purchase of gold_ball failed", log.ToString());
        Assert.False(PlayerPrefs.HasKey("ball_goldUnlocked"));
        Assert.NotEqual("ball_gold", Current("CurrentBall"));
        Assert.Equal(200, Coins());
    }

    /// <summary>
    /// Each of the three calls must send an event with the key InStore and a single parameter named
    /// after the action, in call order.
    /// </summary>
    [Fact]
    public void Job23_StoreAnalytics_EachActionSendsItsInStoreKey()
    {
        var a = Make<Analytics_Store>();
        Engine.Step();
        Engine.Run(() => { a.OpenedPurchaseCoinsScreen(); a.ClickedYesToCoins1000(); a.ClickedNoToRemoveAds(); });
        Assert.All(Analytics.SentEvents, e => Assert.Equal("InStore", e.Key));
        Assert.Equal(new[] { "Opened Coin Screen", "Tried To Purchase 1000 Coins", "Closed Remove Ads Screen" },
            Analytics.SentEvents.Select(e => e.Value.Keys.Single()));
    }

    /// <summary>
    /// The stored townBuilderNotEnoughCoinsAdsLeft count of 2 is expected to be cleared during
    /// startup. With Unity ads initialized, LoadAd hides the loading screen, and the handler
    /// becomes Instance.
    /// </summary>
    [Fact]
    public void Job24_AdsHandler_LoadAdShowsUnityVideoAndClosesLoadingScreen()
    {
        PlayerPrefs.SetInt("townBuilderNotEnoughCoinsAdsLeft", 2);
        var (gs, ads) = AdsScene(autoInit: false);
        Make<UnityAdsInit>();
        Engine.Step();
        Assert.False(PlayerPrefs.HasKey("townBuilderNotEnoughCoinsAdsLeft"));
        Engine.Run(ads.LoadAd);
        Assert.False(gs.loadingScreen.activeSelf);
        Assert.Same(ads, Torlarix_AdsHandler.Instance);
    }

    /// <summary>
    /// The loading screen is turned back on before each of the four NextAdCompany calls. Only the
    /// 1st and 3rd calls hide it. Two IncrementIndexer calls are expected to leave SetAdIndex at 1.
    /// An AdsRemoved key, even with the value 0, stops LoadAd from hiding the loading screen.
    /// </summary>
    [Fact]
    public void AdsHandler_NextAdCompanyEveryOtherCall_IndexerCounts_AdsRemovedBlocksLoadAd()
    {
        var (gs, ads) = AdsScene();
        Engine.Step();
        var shown = new List<bool>();
        for (int i = 0; i < 4; i++)
        {
            gs.loadingScreen.SetActive(true);
            Engine.Run(ads.NextAdCompany);
            shown.Add(!gs.loadingScreen.activeSelf);
        }
        Assert.Equal(new[] { true, false, true, false }, shown);
        Engine.Run(() => { ads.IncrementIndexer(); ads.IncrementIndexer(); });
        Assert.Equal(1, ads.SetAdIndex);
        PlayerPrefs.SetInt("AdsRemoved", 0);
        Engine.Run(ads.LoadAd);
        Assert.True(gs.loadingScreen.activeSelf);
    }

    /// <summary>
    /// The second AdmobVGScript is expected to be destroyed during startup. Preloading the
    /// interstitial sets admobadspreloaded, and ShowAdmob ends with the loading screen hidden.
    /// </summary>
    [Fact]
    public void Job25_Admob_InterstitialPreloadsAndClosingHidesLoadingScreen()
    {
        var (gs, ads) = AdsScene();
        var vg = Make<AdmobVGScript>();
        var extra = Make<AdmobVGScript>("AdmobVG 2");
        var h = Make<AdMobEventHandler>();
        Engine.Step();
        Assert.True(extra == null);
        Engine.Run(vg.InitIntersetialAd);
        Assert.True(ads.admobadspreloaded);
        Engine.Run(vg.ShowAdmob);
        Assert.False(gs.loadingScreen.activeSelf);
        Engine.Run(() => { h._AdmobInterstitialAd = null; h.enabled = false; });
    }
}
