/*
 * Tests for the Firebase-backed track repository, the track slot store and the track name
 * validator, run against the database reached through FirebaseDatabase.DefaultInstance. The static
 * Fb helpers build repos and scene objects, write fixture records with JsonUtility under v1/golf,
 * and read them back by blocking on the read task. Each test calls a repo or controller method
 * inside Engine.Run, advances frames, and then compares callback results, balances and stored
 * JSON. Database failures come from Fb.WithoutTree, which hides the database's tree while a
 * delegate runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DoozyUI;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared by OnlineTracksTests: a FirebaseRepo asset with its four paths (stored under v1/golf/<data|info|done|auth>).
static class Fb
{
    public static FirebaseRepo Repo()
    {
        var r = ScriptableObject.CreateInstance<FirebaseRepo>();
        r.TrackDataPath = Path("data"); r.TrackInfoPath = Path("info"); r.CompletedTrackInfoPath = Path("done"); r.AuthInfoPath = Path("auth");
        return r;
    }
    /// <summary>
    /// Every path shares version v1 and base golf, so only ObjectTypeName tells the four apart; At
    /// and the assertions build the same v1/golf prefix by hand.
    /// </summary>
    public static FirebasePath Path(string type)
    {
        var p = ScriptableObject.CreateInstance<FirebasePath>();
        p.DbVersion = "v1"; p.BasePath = "golf"; p.ObjectTypeName = type;
        return p;
    }
    /// <summary>
    /// Creates a SaveAndLoadHandler object and gives it a fresh repo; the expression returns that
    /// repo, not the handler.
    /// </summary>
    public static FirebaseRepo Handler() => Add<SaveAndLoadHandler>().miniGolfRepo = Repo();
    public static T Add<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    public static DatabaseReference At(string path) => FirebaseDatabase.DefaultInstance.RootReference.Child("v1/golf/" + path);
    /// <summary>
    /// Blocks on the read with Result and returns the raw JSON; the tests expect null for a path
    /// that was removed or never written.
    /// </summary>
    public static string Json(string path) => At(path).GetValueAsync().Result.GetRawJsonValue();
    public static T Get<T>(string path) => JsonUtility.FromJson<T>(Json(path));
    /// <summary>
    /// Serializes with JsonUtility and starts the write without waiting on the returned task.
    /// </summary>
    public static void Put(string path, object o) => At(path).SetRawJsonValueAsync(JsonUtility.ToJson(o));
    /// <summary>
    /// The record's name equals its id, and its status defaults to complete, the status
    /// PushTrackInfo is expected to copy to the completed path.
    /// </summary>
    public static TrackInfoItemHolder Info(string id, string status = "complete", long time = 0, double plays = 0, double rating = 0, string user = null) =>
        new TrackInfoItemHolder { trackId = id, trackName = id, trackStatus = status, uploadTime = time, playCount = plays, trackRating = rating, UserId = user };
    public static string SignIn() => FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("a@golf.test", "secret1").Result.UserId;
    public static UIElement El(string name, string category) { var e = Add<UIElement>(name); e.elementName = name; e.elementCategory = category; return e; }
    public static LoadingScreenManager Loading()
    {
        var l = Add<LoadingScreenManager>();
        l.loadingScreen = new GameObject("Loading");
        l.loadingScreen.transform.SetParent(l.transform);
        l.backgroundImage = l.loadingScreen.AddComponent<Image>();
        l.loadingText = l.loadingScreen.AddComponent<Text>();
        l.backgrounds = new List<Sprite> { Spr() };
        l.texts = new List<string> { "Tip" };
        return l;
    }
    // The stand-in database has no failure mode: its tree is taken away while `during` runs.
    public static void WithoutTree(Action during)
    {
        // Root is a private static field of FirebaseDatabase, found by reflection; while it is
        // null, calls made inside `during` find no tree, and the saved tree is put back
        // afterwards.
        var root = typeof(FirebaseDatabase).GetField("Root", BindingFlags.Static | BindingFlags.NonPublic);
        var tree = root.GetValue(null);
        root.SetValue(null, null);
        during();
        root.SetValue(null, tree);
    }
    public static Sprite Spr() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());

    /// <summary>
    /// Builds a slot controller with the given prices in order, and a prefab panel with name, play
    /// count and price texts, a rating slider with maximum 5 and one image for each spawned panel
    /// to fill in.
    /// </summary>
    public static TrackSlotsController Slots(params int[] prices)
    {
        var c = Add<TrackSlotsController>();
        c.trackSlotsParent = new GameObject("Slots").transform;
        c.coinsText = c.gameObject.AddComponent<Text>();
        c.deleteWarningText = c.gameObject.AddComponent<Text>();
        c.deleteWarningText.text = "(NUM) plays lost";
        c.trackPricing = prices.ToList();
        c.defTrackSprite = Spr();
        var go = new GameObject("Slot");
        var p = go.AddComponent<TrackSlotPanel>();
        p.trackNameText = go.AddComponent<Text>(); p.playCountText = go.AddComponent<Text>(); p.trackPriceText = go.AddComponent<Text>();
        p.ratingSlider = go.AddComponent<Slider>(); p.ratingSlider.maxValue = 5;
        p.trackImages.Add(go.AddComponent<Image>());
        c.trackSotsPrefab = Engine.MakePrefab(go);
        return c;
    }
    // "name:price" of each slot, in order.
    public static string Describe(Transform parent) =>
        string.Join(",", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<TrackSlotPanel>()).Select(p => p.trackNameText.text + ":" + p.trackPriceText.text));
}

public class FirebaseRepoTests : GameTest
{
    [Fact]
    public void RetriveCompletedTrackInfo_PagesBothWaysHighestFirstWithinLimit()
    {
        var repo = Fb.Repo();
        // Five completed tracks get uploadTime 10 to 50, playCount 6 - i (5 down to 1) and rating
        // i % 3, giving t1=1, t2=2, t3=0, t4=1, t5=2; x exists only under info, so it must never
        // appear in a page.
        for (int i = 1; i <= 5; i++) Fb.Put("done/t" + i, Fb.Info("t" + i, time: i * 10, plays: 6 - i, rating: i % 3));
        Fb.Put("info/x", Fb.Info("x", time: 99));
        string got = null;
        repo.OnRecievedTrackInfo = l => got = string.Join(",", l.Select(t => t.trackId));
        // Runs one request, advances one frame for the reply, and returns the ids the callback
        // last reported.
        string Page(TracksSortMode m, int limit, TrackInfoItemHolder from, bool forward)
        {
            Engine.Run(() => repo.RetriveCompletedTrackInfo(m, limit, from, forward));
            Engine.Step();
            return got;
        }
        Assert.Equal("t5,t4", Page(TracksSortMode.latest, 2, null, true));
        // A start item is included: from t3 (time 30) forward gives t3,t2; from t2 (time 20)
        // backward gives the two items at or above 20, still listed highest first.
        Assert.Equal("t3,t2", Page(TracksSortMode.latest, 2, Fb.Info("t3", time: 30), true));
        Assert.Equal("t3,t2", Page(TracksSortMode.latest, 2, Fb.Info("t2", time: 20), false));
        // Backward with no start item takes the two lowest times, 20 and 10, but lists them
        // highest first.
        Assert.Equal("t2,t1", Page(TracksSortMode.latest, 2, null, false));
        // Plays are 5, 4 and 3 for t1, t2 and t3, so the three most played come in that order.
        Assert.Equal("t1,t2,t3", Page(TracksSortMode.plays, 3, null, true));
        // In ascending order the ratings are t3=0, t1=1, t4=1, t2=2, t5=2 with ties in key order,
        // so forward takes the top two as t5,t2 and backward the bottom two as t1,t3, each listed
        // highest first.
        Assert.Equal("t5,t2", Page(TracksSortMode.rating, 2, null, true));
        Assert.Equal("t1,t3", Page(TracksSortMode.rating, 2, null, false));
    }

    [Fact]
    public void UpdateTrackInfo_AddsVoteAndPlayKeepsBestStrokes()
    {
        var repo = Fb.Repo();
        var info = Fb.Info("t1", plays: 3.0012, rating: 5);
        // Start state: one vote of 5 stars, 3.0012 plays and no minimum stroke count stored.
        info.starsCount = 5; info.ratedCount = 1;
        Fb.Put("info/t1", info);
        // Each step is (vote, strokes, expected "stars rated minStrokes"): a vote of 4 makes 9
        // stars over 2 votes and 6 strokes sets the minimum; a vote of 0 adds no vote while 3
        // lowers the minimum; 5 makes 14 over 3 while 7 keeps 3; 0 and 0 change neither.
        var steps = new[] { (4, 6, "9 2 6"), (0, 3, "9 2 3"), (5, 7, "14 3 3"), (0, 0, "14 3 3") };
        for (int i = 0; i < steps.Length; i++)
        {
            var (rating, shots, want) = steps[i];
            Engine.Run(() => repo.UpdateTrackInfo("t1", rating, shots));
            Engine.RunFor(0.1f);
            var t = Fb.Get<TrackInfoItemHolder>("info/t1");
            Assert.Equal(want, $"{t.starsCount} {t.ratedCount} {t.minStrokes}");
            // The rating must be the average plus ratedCount / 1e9, e.g. 9 / 2 + 2e-9 =
            // 4.500000002 after the first step, compared to 12 decimals.
            Assert.Equal(t.starsCount / (double)t.ratedCount + t.ratedCount / 1e9, t.trackRating, 12);
            // Every call adds one whole play whatever the vote, taking the floor from 3 to 4, 5, 6
            // and 7, while the fraction stays between 1e-6 and 0.4, and the completed copy must
            // carry the same count.
            Assert.Equal(4 + i, Math.Floor(t.playCount));
            Assert.InRange(t.playCount % 1, 1e-6, 0.4);
            Assert.Equal(t.playCount, Fb.Get<TrackInfoItemHolder>("done/t1").playCount);
        }
    }

    [Fact]
    public void PushTrackInfo_CopiesOnlyCompleteTracksAndReportsEachOnce()
    {
        var repo = Fb.Repo();
        int ok = 0;
        Engine.Run(() =>
        {
            // a is still creating, so it must stay only under info; both pushes still report
            // success, giving ok = 2.
            repo.PushTrackInfo(Fb.Info("a", "creating"), () => ok++);
            repo.PushTrackInfo(Fb.Info("b"), () => ok++);
        });
        Engine.RunFor(0.1f);
        Assert.Equal(2, ok);
        Assert.Equal("creating", Fb.Get<TrackInfoItemHolder>("info/a").trackStatus);
        Assert.Null(Fb.Json("done/a"));
        Assert.Equal("b", Fb.Get<TrackInfoItemHolder>("done/b").trackId);
    }

    [Fact]
    public void DeleteTrackInfo_StopsAtFirstFailure()
    {
        var repo = Fb.Repo();
        // The same record under info, done and data shows which removals ran.
        foreach (var p in new[] { "info", "done", "data" }) Fb.Put(p + "/t1", Fb.Info("t1"));
        int ok = 0, failed = 0;
        // The tree is away for the one frame of the second removal.
        Engine.Run(() => repo.DeleteTrackInfo("t1", () => ok++, () => failed++));
        Fb.WithoutTree(() => Engine.Step());
        Engine.RunFor(0.1f);
        // Only the info record is gone: removal goes info, then done, then data, and the failed
        // done removal reports once, skipping data and the success callback.
        Assert.Equal((0, 1), (ok, failed));
        Assert.Null(Fb.Json("info/t1"));
        Assert.NotNull(Fb.Json("done/t1"));
        Assert.NotNull(Fb.Json("data/t1"));

        // A second call succeeds even though info is already absent, and this time data is removed
        // too.
        Engine.Run(() => repo.DeleteTrackInfo("t1", () => ok++, () => failed++));
        Engine.RunFor(0.1f);
        Assert.Equal((1, 1), (ok, failed));
        Assert.Null(Fb.Json("data/t1"));
    }

    [Fact]
    public void RetrieveAuthData_ReportsTheStoredUserOrTheFailedRead()
    {
        var repo = Fb.Repo();
        Fb.Put("auth/u1", new AuthData("u1", "Ace"));
        string got = null; int failed = 0;
        repo.OnAuthRetrieveSuccess = a => got = a.nickname;
        repo.OnAuthRetrieveFailed = () => failed++;
        Engine.Run(() => repo.RetrieveAuthData("u1"));
        Engine.Step();
        // The same read with the tree taken away must go to OnAuthRetrieveFailed and leave the
        // nickname from the first read in place.
        Fb.WithoutTree(() => { Engine.Run(() => repo.RetrieveAuthData("u1")); Engine.Step(); });
        Assert.Equal(("Ace", 1), (got, failed));
    }

    [Fact]
    public void TrackSlots_FreeUpToPurchasedCountThenOnePricedSlot()
    {
        var c = Fb.Slots(0, 0, 0, 50, 90);
        // With prices 0, 0, 0, 50, 90 and two extra slots, the test expects exactly two panels
        // with empty names, priced 0 and then 50.
        Engine.Run(() => c.AddExtraSlots(2));
        Assert.Equal(":0,:50", Fb.Describe(c.trackSlotsParent));
        // Made after the controllers, so that their OnDestroy at teardown still finds them.
        Fb.Handler();
        Engine.Run(() => CurrencySystem.Instance);
    }

    [Fact]
    public void TrackSlotPanel_PurchaseUnlocksOneSlotAndOffersTheNext()
    {
        Make<MoodScoreManager>();
        var c = Fb.Slots(0, 40, 60);
        Fb.Handler();
        Engine.Run(() => { CurrencySystem.Instance.AddMoney(100); c.AddExtraSlots(0); });
        Assert.Equal(":0,:40", Fb.Describe(c.trackSlotsParent));
        // Buying the 40 slot takes the balance from 100 to 60, turns that panel into a free one
        // and adds the next panel at price 60.
        Engine.Run(c.trackSlotsParent.GetChild(1).GetComponent<TrackSlotPanel>().PurchaseSlot);
        Assert.Equal(60f, CurrencySystem.Instance.Balance);
        Assert.Equal(":0,:0,:60", Fb.Describe(c.trackSlotsParent));
    }

    [Fact]
    public void TrackNameValidator_RejectsSymbolOnlyAndProfaneNames()
    {
        // Takes the first entry of the comma-separated BannedStrings resource, so the test works
        // with whatever words that list holds.
        string word = Resources.Load<TextAsset>("BannedStrings").text.Split(',')[0];
        var v = Make<TrackNameValidator>();
        Engine.Step();
        // A name made only of symbols and spaces counts as special characters; letters and digits
        // with a single # do not.
        Assert.True(v.ContainsSpecialCharacters("#!? "));
        Assert.False(v.ContainsSpecialCharacters("Loop #1"));
        // The banned word is upper-cased with dots between its letters (abc would become "My A.B.C
        // 2"), so the profanity check must see through case and those separators.
        Assert.True(v.ContainsProfanity("My " + string.Join(".", word.ToUpper().ToCharArray()) + " 2"));
        Assert.False(v.ContainsSpecialCharacters("Sunny Hills 2") || v.ContainsProfanity("Sunny Hills 2"));
    }
}
