/*
 * Tests for scene navigation, sound and music settings, toggles, small animated scenery and small
 * model classes. Scenes are registered by name with empty setups through Scenes, and some are also
 * set as build scenes so loads by index can be checked. Each test drives components through
 * Engine.Run and frame steps, then checks the active scene, PlayerPrefs, component state or values
 * that follow the clock. Private serialized fields are read and set through F by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DoozyUI;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class NavigationTests : GameTest
{
    static string Active => SceneManager.GetActiveScene().name;
    static Sprite Spr() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());
    /// <summary>
    /// 1000 samples at 1000 Hz make each clip last one second, which the music test relies on.
    /// </summary>
    static AudioClip Clip(string n) => AudioClip.Create(n, 1000, 1, 1000, false);
    /// <summary>
    /// Looks up a private instance field on the object's runtime type; with these flags GetField
    /// does not return private fields declared on a base class.
    /// </summary>
    static FieldInfo F(object o, string n) => o.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic);
    static void Scenes(params string[] names) { foreach (var s in names) Engine.RegisterScene(s, () => { }); }

    [Fact]
    public void Job47_Scenes_UIHelperLoadsThroughLoadingScreen()
    {
        Engine.SetBuildScenes("Boot", "MainMenu");
        Scenes("MainMenu", "Store_worlds");
        var l = Make<LoadingScreenManager>();
        l.loadingScreen = new GameObject("Loading");
        l.loadingScreen.transform.SetParent(l.transform);
        l.loadingScreen.SetActive(false);
        l.backgroundImage = l.loadingScreen.AddComponent<Image>();
        l.loadingText = l.loadingScreen.AddComponent<Text>();
        l.backgrounds = new List<Sprite> { Spr(), Spr() };
        l.texts = new List<string> { "Tip 1", "Tip 2" };
        // The pause button is expected to show and activate the UIElement named Level.
        var pause = Make<UIElement>();
        pause.elementName = "Level";
        pause.gameObject.SetActive(false);
        var ui = Make<UIHelper>();
        Engine.Step();

        Engine.Run(ui.PauseButton);
        Assert.True(pause.isVisible && pause.gameObject.activeSelf);
        Engine.Run(ui.EnableItemPLacement);
        Assert.True(GlobalSettings.Instance.CanPlaceItems);
        Engine.Run(ui.DisbaleItemPLacement);
        Assert.False(GlobalSettings.Instance.CanPlaceItems);
        // TestTrack has no assertion; the test only needs it to run without throwing.
        Engine.Run(ui.TestTrack);

        // Loading the store must restore timeScale from a paused 0 to 1, show the loading screen
        // with one of the two tips, and hide it once Store_worlds becomes active within one
        // second.
        Time.timeScale = 0;
        Engine.Run(ui.LoadStoreMenuScene);
        Assert.Equal(1, Time.timeScale);
        Assert.True(l.loadingScreen.activeSelf);
        Assert.Contains(l.loadingText.text, l.texts);
        Assert.True(Engine.RunUntil(() => Active == "Store_worlds", 1));
        Assert.False(l.loadingScreen.activeSelf);

        Engine.Run(() => Make<UIHelper>().LoadMainMenuScene());
        Assert.True(Engine.RunUntil(() => Active == "MainMenu", 1));
    }

    [Fact]
    public void SceneControllers_LoadByNameAndIndex_GameManagerStates()
    {
        Engine.SetBuildScenes("Boot", "MainMenu", "LevelSelection(Original)");
        Scenes("Boot", "MainMenu", "LevelSelection(Original)", "Store", "LevelSelection");
        // LoadStore takes a frame to switch to Store and stores LastScene as
        // LevelSelection(Original).
        Engine.Run(() => Make<SceneManagerController>().LoadStore());
        Engine.Step();
        Assert.Equal("Store", Active);
        Assert.Equal("LevelSelection(Original)", PlayerPrefs.GetString("LastScene"));

        var store = Make<StoreSceneManager>();
        store.LoadingScreen = new GameObject("Loading");
        store.LoadingScreen.SetActive(false);
        Engine.Step();
        // LoadPreviousScene shows the loading screen at once, and one frame later the scene saved
        // as LastScene is active.
        Engine.Run(store.LoadPreviousScene);
        Assert.True(store.LoadingScreen.activeSelf);
        Engine.Step();
        Assert.Equal("LevelSelection(Original)", Active);
        // Back from LevelSelection(Original) is expected to reach Boot, the first build scene.
        Engine.Run(() => Make<SceneManagerController>().Back());
        Engine.Step();
        Assert.Equal("Boot", Active);

        var states = new List<string>();
        GameManager.EnterState h = states.Add;
        // A state entered before subscribing must not reach the handler, so only Play is recorded.
        GameManager.enterState("Ignored");
        GameManager.onEnterState += h;
        // The handler is removed in finally so the static event does not keep this test's list
        // after it ends.
        try { GameManager.enterState("Play"); } finally { GameManager.onEnterState -= h; }
        Assert.Equal(new[] { "Play" }, states);
    }

    [Fact]
    public void Job48_Sound_SwitchAllSourcesSavedAndSfxPlays()
    {
        var sm = Make<TownBuilder_SoundManager>();
        sm.audioSource = sm.gameObject.AddComponent<AudioSource>();
        Engine.Step();
        // The pitch is expected to be picked between 0.8 and 1.2.
        Engine.Run(() => sm.PlaySound(Clip("click"), 0.8f, 1.2f));
        Assert.True(sm.audioSource.isPlaying);
        Assert.InRange(sm.audioSource.pitch, 0.8f, 1.2f);
        Engine.Run(sm.StopSound);
        Assert.False(sm.audioSource.isPlaying);

        var other = Make<AudioSource>();
        var t = Make<ToggleSound>();
        t.soundImage = t.gameObject.AddComponent<Image>();
        t.soundOn = Spr();
        t.soundOff = Spr();
        Engine.Step();
        // With nothing saved the toggle starts with sound on and stores 1.
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        Engine.Run(t.SwitchSound);
        // SwitchSound disables every AudioSource present, not only the sound manager's, shows the
        // off sprite and saves 0.
        Assert.False(sm.audioSource.enabled || other.enabled);
        Assert.Same(t.soundOff, t.soundImage.sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));

        var later = Make<AudioSource>();
        // A toggle created after the switch reads the saved 0 at start-up and disables a source it
        // did not see before.
        Make<ToggleSound>().soundImage = later.gameObject.AddComponent<Image>();
        Engine.Step();
        Assert.False(later.enabled);
    }

    [Fact]
    public void ToggleScript_StartsOnWithoutSaveKeepsTheChoiceAndIgnoresTapsWhenButtonNotReady()
    {
        toggleScript Toggle(List<bool> got, bool serialized)
        {
            var ts = Make<toggleScript>();
            new GameObject("Icon").AddComponent<Image>().transform.SetParent(ts.transform);
            ts.buttonToToggle = ts.gameObject.AddComponent<ButtonBehaviour>();
            ((toggleScript.ToggleEvent)F(ts, "eventToToggle").GetValue(ts)).AddListener(got.Add);
            F(ts, "SaveTag").SetValue(ts, "Music");
            F(ts, "toggleValue").SetValue(ts, serialized);
            Engine.Step();
            return ts;
        }
        var got = new List<bool>();
        // With nothing saved under Music, start-up raises true even though the serialized value is
        // false; the tap then raises false and hides the icon.
        var ts = Toggle(got, false);
        Engine.Run(ts.Toggle);
        Assert.Equal(new[] { true, false }, got);
        Assert.False(ts.transform.GetChild(0).GetComponent<Image>().enabled);
        // With the button component disabled, a tap raises nothing.
        ts.buttonToToggle.enabled = false;
        Engine.Run(ts.Toggle);
        Assert.Equal(2, got.Count);
        // A second toggle on the same SaveTag starts from the saved false even though its
        // serialized value is true.
        var again = Toggle(got, true);
        Assert.False(again.transform.GetChild(0).GetComponent<Image>().enabled || got[2]);
    }

    [Fact]
    public void Music_PlaylistMovesToAnotherTrackKeepsAllAndSurvivesLoads()
    {
        Scenes("Next");
        var m = Make<BackGroundMusicController>();
        m.gameObject.AddComponent<AudioSource>();
        m.Tracks = new List<AudioClip> { Clip("a"), Clip("b") };
        // A second controller must be destroyed within a frame, leaving m as the only one.
        var copy = Make<BackGroundMusicController>("Copy");
        copy.gameObject.AddComponent<AudioSource>();
        copy.Tracks = m.Tracks;
        Engine.Step();
        Assert.True(copy == null);
        var first = m.currentSelectedTrack;
        // The clips last 1 s, so after 1.1 s play has moved to the other track; after the scene
        // load and another second it is back on the first, both tracks are kept and the source is
        // still playing.
        Engine.RunFor(1.1f);
        Assert.NotSame(first, m.currentSelectedTrack);
        Engine.LoadScene("Next");
        Engine.RunFor(1f);
        Assert.Same(first, m.currentSelectedTrack);
        Assert.Equal(2, m.Tracks.Count);
        Assert.True(m.GetComponent<AudioSource>().isPlaying);
        // With a one-track list, play stays on that track and is still going after 2.5 s.
        m.Tracks = new List<AudioClip> { first };
        Engine.RunFor(2.5f);
        Assert.Same(first, m.currentSelectedTrack);
        Assert.True(m.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Job49_MovingScenery_AnimatesSpawnsAndExpires()
    {
        var ip = Make<ImagePlayer>();
        ip.image = ip.gameObject.AddComponent<Image>();
        ip.sprites = new[] { Spr(), Spr() };
        // One frame per second over two sprites: sprite 1 shows at 1.5 s and sprite 0 again at 2.5
        // s.
        ip.frameRate = 1;
        ip.IsRepeatable = true;
        var swing = Make<SwingScript>();
        // A swing of 30 degrees on z with T 1; the check expects z = 30 · sin(timeSinceLevelLoad).
        F(swing, "rotation").SetValue(swing, new Vector3(0, 0, 30));
        F(swing, "T").SetValue(swing, 1f);
        var bob = Make<CPC_DEMO_UpDown>();
        bob.transform.position = new Vector3(0, 1, 0);
        // The bob expects y = 1 + 2 · sin(time), its start height plus height times the sine.
        bob.height = 2;
        bob.speed = 1;
        var gen = Make<CarObstacleGenerator>();
        gen.StartPos = new GameObject("Start").transform;
        gen.StartPos.position = new Vector3(5, 0, 0);
        gen.cars = new GameObject[2];
        // Each car prefab gets a Rigidbody so spawned cars can be counted; none exists at 1.5 s
        // and exactly one at 2.5 s, placed at StartPos.
        for (int i = 0; i < 2; i++) (gen.cars[i] = Engine.MakePrefab(new GameObject("Car" + i))).AddComponent<Rigidbody>();
        var d = Make<TimedObjectDestructor>();
        // With m_DetachChildren set, the destructor is gone by 1.5 s while its child Debris
        // survives with no parent.
        F(d, "m_DetachChildren").SetValue(d, true);
        var debris = new GameObject("Debris");
        debris.transform.SetParent(d.transform);
        var label = new GameObject("Label").AddComponent<Text>();
        // The label must take the name of its parent, Hole 3.
        label.gameObject.AddComponent<UI_ApplyParentName>();
        label.transform.SetParent(new GameObject("Hole 3").transform);

        Engine.Step();
        Engine.RunFor(1.5f);
        Assert.Same(ip.sprites[1], ip.image.sprite);
        Assert.Equal(30 * Mathf.Sin(Time.timeSinceLevelLoad), swing.transform.localEulerAngles.z, 2);
        Assert.Equal(1 + 2 * Mathf.Sin(Time.time), bob.transform.position.y, 3);
        Assert.True(d == null);
        Assert.True(debris != null && debris.transform.parent == null);
        Assert.Equal("Hole 3", label.text);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Rigidbody>());

        Engine.RunFor(1f);
        Assert.Same(ip.sprites[0], ip.image.sprite);
        var cars = UnityEngine.Object.FindObjectsOfType<Rigidbody>();
        Assert.Single(cars);
        Assert.Equal(gen.StartPos.position, cars[0].transform.position);
    }

    [Fact]
    public async System.Threading.Tasks.Task Job50_SmallModels_SlotItemColorPathAndMoreGames()
    {
        var slot = Make<Slot>();
        slot.UnlockSlot();
        slot.OccupySlot(7);
        Assert.True(slot.IsOccupied && slot.TrackId == 7);
        // Removing the track keeps the slot unlocked and resets TrackId to 0.
        slot.RemoveTrack();
        Assert.True(slot.IsUnlocked && !slot.IsOccupied && slot.TrackId == 0);

        Engine.Run(() => Make<Item>("RedBall").UnlockMe());
        // The key is the item's object name followed by Unlocked.
        Assert.Equal("Unlock", PlayerPrefs.GetString("RedBallUnlocked"));

        var c = new Color(0.1f, 0.2f, 0.3f, 0.4f);
        // C_Color converts to and from Color implicitly, and a JsonUtility round trip must give
        // back the same four channels exactly.
        C_Color cc = c;
        Color back = JsonUtility.FromJson<C_Color>(JsonUtility.ToJson(cc));
        Assert.Equal(c, back);

        var root = FirebaseDatabase.DefaultInstance.RootReference;
        var path = ScriptableObject.CreateInstance<FirebasePath>();
        path.DbVersion = "v2";
        path.BasePath = "minigolf";
        path.ObjectTypeName = "track";
        // IsPlural adds an s to the type name: tracks when true and track when false, both under
        // v2/minigolf.
        path.IsPlural = true;
        await path.GetReferenceFromRoot(root).SetRawJsonValueAsync("1");
        path.IsPlural = false;
        await path.GetReferenceFromRoot(root).SetRawJsonValueAsync("2");
        Assert.Equal("1", (await root.Child("v2/minigolf/tracks").GetValueAsync()).GetRawJsonValue());
        Assert.Equal("2", (await root.Child("v2/minigolf/track").GetValueAsync()).GetRawJsonValue());

        var log = new StringWriter();
        var stdout = Console.Out;
        // Console output is captured to check what the click writes, and restored in finally even
        // if the click throws.
        Console.SetOut(log);
        try { Engine.Run(() => Make<MoreGames>().ClickedMoreGames()); } finally { Console.SetOut(stdout); }
        Assert.Contains("play.google.com/store/apps/developer", log.ToString());
    }
}
