/*
 * Tests of offline progress: coins and gems, PlayerPrefs save data, zone unlocking by stars, the
 * world-complete rewards, opening a golf bag, daily and timed rewards, countdowns, mood score and
 * ad pacing. Singletons such as CurrencySystem.Instance, GemCurrency.Instance and
 * SaveAndLoad.Instance are read and changed inside Engine.Run, and its return value is passed back
 * for the asserts. Several tests write times into PlayerPrefs as DateTime.ToBinary strings, so the
 * code under test can measure elapsed hours, minutes or days from DateTime.Now.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DoozyUI;
using LanleRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Creates a named object that is already active or inactive, so a test can check later whether
    /// the code under test switched it.
    /// </summary>
    static GameObject Go(string name, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A 1x1 sprite with a name, used where a test compares sprites by reference or reads an item's
    /// icon.
    /// </summary>
    static Sprite Spr(string name)
    {
        var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), default(Vector2));
        s.name = name;
        return s;
    }

    /// <summary>
    /// Reads the coin balance inside Engine.Run, the same way the tests change it.
    /// </summary>
    static float Coins() => Engine.Run(() => CurrencySystem.Instance.Balance);

    /// <summary>
    /// Gives effects of +2, +1 and -5. ratedGame is left out on purpose, so Job15 can show that an
    /// event missing from the list changes nothing.
    /// </summary>
    static MoodScoreManager Mood()
    {
        var m = Make<MoodScoreManager>();
        m.moodList = new List<MoodScoreManager.Mood>
        {
            new() { moodEvent = MoodEvent.coinsPurchase, effect = 2 },
            new() { moodEvent = MoodEvent.GameExitNatural, effect = 1 },
            new() { moodEvent = MoodEvent.GameExitFrustrated, effect = -5 },
        };
        return m;
    }

    /// <summary>
    /// The AdCheck theory shows each threshold lies between its two test values: 71.9 hours blocks
    /// and 72.1 allows, 2 plays blocks and 3 allows, and 9.9 minutes since the last ad blocks while
    /// 10.1 allows.
    /// </summary>
    static void Ago(double hours, int plays, double minutes)
    {
        PlayerPrefs.SetString("InitialPlayTime", DateTime.Now.AddHours(-hours).ToBinary().ToString());
        PlayerPrefs.SetInt("NumberOfPlays", plays);
        PlayerPrefs.SetString("lastadtime", DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());
    }

    [Fact]
    public void Job07_Coins_AddSpendAndIgnoreUnaffordable()
    {
        Make<MoodScoreManager>();
        float last = -1;
        Engine.Run(() =>
        {
            // 100 - 30 leaves 70. The 500 spend is unaffordable and ignored, so the last
            // OnMoneyUpdated value and the saved balance are both 70.
            CurrencySystem.Instance.OnMoneyUpdated += b => last = b;
            CurrencySystem.Instance.AddMoney(100);
            CurrencySystem.Instance.SpendMoney(30);
            CurrencySystem.Instance.SpendMoney(500);
        });
        Assert.Equal(70, last);
        Assert.True(Engine.Run(() => CurrencySystem.Instance.CanAfford(70)));
        Assert.Equal(70, Engine.Run(() => SaveAndLoad.Instance.GetBalance()));
    }

    [Fact]
    public void Job08_Gems_BuyCoinsWithGemsOrOpenGemScreen()
    {
        Make<MoodScoreManager>();
        var screen = Make<TownBuilder_UI_BuyCoinsScreen>();
        // With 100 gems, buying 1000 coins costs 30 and closes the screen, leaving 70. The
        // 10000-coin pack costs 200, which is more than 70, so the gem screen opens and coins stay
        // at 1000.
        screen.Coins1000CostInGems = 30;
        screen.Coins10000CostInGems = 200;
        screen.GemScreen = Go("GemScreen", false);
        Engine.Run(() => { GemCurrency.Instance.AddGems(100, "test"); screen.Buy1000Coins(); });
        Assert.False(screen.gameObject.activeSelf);
        Engine.Run(() => { screen.gameObject.SetActive(true); screen.Buy10000Coins(); });
        Assert.True(screen.GemScreen.activeSelf);
        Assert.Equal(1000, Coins());
        Assert.False(Engine.Run(() => GemCurrency.Instance.CanAfford(71)));
        Assert.Equal(70, Engine.Run(() => SaveAndLoad.Instance.GetGemCount()));
    }

    [Fact]
    public void Job09_ProgressSaves_AllKindsStored()
    {
        var s = Engine.Run(() => SaveAndLoad.Instance);
        // The active zone name is the prefix of the unlock key, so SetLevelUnlocked(5) is expected
        // to set HarbourLevel6Unlocked.
        PlayerPrefs.SetString("ActiveZone", "Harbour");
        Engine.Run(() =>
        {
            s.SaveScore(3, 2);
            s.SaveScoreMax(3, 4);
            s.SetNextLevelToActivate(4);
            // Without an argument the next level moves up one from 4, so NextLevelToLoad returns
            // 5.
            s.SetNextLevelToActivate();
            s.SetLevelUnlocked(5);
            // Promo counts add up (2 + 3 = 5), and so do stars (3 + 4 = 7).
            s.SetCurrentPromoCount(2);
            s.SetCurrentPromoCount(3);
            s.SaveAdIndex(2);
            s.SaveLandBought(1);
            s.AddToTotalStars(3);
            s.AddToTotalStars(4);
        });
        Assert.Equal((2, 4, 5, 2, 7), (s.GetScoreForLevel(3), s.GetScoreMaxForLevel(3), s.NextLevelToLoad(), s.GetAdIndex(), s.GetTotalStars()));
        Assert.Equal(1, PlayerPrefs.GetInt("HarbourLevel6Unlocked"));
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentPromoCount"));
        Engine.Run(s.ResetPromoCount);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentPromoCount"));
        Assert.True(s.OwnsLand(1));
        Assert.False(s.OwnsLand(2));
    }

    [Fact]
    public void Job10_Zones_UnlockByStarsAndWrap()
    {
        // 12 stars against the thresholds 5, 12, 13 and 40 (harbour has none) unlock harbour,
        // pirate island and mini golf. A total exactly equal to a threshold counts as unlocked.
        Engine.Run(() => SaveAndLoad.Instance.AddToTotalStars(12));
        var g = Make<GUI_UpdateTotalStars>();
        var z = new UnlockZone[5];
        for (int i = 0; i < 5; i++)
        {
            z[i] = Make<UnlockZone>();
            z[i].lockObject = Go("Lock");
            z[i].button = z[i].gameObject.AddComponent<Button>();
            z[i].button.interactable = false;
        }
        g.totalStarText = Make<Text>();
        // All five zone texts share one Text, so it ends with whatever was written last, the azure
        // rocks value "40".
        g.harbourStarsText = g.pirateStarsText = g.miniGolfStarsText = g.crazyGolfStarsText = g.azureRocksStarsText = Make<Text>();
        (g.harbourZone, g.pirateIslandZone, g.miniGolfZone, g.crazyGolfZone, g.azureRocksZone) = (z[0], z[1], z[2], z[3], z[4]);
        (g.pirateIslandStars, g.miniGolfStars, g.crazyGolfStars, g.azureRocksStars) = (5, 12, 13, 40);
        var zc = Make<ZoneController>();
        // Three zones starting at A: three NextZone calls wrap back to A, and PreviousZone from A
        // wraps to C.
        zc.zones = new[] { Go("A"), Go("B"), Go("C") };
        var sel = Make<ZoneSelection>();
        // The zone selection root starts inactive and is expected to be switched on by the first
        // step.
        sel.zones = Go("Zones", false);
        Engine.Step();
        Assert.Equal("12", g.totalStarText.text);
        Assert.Equal("40", g.azureRocksStarsText.text);
        Assert.Equal(new[] { true, true, true, false, false }, z.Select(x => x.button.interactable && !x.lockObject.activeSelf));
        Engine.Run(() => { zc.NextZone(); zc.NextZone(); zc.NextZone(); });
        Assert.Equal(new[] { true, false, false }, zc.zones.Select(x => x.activeSelf));
        Engine.Run(zc.PreviousZone);
        Assert.Equal(new[] { false, false, true }, zc.zones.Select(x => x.activeSelf));
        Assert.True(sel.zones.activeSelf);
    }

    [Fact]
    public void Job11_WorldComplete_ClaimsAndLeavesForStore()
    {
        // ClaimCoins leaves for the store scene, so that scene has to be registered first.
        Engine.RegisterScene("Store_worlds", () => { });
        var l = Make<LoadingScreenManager>();
        l.loadingScreen = Go("Loading", false);
        // The loading screen is a child of the manager, with one background and one text, so the
        // text it picks must be "Putt!".
        l.loadingScreen.transform.SetParent(l.transform);
        l.backgroundImage = Make<Image>();
        l.loadingText = Make<Text>();
        l.backgrounds = new List<Sprite> { Spr("bg") };
        l.texts = new List<string> { "Putt!" };
        var game = Make<GameScript>();
        game.doubleCurrencyButton = Go("Double", false);
        Make<GolfBagController>();
        // These LevelMenu elements are what Show and the claim calls are expected to reveal.
        var shown = new[] { "ZoneUnlocked", "GemSelected", "BagSelected" }.Select(n =>
        {
            var e = Go(n, false).AddComponent<UIElement>();
            (e.elementName, e.elementCategory) = (n, "LevelMenu");
            return e.gameObject;
        }).ToArray();
        var w = Make<WorldComplete>();
        Engine.Step();
        Engine.Run(() => { w.Show(); w.ClaimGems(); w.ClaimBag(); });
        Assert.All(shown, e => Assert.True(e.activeSelf));
        // Claiming gives 40 gems and sets the SportsBag pref to 1. ClaimCoins then shows the
        // double-currency button and the loading text, the next step is the one that changes
        // scene, and 1000 coins are credited.
        Assert.Equal(40, Engine.Run(() => GemCurrency.Instance.Balance));
        Assert.Equal(1, PlayerPrefs.GetInt("SportsBag"));
        Engine.Run(w.ClaimCoins);
        Assert.True(game.doubleCurrencyButton.activeSelf);
        Assert.Equal("Putt!", l.loadingText.text);
        Engine.Step();
        Assert.Equal("Store_worlds", SceneManager.GetActiveScene().name);
        Assert.Equal(1000, Coins());
    }

    [Fact]
    public void Job12_GolfBag_RevealCardsUnlockAndRefreshShop()
    {
        // Two item prefabs with icons. The shop tab lists the same names and icons, so unlocking
        // the items is expected to mark these entries as unlocked.
        var items = new[] { "Tree", "Rock" }.Select(n =>
        {
            var g = new GameObject(n);
            g.AddComponent<Item>().myIcon = Spr(n);
            return Engine.MakePrefab(g);
        }).ToList();
        Make<TownBuilder_PrefabList>().PrefabList = items;
        var card = new GameObject("Card");
        var props = card.AddComponent<UnlockableItemProperties>();
        props.itemIcon = card.AddComponent<Image>();
        var title = new GameObject("Title");
        title.transform.SetParent(card.transform);
        props.itemName = title.AddComponent<Text>();
        // The card prefab carries the icon Image and a child Title Text that shows the item name.
        Engine.MakePrefab(card);
        var bag = Go("SportsBag", false);
        bag.AddComponent<GolfBagBase>();
        var shop = Go("Shop", false).AddComponent<TownBuilder_UI_Shop>();
        var tab = Go("Tab", false).AddComponent<TownBuilder_StockAndPricing>();
        tab.itemsForSale = items.Select(i => new TownBuilder_StockAndPricing.TownBuilder_ItemProperties { name = i.name, Icon = i.GetComponent<Item>().myIcon }).ToList();
        shop.Tabs = new[] { tab.gameObject };
        var u = Make<UnlockableItems>();
        // ProBag comes first and SportsBag second, so opening "SportsBag" must switch on only
        // index 1.
        u.allBags = new[] { Go("ProBag", false), bag };
        u.parent = Go("Parent").transform;
        u.startPos = u.mainItemPosition = u.transform;
        u.grid = Make<GridLayoutGroup>();
        u.iconPrefab = card;
        (u.shine, u.tapToOpenText, u.collectButton, u.shop) = (Go("Shine"), Go("Tap"), Go("Collect"), shop);
        Engine.Step();
        // SelectItems picks both items in no fixed order, so the names are sorted before the
        // comparison.
        Engine.Run(() => { u.GetBagToOpen("SportsBag"); u.SelectItems(40); });
        Assert.Equal(new[] { false, true }, u.allBags.Select(b => b.activeSelf));
        Assert.Equal(new[] { "Rock", "Tree" }, u.selectedItems.Select(i => i.name).OrderBy(n => n));
        // the fourth tap comes after every card is out and must be ignored
        for (int i = 0; i < 4; i++)
        {
            Engine.Run(() => bag.SendMessage("OnMouseDown"));
            Engine.RunFor(0.5f);
        }
        // Cards are created in the order the items were selected, each labelled with its item's
        // name.
        Assert.Equal(u.selectedItems.Select(i => i.name), u.createdCards.Select(c => c.GetComponent<UnlockableItemProperties>().itemName.text));
        Engine.RunFor(2);
        // After two more seconds, every card is expected to have moved under the grid.
        Assert.All(u.createdCards, c => Assert.Same(u.grid.transform, c.transform.parent));
        Engine.Run(u.CollectAllItems);
        Engine.RunFor(1.5f);
        Assert.False(bag.activeSelf);
        // Unity's overloaded == treats destroyed objects as null, which is why this uses c == null
        // instead of Assert.Null.
        Assert.All(u.createdCards, c => Assert.True(c == null));
        Assert.All(tab.itemsForSale, it => Assert.True(it.isUnlocked));
        // a second bag shows its cards from the start again, all in place once the collect button is up
        var pro = u.allBags[0];
        // The pro bag gets its GolfBagBase only now, so it can take the taps for the second
        // opening.
        pro.AddComponent<GolfBagBase>();
        Engine.Run(() => { u.GetBagToOpen("ProBag"); u.SelectItems(40); });
        for (int i = 0; i < 3; i++)
        {
            Engine.Run(() => pro.SendMessage("OnMouseDown"));
            Engine.RunFor(0.5f);
        }
        Engine.RunFor(1.35f);
        Assert.Equal(Vector3.one, u.collectButton.transform.localScale);
        Assert.All(u.createdCards, c => Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), c.transform.localScale));
    }

    [Fact]
    public void Job13_DailyAndTimedRewards_CreditCoinsAndPrintReward()
    {
        var daily = Make<DailyRewards>();
        // Two claims on the same day pay only the first reward, so the balance is 100.
        daily.rewards = new List<Reward> { new() { unit = "coins", reward = 100 }, new() { unit = "coins", reward = 250 } };
        Make<IntegrationDailyRewards>();
        var timed = Make<TimedRewards>();
        timed.rewards = new List<Reward> { new() { unit = "gems", reward = 5 }, new() { unit = "coins", reward = 50 } };
        Make<IntegrationTimedRewards>();
        Engine.Step();
        Engine.Run(daily.ClaimPrize);
        Engine.Run(daily.ClaimPrize);
        Assert.Equal(100, Coins());
        // Console output is captured so the timed reward's printed unit and amount can be checked,
        // and the finally restores the original writer even if the claim throws.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Engine.Run(() => timed.ClaimPrize(1)); }
        finally { Console.SetOut(console); }
        Assert.Equal(new[] { "coins", "50" }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void Job14_Countdowns_TimerCompletesAndWheelUnlocks()
    {
        var t = Make<CountDownTimer>();
        // 100 seconds left. After one second, 99 seconds remain, and the largest whole unit is one
        // minute, so the formatted text is "1m".
        t.timeLeft = 100;
        int ticks = 0, done = 0;
        t.OnTick += () => ticks++;
        t.OnTimerComplete += () => done++;
        var img = Make<Image>();
        var button = img.gameObject.AddComponent<Button>();
        var w = Make<WheelOfFortuneGetTimeLeft>();
        (w.buttonImage, w.text, w.CanClick, w.CantClick) = (img, Make<Text>(), Spr("on"), Spr("off"));
        Engine.Step();
        // GetTimeLeft(1, 2) shows "1:02" and keeps the wheel button off. After 61 seconds one
        // second is still left, so the button stays off. After two more seconds it reads "0:00",
        // and the button is clickable with the CanClick sprite.
        Engine.Run(() => { t.StartTimer(); w.GetTimeLeft(1, 2); });
        Assert.Equal("1:02", w.text.text);
        Engine.RunFor(1);
        Assert.Equal(("1:01", false, "1m"), (w.text.text, button.interactable, t.timerFormatted));
        Engine.RunFor(60, 0.25f);
        Assert.False(button.interactable);
        Engine.RunFor(2);
        Assert.Equal(("0:00", true), (w.text.text, button.interactable));
        Assert.Same(w.CanClick, img.sprite);
        // By now about 103 seconds have passed in total, over the 100 set, so the timer must have
        // completed exactly once and stopped, showing "0s".
        Engine.RunFor(40, 0.25f);
        Assert.Equal((1, false, "0s"), (done, t.IsRunning, t.timerFormatted));
        Assert.True(ticks >= 2);
    }

    [Fact]
    public void Job15_MoodScore_SavedLoadedAndExitEventOnDestroy()
    {
        var m = Mood();
        Engine.Step();
        // coinsPurchase adds 2 to both scores and ratedGame adds nothing. Destroying the manager
        // adds the natural-exit +1 to the saved all-time score, so a new manager loads 3 with its
        // session score back at 0.
        Engine.Run(() => { m.ProcessMoodEvent(MoodEvent.coinsPurchase); m.ProcessMoodEvent(MoodEvent.ratedGame); });
        Assert.Equal((2f, 2f), (m.SessionMood.score, m.AllTimeMood.score));
        Assert.True(File.Exists(Application.persistentDataPath + "/MoodScore.dat"));
        Engine.Run(() => UnityEngine.Object.Destroy(m.gameObject));
        Engine.Step();
        var again = Mood();
        Engine.Step();
        Assert.Equal((0f, 3f), (again.SessionMood.score, again.AllTimeMood.score));
    }

    [Fact]
    public void Job16_AdPacing_NewPlayerWaitsOldPlayerGetsAd()
    {
        var a = Make<AdCheck>();
        // The first check for a new player refuses the ad and records one play and the first play
        // time.
        Assert.False(Engine.Run(() => a.canShowAd()));
        Assert.Equal(1, PlayerPrefs.GetInt("NumberOfPlays"));
        Assert.True(PlayerPrefs.HasKey("InitialPlayTime"));
        Ago(72.1, 3, 10.1);
        Assert.True(Engine.Run(() => a.canShowAd()));
        // Recording an ad resets the last-ad time, so the next check refuses again.
        Engine.Run(a.SetLastAdTime);
        Assert.False(Engine.Run(() => a.canShowAd()));
    }

    [Theory]
    [InlineData(71.9, 3, 10.1)]
    [InlineData(72.1, 2, 10.1)]
    [InlineData(72.1, 3, 9.9)]
    public void AdCheck_EachConditionAloneBlocksAd(double hours, int plays, double minutes)
    {
        var a = Make<AdCheck>();
        Ago(hours, plays, minutes);
        Assert.False(Engine.Run(() => a.canShowAd()));
    }

    [Fact]
    public void CountDownTimer_ShowsLargestWholeUnit()
    {
        var t = Make<CountDownTimer>();
        Engine.Step();
        // 7300 seconds is two full hours (7200) plus change, so it shows "2h". 150 seconds shows
        // "2m", and anything under a minute shows seconds.
        foreach (var (left, text) in new[] { (7300f, "2h"), (150f, "2m"), (42f, "42s") })
        {
            t.timeLeft = left;
            t.ConvertToTimeUnits();
            Assert.Equal(text, t.timerFormatted);
        }
    }

    [Fact]
    public void MoodScore_FadesTowardZeroWithElapsedTime()
    {
        var s = new MoodScoreManager.MoodScore(60);
        // Scores of either sign fade by 2 toward zero over two minutes. A small score does not
        // pass zero after ten minutes, and half a second leaves 5 unchanged to two decimals.
        foreach (var (score, secondsAgo, left) in new[] { (10f, 120.0, 8f), (-10f, 120.0, -8f), (1f, 600.0, 0f), (5f, 0.5, 5f) })
        {
            s.Reset(score);
            s.lastUpdateTime = DateTime.Now.AddSeconds(-secondsAgo);
            s.UpdateFade();
            Assert.Equal(left, s.score, 2);
        }
    }

    [Theory]
    [InlineData(1, 1, 2)]
    [InlineData(2, 2, 1)]
    [InlineData(1, 3, 1)]
    public void DailyRewards_NextDayMissedDayAfterLastReward(int daysAgo, int lastDay, int day)
    {
        var d = Make<DailyRewards>();
        // Day n pays n * 100 coins. The cases are: claimed yesterday on day 1 gives day 2, claimed
        // two days ago resets to day 1, and claimed yesterday after the last day wraps to day 1.
        d.rewards = Enumerable.Range(1, 3).Select(i => new Reward { unit = "coins", reward = i * 100 }).ToList();
        Make<IntegrationDailyRewards>();
        PlayerPrefs.SetString("DailyRewardsLastClaim", DateTime.Today.AddDays(-daysAgo).ToBinary().ToString());
        PlayerPrefs.SetInt("DailyRewardsDay", lastDay);
        Engine.Run(d.ClaimPrize);
        Assert.Equal(day, PlayerPrefs.GetInt("DailyRewardsDay"));
        Assert.Equal(day * 100, Coins());
    }

    [Theory]
    [InlineData(3590, false)]
    [InlineData(3610, true)]
    public void TimedRewards_ClaimOnlyAfterWaitTime(int secondsAgo, bool claimed)
    {
        var t = Make<TimedRewards>();
        // The wait lies between 3590 and 3610 seconds. A claim also rewrites the last-claim time,
        // which the second assert uses to detect it.
        string last = DateTime.Now.AddSeconds(-secondsAgo).ToBinary().ToString();
        PlayerPrefs.SetString("TimedRewardsLastClaim", last);
        int claims = 0;
        Action<int> count = i => claims++;
        // onClaimPrize is static, so the counter is removed in finally, keeping it from firing in
        // other tests.
        TimedRewards.onClaimPrize += count;
        try { Engine.Run(() => t.ClaimPrize(0)); }
        finally { TimedRewards.onClaimPrize -= count; }
        Assert.Equal(claimed ? 1 : 0, claims);
        Assert.Equal(claimed, PlayerPrefs.GetString("TimedRewardsLastClaim") != last);
    }
}
