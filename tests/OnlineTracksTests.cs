/*
 * Tests of the online track features: sign-in and accounts, the player's track slots, downloading,
 * uploading, browsing, rating, locally saved tracks, the live feed, the demo user and remote
 * config defaults. Each test builds its components with Make or the Fb helpers and seeds database
 * nodes under info/, data/ and done/. It then advances frames with Engine.Run, Step or RunFor and
 * reads the results back from UI fields, PlayerPrefs or the stored JSON. Most tests call
 * Fb.Handler, and those that need an owner call Fb.SignIn to get the user id they later compare
 * against stored tracks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Storage;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTracksTests : GameTest
{
    /// <summary>
    /// Adds the auth view through Fb.Add and puts the email, password and status fields on the
    /// view's own game object, so a test can type into them and read the status without any scene
    /// UI.
    /// </summary>
    static T View<T>() where T : FirebaseAuthView
    {
        var v = Fb.Add<T>();
        v.EmailAddress = v.gameObject.AddComponent<InputField>();
        v.Password = v.gameObject.AddComponent<InputField>();
        v.StatusText = v.gameObject.AddComponent<Text>();
        return v;
    }

    /// <summary>
    /// The startup object starts disabled and inactive so that Job38 can tell whether loading
    /// finished: it is expected to become active only once the track's info node exists.
    /// </summary>
    static TestTrack Tester()
    {
        var t = Make<TestTrack>();
        t.uiParent = new GameObject("UI");
        t.cam = new GameObject("Cam");
        t.startupObject = Make<CreatorEx>();
        t.startupObject.enabled = false;
        t.startupObject.gameObject.SetActive(false);
        return t;
    }

    /// <summary>
    /// Each piece name becomes one item at unit scale with PosZ = index * 4, so Track("t1",
    /// "StartPiece", "HolePiece") puts StartPiece at z 0 and HolePiece at z 4, which Job38 checks
    /// after loading.
    /// </summary>
    static ItemHolder Track(string id, params string[] pieces) =>
        new ItemHolder { trackId = id, data = pieces.Select((n, i) => new JTownItem { Name = n, PosZ = i * 4, ScaleX = 1, ScaleY = 1, ScaleZ = 1 }).ToList() };

    [Fact]
    public void Job36_Accounts_AutoSignInCreateAccountAndBadLogin()
    {
        Fb.Handler();
        // Auto sign-in is switched on before PlayGamesManager is made, so the 2.2 second run is
        // expected to end with a current user, a user image sprite and the Google status text.
        PlayerPrefs.SetInt("AutoSignIn", 1);
        var pgm = Make<PlayGamesManager>();
        var create = View<FbAuthCreation>();
        create.Nickname = create.gameObject.AddComponent<InputField>();
        var login = View<FbAuthLogin>();
        Engine.RunFor(2.2f);
        Assert.NotNull(FirebaseAuth.DefaultInstance.CurrentUser);
        Assert.NotNull(pgm.UserImageSprite);
        Assert.Equal("Signed in with Google", login.StatusText.text);

        // Creating the account is also expected to store the nickname under auth/ plus the new
        // current user's id.
        create.Nickname.text = "Ace"; create.EmailAddress.text = "ace@golf.test"; create.Password.text = "secret1";
        Engine.Run(create.CreateNewUserButtonPressed);
        Engine.RunFor(0.1f);
        Assert.Equal("Account created for ace@golf.test", create.StatusText.text);
        Assert.Equal("Ace", Fb.Get<AuthData>("auth/" + FirebaseAuth.DefaultInstance.CurrentUser.UserId).nickname);

        // The same email with a different password must be rejected, and the login view shows the
        // invalid-password message.
        login.EmailAddress.text = "ace@golf.test"; login.Password.text = "wrong12";
        Engine.Run(login.LoginButtonPressed);
        Engine.RunFor(0.1f);
        Assert.Equal("The password is invalid.", login.StatusText.text);
    }

    [Fact]
    public void Job37_TrackSlots_ListPlayDeleteAndCreate()
    {
        // The 200 given here shows up again as the last, unbought slot in the Describe string,
        // ":200".
        var c = Fb.Slots(100, 200);
        Fb.Handler();
        string uid = Fb.SignIn();
        Fb.Put("info/t1", Fb.Info("t1", time: 2, user: uid));
        // The 7 passed for t2 is the play count that the delete warning later reports as "7 plays
        // lost".
        Fb.Put("info/t2", Fb.Info("t2", "creating", 1, 7, user: uid));
        // Only t1 gets a stored image, so slot 0 (t2) keeps the default sprite and slot 1 (t1)
        // gets a downloaded one.
        FirebaseStorage.DefaultInstance.GetReference("TrackImages/t1.jpg").PutBytesAsync(new Texture2D(8, 8).EncodeToJPG());
        var getCoins = Fb.El("GetCoinsPanel", "TrackSlots");
        Make<PlayGamesManager>();
        Fb.Loading();
        Engine.RunFor(0.5f);
        // The expected order is t2 then t1, followed by one empty slot and one slot that still has
        // to be bought.
        Assert.Equal("t2:0,t1:0,:0,:200", Fb.Describe(c.trackSlotsParent));
        TrackSlotPanel Slot(int i) => c.trackSlotsParent.GetChild(i).GetComponent<TrackSlotPanel>();
        Assert.Same(c.defTrackSprite, Slot(0).trackImages[0].sprite);
        Assert.NotSame(c.defTrackSprite, Slot(1).trackImages[0].sprite);
        // Repopulating must rebuild the same slots rather than add to them, so the description
        // stays unchanged.
        Engine.Run(c.RepopulateSlots);
        Engine.RunFor(0.3f);
        Assert.Equal("t2:0,t1:0,:0,:200", Fb.Describe(c.trackSlotsParent));
        Engine.Run(Slot(1).PlayTrack);
        // Playing a stored track opens it in player mode, with its id saved in PlayerPrefs for the
        // next scene.
        Assert.Equal("player t1", PlayerPrefs.GetString("TrackOpenMode") + " " + PlayerPrefs.GetString("TrackToLoad"));

        // Slot 3 is the unbought slot, and pressing purchase on it is expected to show the coins
        // panel found by element name and category.
        Engine.Run(Slot(3).PurchaseSlot);
        Assert.True(getCoins.isVisible);

        // Deleting first shows a warning with the play count. ForceDeleteTrackInfo then removes
        // info/t2, and the remaining slots shift up so t1 becomes slot 0.
        Engine.Run(Slot(0).DeleteTrack);
        Assert.Equal("7 plays lost", c.deleteWarningText.text);
        Engine.Run(c.ForceDeleteTrackInfo);
        Engine.RunFor(0.5f);
        Assert.Null(Fb.Json("info/t2"));
        Assert.Equal("t1:0,:0,:0,:200", Fb.Describe(c.trackSlotsParent));

        // After the deletion, slot 1 is empty. Playing it starts a new track in creator mode under
        // a new id, with an info node in status "creating" and a data node.
        Engine.Run(Slot(1).PlayTrack);
        Engine.RunFor(0.1f);
        string id = PlayerPrefs.GetString("TrackToLoad");
        Assert.Equal("creator creating", PlayerPrefs.GetString("TrackOpenMode") + " " + Fb.Get<TrackInfoItemHolder>("info/" + id).trackStatus);
        Assert.NotNull(Fb.Json("data/" + id));
    }

    [Fact]
    public void Job38_TrackDownloader_PlayerModeLoadsItemsShowsErrorThenRetries()
    {
        Fb.Handler();
        var list = Make<TownBuilder_PrefabList>();
        // The prefab names match the piece names written by Track, so the loader can build each
        // item from its name.
        list.PrefabList = new List<GameObject> { Engine.MakePrefab(new GameObject("StartPiece", typeof(TownBuilder_Item))), Engine.MakePrefab(new GameObject("HolePiece", typeof(TownBuilder_Item))) };
        var save = Make<TownBuilder_Json_SaveSystem>();
        var test = Tester();
        // Only data/t1 is stored at first and info/t1 is not, so the first load is expected to
        // place the pieces but show this error and leave the startup object inactive.
        var error = Fb.El("LoadingErrorMessage", "TownBuilder");
        Fb.Put("data/t1", Track("t1", "StartPiece", "HolePiece"));
        PlayerPrefs.SetString("TrackOpenMode", "player");
        PlayerPrefs.SetString("TrackToLoad", "t1");
        var dl = Make<TrackDownloader>();
        Engine.RunFor(1.2f);
        Assert.Equal(4, GameObject.Find("HolePiece").transform.position.z);
        Assert.True(error.isVisible);
        Assert.False(test.startupObject.gameObject.activeSelf);

        // Once the info node exists, a retry is expected to finish: the save system holds the
        // track name, the startup object turns on and the UI parent is hidden.
        Fb.Put("info/t1", Fb.Info("t1"));
        Engine.Run(dl.RetryTrackDownload);
        Engine.RunFor(0.1f);
        Assert.Equal("t1", save.trackInfoItemHolder.trackName);
        Assert.True(test.startupObject.gameObject.activeSelf);
        Assert.False(test.uiParent.activeSelf);
    }

    [Fact]
    public void Job39_Upload_BadNameRefusedThenDataInfoAndImageStored()
    {
        Fb.Handler();
        string uid = Fb.SignIn();
        // The track id on the save system's item holder decides the data/t1 and done/t1 paths the
        // upload writes to.
        Make<TownBuilder_Json_SaveSystem>().itemHolder.trackId = "t1";
        Make<TownBuilder_Item>("StartPiece");
        Make<TownBuilder_Item>("HolePiece");
        // With the validator forced to valid, the track name is the only thing that can refuse the
        // upload.
        Make<TrackValidator>().IsValidTrack = true;
        Fb.Put("info/t1", Fb.Info("t1", "creating"));
        var up = Make<TrackUploadController>();
        up.trackScreenShot = Make<TrackScreenShot>();
        up.trackScreenShot.screenShotSizeRef = (RectTransform)new GameObject("Frame", typeof(RectTransform)).transform;
        up.nameValidator = Make<TrackNameValidator>();
        up.trackNameInput = up.gameObject.AddComponent<InputField>();
        var badName = Fb.El("TrackNameErrorMessage", "TownBuilder");
        var done = Fb.El("UploadSuccessMessage", "TownBuilder");
        var uploader = Make<TestUploader>();
        Engine.Step();

        // A name of only punctuation is expected to be refused, showing the name error and writing
        // nothing to data/t1.
        up.trackNameInput.text = "?!";
        Engine.Run(uploader.ShowUploadPanel);
        Engine.RunFor(0.5f);
        Assert.True(badName.isVisible);
        Assert.Null(Fb.Json("data/t1"));

        // A valid name stores the data with the signed-in user's id and both scene items, moves
        // the info under done/ with status "complete", and uploads a screenshot to
        // TrackImages/t1.jpg.
        up.trackNameInput.text = "Loop Hills";
        Engine.Run(uploader.ShowUploadPanel);
        Engine.RunFor(0.5f);
        Assert.True(done.isVisible);
        var data = Fb.Get<ItemHolder>("data/t1");
        Assert.Equal(uid, data.UserId);
        Assert.Equal(new[] { "HolePiece", "StartPiece" }, data.data.Select(d => d.Name).OrderBy(n => n));
        var info = Fb.Get<TrackInfoItemHolder>("done/t1");
        Assert.Equal("Loop Hills complete", info.trackName + " " + info.trackStatus);
        // 1 << 20 caps the download at 1,048,576 bytes.
        Assert.NotEmpty(FirebaseStorage.DefaultInstance.GetReference("TrackImages/t1.jpg").GetBytesAsync(1 << 20).Result);
    }

    [Fact]
    public void Job40_Browse_PagesSortsAndPlaysTrack()
    {
        // Track ti gets time i and 6 - i plays, so t5 is the newest with 1 play and t1 is the
        // oldest with 5 plays. Sorting by time shows t5 first, and sorting by plays shows t1
        // first.
        for (int i = 1; i <= 5; i++) Fb.Put("done/t" + i, Fb.Info("t" + i, time: i, plays: 6 - i));
        // Registering an empty TownBuilder scene lets PlayTrack's scene load complete inside the
        // test engine.
        Engine.RegisterScene("TownBuilder", () => { });
        Fb.Loading();
        var s = Make<TrackSelectionController>();
        Fb.Handler();
        // With two per page, the five tracks split into pages of 2, 2 and 1, so page 3 holds only
        // t1.
        s.itemsPerPage = 2;
        s.trackPanelsParent = new GameObject("Panels").transform;
        s.nextPageButton = s.gameObject.AddComponent<Button>();
        s.previousPageButton = s.gameObject.AddComponent<Button>();
        s.pageNoText = s.gameObject.AddComponent<Text>();
        var go = new GameObject("Panel");
        var p = go.AddComponent<TrackInfoPanel>();
        p.trackNameText = go.AddComponent<Text>(); p.playCountText = go.AddComponent<Text>(); p.madeByText = go.AddComponent<Text>();
        p.ratingSlider = go.AddComponent<Slider>(); p.trackImage = go.AddComponent<Image>();
        s.trackinfoPanelPrefab = Engine.MakePrefab(go);
        TrackInfoPanel[] Panels() => s.trackPanelsParent.GetComponentsInChildren<TrackInfoPanel>();
        // Runs the action, waits 0.2 seconds for the panels to rebuild, and returns the shown ids
        // plus the page number text, for example "t5,t4 1".
        string Page(Action act) { Engine.Run(act); Engine.RunFor(0.2f); return string.Join(",", Panels().Select(x => x.TrackId)) + " " + s.pageNoText.text; }

        Assert.Equal("t5,t4 1", Page(() => { }));
        Assert.True(s.nextPageButton.interactable && !s.previousPageButton.interactable);
        Assert.Equal("t3,t2 2", Page(s.LoadNexPage));
        Assert.Equal("t1 3", Page(s.LoadNexPage));
        Assert.True(!s.nextPageButton.interactable && s.previousPageButton.interactable);
        Assert.Equal("t3,t2 2", Page(s.LoadPreviousPage));
        Assert.Equal("t5,t4 1", Page(s.LoadPreviousPage));
        // Changing the sort mode is expected to go back to page 1 and order the tracks by plays.
        Assert.Equal("t1,t2 1", Page(s.SetSortModeToPlays));

        Engine.Run(Panels()[0].PlayTrack);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "TownBuilder", 3));
        Assert.Equal("player t1", PlayerPrefs.GetString("TrackOpenMode") + " " + PlayerPrefs.GetString("TrackToLoad"));
    }

    [Fact]
    public void Job41_Rate_SubmitTrackRatingUpdatesStoredInfo()
    {
        UIHelper ui = null;
        // This callback builds the scene's components when TownBuilder loads, and keeps the
        // UIHelper so the test can use it after the load.
        Engine.RegisterScene("TownBuilder", () =>
        {
            Fb.Handler();
            Make<TownBuilder_Json_SaveSystem>().itemHolder.trackId = "t1";
            // The stroke count of 3 is expected to end up as the stored minStrokes.
            Make<GameScript>().currentNumberOfStrokes = 3;
            var up = Make<TrackUploadController>();
            up.trackScreenShot = Make<TrackScreenShot>();
            up.ratingSlider = up.gameObject.AddComponent<Slider>();
            up.ratingSlider.maxValue = 5;
            // Slider value 4 out of a maximum of 5 becomes the submitted rating.
            up.ratingSlider.value = 4;
            ui = Make<UIHelper>();
        });
        Fb.Put("info/t1", Fb.Info("t1"));
        Engine.LoadScene("TownBuilder");
        Engine.Run(ui.SubmitTrackRating);
        Engine.RunFor(0.1f);
        var info = Fb.Get<TrackInfoItemHolder>("done/t1");
        // xUnit rounds both values to 12 decimal places before comparing, so the stored rating
        // must match this value to that precision.
        Assert.Equal(4.000000001, info.trackRating, 12);
        Assert.Equal(3, info.minStrokes);
        // Flooring allows a fractional play count, but it must lie in [1, 2).
        Assert.Equal(1, Math.Floor(info.playCount));
    }

    [Fact]
    public void Job42_LocalTracks_RemoteFirstThenDemoAndOwnTrackSavedLocally()
    {
        Fb.Handler();
        Make<FirebaseAuthHandler>();
        string uid = Fb.SignIn();
        // r1 belongs to the signed-in user and r2 to someone else, so only r1 is expected in the
        // loaded list.
        Fb.Put("data/r1", new ItemHolder { trackId = "r1", UserId = uid });
        Fb.Put("data/r2", new ItemHolder { trackId = "r2", UserId = "other" });
        var demo = Make<DemoTrackBuilder>();
        Engine.RunFor(0.1f);
        var h = SaveAndLoadHandler.Instance;
        Assert.Equal("r1", Assert.Single(h.Tracks).trackId);

        // The demo upsert, the own save and the reload run in one engine call. Afterwards the list
        // is expected to hold only demotrack with two pieces and mine with one, while both are
        // also written under data/ and demotrack gets the signed-in user's id.
        Engine.Run(() =>
        {
            demo.ReadInTrackAndUpsert();
            h.SaveTrack(Track("mine", "StartPiece"));
            h.LoadAllTracks();
        });
        Assert.Equal("demotrack:2 mine:1", string.Join(" ", h.Tracks.OrderBy(t => t.trackId).Select(t => t.trackId + ":" + t.data.Count)));
        Assert.Equal(uid, Fb.Get<ItemHolder>("data/demotrack").UserId);
        Assert.NotNull(Fb.Json("data/mine"));
    }

    [Fact]
    public void Job43_LiveFeed_ExistingAndNewTracksReachReceiver()
    {
        // Track a exists before the listener starts and b is added later, so the receiver must get
        // both the existing node and a new one.
        Fb.Put("data/a", Track("a"));
        var listener = Make<MiniGolfFirebaseListener>();
        listener.Path = Fb.Path("data");
        var receiver = Make<TrackReceiver>();
        receiver.IncomingTracksHolder = listener.gameObject;
        Engine.Step();
        // SpinWait.SpinUntil polls in real time for up to 5000 ms instead of stepping the engine,
        // so the receiver's list has to fill while no frames are run.
        Assert.True(SpinWait.SpinUntil(() => receiver.Tracks.Count == 1, 5000));
        Fb.Put("data/b", Track("b", "HolePiece"));
        Assert.True(SpinWait.SpinUntil(() => receiver.Tracks.Count == 2, 5000));
        Assert.Equal(new[] { "a", "b" }, receiver.Tracks.Select(t => t.trackId).OrderBy(x => x));
        // Narrowing the path to one node makes RetrieveAll return that single holder.
        listener.Path = Fb.Path("data/b");
        Assert.Equal("b", listener.RetrieveAll().Result.trackId);
    }

    [Fact]
    public void Job44_DemoUser_WrittenAtStart()
    {
        Make<FirebaseDatabaseHandler>();
        Engine.Step();
        // The handler is expected to have written the demo user at users/demouser by the first
        // step, so the test reads the raw JSON straight from the default database.
        var u = JsonUtility.FromJson<FirebaseDatabaseHandler.User>(FirebaseDatabase.DefaultInstance.RootReference.Child("users/demouser").GetValueAsync().Result.GetRawJsonValue());
        Assert.Equal("Demo Player player@example.com", u.username + " " + u.email);
    }

    [Fact]
    public void Job45_RemoteConfig_DefaultsReadThroughGetters()
    {
        // The "lives" entry sets no type and relies on the type field's default, while the other
        // three set theirs explicitly.
        var m = Make<RemoteConfigManager>();
        m.defaultConfig = new List<RemoteConfigParameter>
        {
            new RemoteConfigParameter { key = "lives", intValue = 3 },
            new RemoteConfigParameter { key = "speed", type = RemoteConfigParameter.ParamType.floatType, floatValue = 1.5f },
            new RemoteConfigParameter { key = "title", type = RemoteConfigParameter.ParamType.stringType, stringValue = "Golf" },
            new RemoteConfigParameter { key = "ads", type = RemoteConfigParameter.ParamType.boolType, boolValue = "true" },
        };
        bool? activated = null;
        m.OnFetchActivated += a => activated = a;
        Engine.RunFor(0.1f);
        Assert.Equal((3, 1.5f, "Golf", true), (m.GetInt("lives"), m.GetFloat("speed"), m.GetString("title"), m.GetBool("ads")));
        // Within the 0.1 second run, the fetch is expected to report that nothing was activated,
        // while all four getters still return the defaults.
        Assert.False(activated);
    }
}
