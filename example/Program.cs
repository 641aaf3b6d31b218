/*
 * Runs a scripted end-to-end pass of the track creator: it builds prefabs in code, registers
 * builders for three scenes, boots the persistent managers, then signs in, creates a track, places
 * a start and a hole piece, test-plays, uploads, reopens the published track, plays it and rates
 * it. The prefabs made at the top are captured by the scene lambdas, so they must exist before any
 * scene loads. After each stage the script polls the scene or reads the Realtime Database under
 * v1/minigolf and throws at the first unmet check. The track id read in stage one links every
 * later query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Storage;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Engine.Reset();
// One blank sprite serves as the default track image in both menus and as the only loading
// background.
Sprite icon = Icon("Track");
// Piece gives both a 2×0.5×2 BoxCollider and a TownBuilder_Item; the start piece's
// StartTrackTagger is what CreatorEx searches for when it places the ball.
GameObject startPiece = Piece("StartPiece", typeof(StartTrackTagger)), holePiece = Piece("HolePiece", typeof(HoleTagger), typeof(VictoryTrigger));
var hole = holePiece.GetComponent<BoxCollider>();
// The hole's collider becomes a trigger and grows to 3 units tall, against the 0.5 height set by
// Piece.
hole.isTrigger = true;
hole.size = new Vector3(2, 3, 2);

// Image, Button and Text sit on the root, so IconToSwitch and TitleLabel refer to components of
// the button itself; the other fields point at named children.
var button = Prefab("ItemButton", typeof(Image), typeof(Button), typeof(ButtonBehaviour), typeof(Text)).AddComponent<TownBuilder_ItemButton>();
button.IconToSwitch = button.GetComponent<Image>();
button.TitleLabel = button.GetComponent<Text>();
button.LockedWindow = Go("Locked", button.transform);
button.ComingSoon = Go("ComingSoon", button.transform);
button.CoinCostLabel = Add<Text>("Cost", button.transform);
// The cost window is the cost label's own object, so hiding one hides the other.
button.CostWindow = button.CoinCostLabel.gameObject;
button.InStockText = Add<Text>("InStock", button.transform);
button.InStockWindow = button.InStockText.gameObject;

// Stage one later reads child 0 of trackSlotsParent as a TrackSlotPanel, so listed slots are
// expected to be built from this prefab.
var slot = Prefab("TrackSlot").AddComponent<TrackSlotPanel>();
slot.trackNameText = Add<Text>("Name", slot.transform);
slot.playCountText = Add<Text>("Plays", slot.transform);
slot.ratingSlider = Add<Slider>("Rating", slot.transform);
slot.trackPriceText = Add<Text>("Price", slot.transform);

var infoPanel = Prefab("TrackInfo").AddComponent<TrackInfoPanel>();
infoPanel.trackNameText = Add<Text>("Name", infoPanel.transform);
infoPanel.playCountText = Add<Text>("Plays", infoPanel.transform);
infoPanel.madeByText = Add<Text>("MadeBy", infoPanel.transform);
infoPanel.ratingSlider = Add<Slider>("Rating", infoPanel.transform);
infoPanel.trackImage = Add<Image>("Image", infoPanel.transform);

var gameScript = Prefab("GameScript").AddComponent<GameScript>();
// The level allows 10 shots, while PlayToHole gives up after 5.
gameScript.shotsAllowed = 10;
var ball = Prefab("Ball", typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource)).AddComponent<BallScript>();
// The ball gets drag 1 and a 0.25 radius; CreatorEx later spawns it 0.75 above the start piece.
ball.GetComponent<Rigidbody>().drag = 1;
ball.GetComponent<SphereCollider>().radius = 0.25f;
ball.ballPower = 10;
ball.AimingObject = Prefab("Aimer");

// Each builder is registered under the exact scene name that Scene() is compared against in the
// waits below.
Engine.RegisterScene("TrackSlotsMenu_worlds", () =>
{
    var c = Add<TrackSlotsController>("TrackSlots");
    c.trackSlotsParent = Go("Content", c.transform).transform;
    c.deleteWarningText = Add<Text>("DeleteWarning", c.transform);
    c.coinsText = Add<Text>("Coins", c.transform);
    c.trackSotsPrefab = slot.gameObject;
    c.defTrackSprite = icon;
    c.trackPricing = new List<int> { 0, 500 };
});

Engine.RegisterScene("TrackSelection_worlds", () =>
{
    var c = Add<TrackSelectionController>("TrackSelection");
    c.trackPanelsParent = Go("Content", c.transform).transform;
    c.nextPageButton = Add<Button>("Next", c.transform);
    c.previousPageButton = Add<Button>("Previous", c.transform);
    c.pageNoText = Add<Text>("Page", c.transform);
    c.trackinfoPanelPrefab = infoPanel.gameObject;
    c.defTrackSprite = icon;
});

Engine.RegisterScene("TownBuilder", () =>
{
    // Placed 20 units up and pitched 90° about X, the camera looks straight down; the MainCamera
    // tag lets Camera.main find it for OnScreen and the selection menu.
    var cam = Go("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(RayCatcher));
    cam.tag = "MainCamera";
    cam.transform.position = new Vector3(0, 20, 0);
    cam.transform.rotation = Quaternion.Euler(90, 0, 0);
    // The 40×1×40 box centred at y = -0.5 has its top face at y = 0, the height the pieces are
    // dragged across.
    var ground = Go("Ground", null, typeof(BoxCollider));
    ground.tag = "PlaceableArea";
    ground.transform.position = new Vector3(0, -0.5f, 0);
    ground.GetComponent<BoxCollider>().size = new Vector3(40, 1, 40);
    Go("EventSystem", null, typeof(EventSystem));
    Add<UIHelper>("UIHelper");
    Add<TownBuilder_PrefabList>("PrefabList").PrefabList = new List<GameObject> { startPiece, holePiece };
    Add<TownBuilder_Json_SaveSystem>("SaveSystem");

    var hudParent = Go("HudParent");
    var hud = hudParent.AddComponent<TownBuilder_UI_HUD>();
    // These HUD fields are non-public, so Set fills them by reflection; each Text child takes the
    // field's exact name.
    foreach (string f in new[] { "StarsTXT", "CoinsTXT", "Chocolate", "Mallow", "JellyCubes", "Rock" }) Set(hud, f, Add<Text>(f, hudParent.transform));
    var follow = Go("SelectionMenuButtons", hudParent.transform, typeof(CanvasGroup), typeof(Button)).AddComponent<JellyToenItem_SelectionFollow>();
    follow.placeButton = follow.GetComponent<Button>();

    var shop = Add<TownBuilder_UI_Shop>("Shop");
    var tab = Go("TracksTab", shop.transform, typeof(ScrollRect));
    // A single tab object stands in for all five shop tabs.
    shop.TracksTab = shop.SceneryTab = shop.VegitationTab = shop.PropsTab = shop.ObstaclesTab = tab;
    hud.shop = shop.gameObject;
    var stock = tab.AddComponent<TownBuilder_StockAndPricing>();
    stock.buttonPrefab = button.gameObject;
    stock.WindowParent = tab.transform;
    // Two items go on sale, which is why stage two waits for exactly 2 created buttons.
    foreach (GameObject p in new[] { startPiece, holePiece })
        stock.itemsForSale.Add(new TownBuilder_StockAndPricing.TownBuilder_ItemProperties { name = p.name, prefab = p, Icon = Icon(p.name) });

    Add<TownBuild_ItemCreator>("ItemCreator").hud = hud;
    var select = Add<TownBuilder_SelectableItems>("SelectableItems");
    Set(select, "shopWindow", shop);
    Set(select, "buyWithCoinsScreen", Add<TownBuilder_UI_BuyWithCoins>("BuyWithCoins"));

    var startup = Go("Startup");
    // Startup is created inactive so CreatorEx.OnEnable, which spawns the game script and ball,
    // runs only once the object is activated.
    startup.SetActive(false);
    var run = startup.AddComponent<CreatorEx>();
    run.gameScriptPrefab = gameScript.gameObject;
    run.ballPrefab = ball.gameObject;
    run.ballOffset = new Vector3(0, 0.75f, 0);
    // The power bar sits under Startup, so it is active by the time the spawned GameScript's Awake
    // searches for a PowerBarController.
    var bar = Go("PowerBar", startup.transform, typeof(Slider)).AddComponent<PowerBarController>();
    bar.powerSlider = bar.GetComponent<Slider>();
    var test = Go("TestTrack", null, typeof(TrackValidator)).AddComponent<TestTrack>();
    test.uiParent = hudParent;
    test.cam = cam;
    test.startupObject = run;
    Add<TrackDownloader>("TrackDownloader");

    var up = Go("Uploader", null, typeof(Canvas), typeof(TestUploader), typeof(TrackNameValidator), typeof(TrackScreenShot));
    var shot = up.GetComponent<TrackScreenShot>();
    shot.refCanvas = up.GetComponent<Canvas>();
    shot.screenShotSizeRef = (RectTransform)Go("ShotArea", up.transform, typeof(RectTransform)).transform;
    var uc = up.AddComponent<TrackUploadController>();
    uc.trackScreenShot = shot;
    uc.nameValidator = up.GetComponent<TrackNameValidator>();
    uc.trackNameInput = Add<InputField>("TrackName", up.transform);
    uc.ratingSlider = Add<Slider>("Rating", up.transform);
    // A maximum of 5 covers the rating of 4 given in stage three.
    uc.ratingSlider.maxValue = 5;
});

// LoadingScreenManager keeps its own GameObject across scene loads, so every manager added to Boot
// persists too.
var boot = new GameObject("Boot");
boot.AddComponent<MoodScoreManager>();
var loading = boot.AddComponent<LoadingScreenManager>();
loading.loadingScreen = Go("LoadingScreen", boot.transform, typeof(Image), typeof(Text));
loading.backgroundImage = loading.loadingScreen.GetComponent<Image>();
loading.loadingText = loading.loadingScreen.GetComponent<Text>();
loading.backgrounds = new List<Sprite> { icon };
loading.texts = new List<string> { "Loading..." };
// With one background and one text, ShowLoadingScreen can only pick index 0 of each.
loading.loadingScreen.SetActive(false);
boot.AddComponent<PlayGamesManager>();
boot.AddComponent<FirebaseAuthHandler>();
// These paths share the v1 version and minigolf base that Node prefixes to its reads.
var repo = ScriptableObject.CreateInstance<FirebaseRepo>();
repo.TrackDataPath = DbPath("TrackData");
repo.TrackInfoPath = DbPath("TrackInfo");
repo.CompletedTrackInfoPath = DbPath("CompletedTrackInfo");
repo.AuthInfoPath = DbPath("AuthInfo");
boot.AddComponent<SaveAndLoadHandler>().miniGolfRepo = repo;
boot.AddComponent<UnityAdsInit>();
boot.AddComponent<CurrencySystem>();
var menu = new GameObject("Menu").AddComponent<UIHelper>();
Engine.Step();

Console.WriteLine("== 1. Sign in and open a new track ==");
Engine.Run(menu.PlayGamesSignIn);
Wait("signed in", () => FirebaseAuth.DefaultInstance.CurrentUser != null);
Engine.Run(menu.LoadTraksCreatorMenuScene);
// The scene name and a non-empty slot list are required together, since the old scene's objects
// may still be found while loading.
Wait("track slots listed", () => Scene() == "TrackSlotsMenu_worlds" && Find<TrackSlotsController>().trackSlotsParent.childCount > 0);
Engine.Run(Find<TrackSlotsController>().trackSlotsParent.GetChild(0).GetComponent<TrackSlotPanel>().PlayTrack);
// TrackId must be non-empty and the open mode "creator" before the new track id is read.
Wait("TownBuilder opened in creator mode", () => Scene() == "TownBuilder" && Find<TrackDownloader>().TrackId != "" && PlayerPrefs.GetString("TrackOpenMode") == "creator");
string id = Find<TrackDownloader>().TrackId;
// Info returns null for a missing node; ?. turns that into a failed check rather than a null
// dereference.
Check(Info(id)?.trackStatus == "creating", "new track stored in the database");

Console.WriteLine("== 2. Build, test and upload the track ==");
// Placing must wait until the save system holds the same track id, or the pieces would belong to a
// different track.
Wait("empty track loaded", () => TownBuilder_Json_SaveSystem.Instance.itemHolder.trackId == id);
Wait("shop buttons built", () => Find<TownBuilder_StockAndPricing>().createdItems.Count == 2);
var start = TakeAndPlace("StartPiece", Vector3.zero);
// The hole lands 4 units ahead along the start piece's forward axis.
TakeAndPlace("HolePiece", start.transform.position + start.transform.forward * 4);
var ui = Find<UIHelper>();
Engine.Run(ui.TestTrack);
PlayToHole();
Engine.Run(() => Find<TestTrack>().ReturnToEditing(true));
Wait("back to editing, track validated", () => Find<TrackValidator>().IsValidTrack && Find<BallScript>() == null);
Find<TrackUploadController>().trackNameInput.text = "Sunny Loop";
Engine.Run(Find<TestUploader>().ShowUploadPanel);
// The track passes once its completed-info entry carries the new name and a read of its image,
// capped at 1 << 20 = 1,048,576 bytes, isn't faulted.
Wait("track uploaded", () => Info(id, "CompletedTrackInfos")?.trackName == "Sunny Loop"
    && !FirebaseStorage.DefaultInstance.GetReference("TrackImages").Child(id + ".jpg").GetBytesAsync(1 << 20).IsFaulted);
// The stored JSON is parsed back into an ItemHolder; its data list must hold exactly the two
// placed pieces.
Check(JsonUtility.FromJson<ItemHolder>(Node("TrackDatas/" + id).GetRawJsonValue()).data.Count == 2, "both pieces stored in the track data");

Console.WriteLine("== 3. Play the published track and rate it ==");
Engine.Run(ui.LoadTrackPlayMenuScene);
// Kept as a function so each call searches afresh, since the panels are rebuilt every time the
// selection scene loads.
Func<TrackInfoPanel> panel = () => Object.FindObjectsOfType<TrackInfoPanel>().FirstOrDefault(p => p.TrackId == id);
Wait("published track listed", () => Scene() == "TrackSelection_worlds" && panel() != null);
Engine.Run(panel().PlayTrack);
Wait("track opened in player mode", () => Scene() == "TownBuilder" && Find<BallScript>() != null && PlayerPrefs.GetString("TrackOpenMode") == "player");
PlayToHole();
Engine.Run(() => { Find<TrackUploadController>().ratingSlider.value = 4; Find<UIHelper>().SubmitTrackRating(); });
// Both the listed info and the completed copy must show one vote.
Wait("rating stored", () => Info(id).ratedCount == 1 && Info(id, "CompletedTrackInfos").ratedCount == 1);

var info = Info(id);
Console.WriteLine("Coins: " + CurrencySystem.Instance.Balance);
Console.WriteLine("Track " + info.trackId + ": \"" + info.trackName + "\", status " + info.trackStatus);
Console.WriteLine("Play count " + info.playCount + " (" + Math.Round(info.playCount) + " play), rating " + info.trackRating + " (" + info.ratedCount + " vote)");

// Buys a shop item by clicking its button, drags it from its own screen position to the target's
// and confirms placement, then checks the result. Only x and z are compared, within 0.5, because
// the resting height depends on the ground.
TownBuilder_Item TakeAndPlace(string name, Vector3 target)
{
    var creator = Find<TownBuild_ItemCreator>();
    // First throws if no created button has that name.
    GameObject b = Find<TownBuilder_StockAndPricing>().createdItems.First(g => g.name == name);
    Engine.Run(() => { EventSystem.current.SetSelectedGameObject(b); b.GetComponent<Button>().onClick.Invoke(); });
    // The click is expected to set ClickedOnItem to the new item; a null or wrong name fails the
    // check.
    TownBuilder_Item item = creator.ClickedOnItem;
    Check(item != null && item.name == name, name + " taken from the shop");
    Engine.RunFor(1);
    // Mouse positions are projected through the main camera so the drag lands on the same ground
    // point the world target names.
    Engine.Run(() => { Input.SetMousePosition(OnScreen(item.transform.position)); item.OnMouseDown(); });
    Engine.Step();
    Engine.Run(() => { Input.SetMousePosition(OnScreen(target)); item.OnMouseDrag(); });
    Engine.Step();
    Engine.Run(item.OnMouseUp);
    Engine.Run(creator.itemCreatedScreen.PlaceItem);
    Engine.Step();
    Vector3 d = item.transform.position - target;
    Check(!item.justCreated && creator.ClickedOnItem == null && Mathf.Abs(d.x) < 0.5f && Mathf.Abs(d.z) < 0.5f, name + " placed at " + target);
    return item;
}

// Fires half-power shots until the level completes, waiting after each until the ball stops or the
// hole is reached. The check runs before firing, so a sixth attempt fails with at most five shots
// played.
void PlayToHole()
{
    var game = Find<GameScript>();
    var golfBall = Find<BallScript>();
    // The loop cannot start until some handler has been attached to the power bar's onFireBall.
    Wait("ball ready on the tee", () => game.powerBar.onFireBall != null);
    for (int shot = 1; !game.isLevelComplete; shot++)
    {
        Check(shot <= 5, "ball in the hole within 5 shots");
        Engine.Run(() => { game.powerBar.powerSlider.value = 0.5f; game.powerBar.FireBall(); });
        Wait("shot played", () => game.isLevelComplete || !golfBall.moving);
    }
}

// Nothing catches this exception, so the first failed step ends the whole run with its
// description.
static void Check(bool ok, string what)
{
    if (!ok) throw new Exception("Step failed: " + what);
}

// Wait fails the named step when RunUntil returns false.
static void Wait(string what, Func<bool> done) => Check(Engine.RunUntil(done, 30), what);
static string Scene() => SceneManager.GetActiveScene().name;
// Returns null when no active object of type T exists.
static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
// Blocks on Result until the database read completes; a failed read rethrows as an
// AggregateException.
static DataSnapshot Node(string path) => FirebaseDatabase.DefaultInstance.RootReference.Child("v1/minigolf/" + path).GetValueAsync().Result;

// Defaults to TrackInfos; pass "CompletedTrackInfos" to read the published copy.
static TrackInfoItemHolder Info(string id, string list = "TrackInfos")
{
    DataSnapshot s = Node(list + "/" + id);
    return s.Exists ? JsonUtility.FromJson<TrackInfoItemHolder>(s.GetRawJsonValue()) : null;
}

static FirebasePath DbPath(string type)
{
    var p = ScriptableObject.CreateInstance<FirebasePath>();
    p.DbVersion = "v1";
    p.BasePath = "minigolf";
    p.ObjectTypeName = type;
    p.IsPlural = true;
    return p;
}

// A blank 4×4 texture with a centred pivot is enough to give each item a named, non-null icon.
static Sprite Icon(string name)
{
    Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.one * 0.5f);
    s.name = name;
    return s;
}

// Drops the depth so only the screen x and y reach Input.SetMousePosition.
static Vector3 OnScreen(Vector3 world)
{
    Vector3 s = Camera.main.WorldToScreenPoint(world);
    return new Vector3(s.x, s.y, 0);
}

static GameObject Piece(string name, params Type[] tags)
{
    var piece = Prefab(name, typeof(BoxCollider), typeof(TownBuilder_Item));
    foreach (Type t in tags) piece.AddComponent(t);
    piece.GetComponent<BoxCollider>().size = new Vector3(2, 0.5f, 2);
    // Each piece gets an empty child named Selection.
    Go("Selection", piece.transform);
    return piece;
}

// Looks up only non-public instance fields; a misspelt name makes GetField return null and
// SetValue throw.
static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
static GameObject Prefab(string name, params Type[] types) => Engine.MakePrefab(new GameObject(name, types));
static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();

static GameObject Go(string name, Transform parent = null, params Type[] types)
{
    var go = new GameObject(name, types);
    // Passing false keeps the object's local position, rotation and scale unchanged when it is
    // reparented.
    if (parent != null) go.transform.SetParent(parent, false);
    return go;
}
