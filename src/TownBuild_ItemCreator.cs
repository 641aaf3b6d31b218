/*
 * Spawns builder items picked from a menu at the point where the camera's centre ray hits the
 * scene, then handles selection, delete mode and selling or storing every item at once. A menu
 * pick comes in through SetObjectSelectedFromMenu; CreateItem instantiates it, grows it in with a
 * tween and selects it on the selection-follow screen. References are looked up in Awake, and the
 * layout is saved through the shared save system.
 */
using DG.Tweening;
using UnityEngine;

public class TownBuild_ItemCreator : MonoBehaviour
{
    #region Audio
    public AudioClip placeItemFX;
    public AudioClip cannotPlace;
    public AudioSource audioSource;
    #endregion

    public TownBuilder_Item ClickedOnItem = null;
    public GameObject shop;

    /// <summary>
    /// Prefab picked in the menu; CreateItem clears it after use, so each pick creates one item.
    /// </summary>
    [SerializeField]
    public GameObject objectToCreateFromMenu=null;
    public GameObject instantiatedObject=null;
    GameObject createdInhabitant = null;
    
    public TownBuilder_UI_HUD hud;
    public JellyToenItem_SelectionFollow itemCreatedScreen;
    TownBuilder_Json_SaveSystem saveSystem;
    [SerializeField] TownBuilder_ItemSelection selectionWindow;
    TownBuilder_PrefabList prefabList;
    RaycastHit hit;
    RaycastHit sweepTest;
    public bool camMove;

    Ray ray;
    Vector3 LastMouseVector = new Vector3();
    public Transform CurrentIslandSpawnPosition;
    float radius;
    public bool DeleteMode = false;
    /// <summary>
    /// Also the duration of the pop-in tween.
    /// </summary>
    [SerializeField, Range(0.25f, 1f)] float holdTime = 0.75f;
    [SerializeField] float currentTime;
    [SerializeField] float objectRotateSpeed;
    private int rotateDirection = 1;
    [SerializeField] bool canCheckInput = true;
    float clickTime = 0.3f;
    Vector4 gizmoData;
    public LayerMask layerMask;
    [SerializeField] Vector3 _cachedScale;
    public RayCatcher rayCatcher;
    /// <summary>
    /// Last centre-screen hit point, kept so that a missed raycast reuses it.
    /// </summary>
    Vector3 spawnPos;
    public bool valid;
    private void Awake()
    {
        InitializeReferences();
    }
    // Find all the necessary references for the script.
    private void InitializeReferences()
    {
        saveSystem = FindObjectOfType<TownBuilder_Json_SaveSystem>();
        prefabList = FindObjectOfType<TownBuilder_PrefabList>();
        // Overrides the inspector value; needs HudParent with a SelectionMenuButtons child in the
        // scene.
        itemCreatedScreen = GameObject.Find("HudParent").transform.Find("SelectionMenuButtons").GetComponent<JellyToenItem_SelectionFollow>();
        // True only when a CamControlAxis exists, through Unity's implicit object-to-bool
        // conversion.
        camMove = FindObjectOfType<CamControlAxis>();
        audioSource = Camera.main.GetComponent<AudioSource>();
    }

    //These methods SET references to it.
    public void SetClickedObject(TownBuilder_Item jti)
    {
        // Marks the item selected, aims the selection menu at it and opens it, then closes the
        // HUD.
        ClickedOnItem = jti;
        ClickedOnItem.Selected();
        itemCreatedScreen.SetTarget(jti.transform);
        itemCreatedScreen.Open();
        hud.CloseHud();

    }
    public void SetObjectSelectedFromMenu( GameObject itemFromMenu)
    {
        objectToCreateFromMenu = itemFromMenu;
    }

    public void SetInstantiatedObject(GameObject go)
    {
        instantiatedObject = go;
    }

    /// <summary>
    /// Different from the place trail, this method sets the instansiated object, item, and any other 
    /// variables back to NULL, and disables it clocking.
    /// </summary>
    private void PlaceCreatedItem()
    {
        // Needs a pending object carrying TownBuilder_Item; after the references are cleared, the
        // layout is saved and the shop reopened.
        instantiatedObject.GetComponent<TownBuilder_Item>().ItemPlaced();
        instantiatedObject = null;
        createdInhabitant = null;
        saveSystem.SaveItems();

        shop.SetActive(true);

    }

    public Vector3 GetSpawnPositionForCreatedObject()
    {


        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {
            Debug.Log("We are hitting the " + hit.transform.name + " and the position is " + hit.point);
            Debug.DrawLine(Camera.main.transform.position, hit.point, Color.red);
            spawnPos = hit.point;
            return spawnPos;
        }
        // On a miss the previous spawnPos, initially the zero vector, is returned.
        return spawnPos;
    }

    /// <summary>
    /// Place the prefab from the hut spawn.
    /// </summary>
    /// <param name="creationPosition"></param>
    public void CreateItem(Vector3 creationPosition)
    {
        // Run for its effect on spawnPos, which the instantiation below reads.
        GetSpawnPositionForCreatedObject();
        GameObject newItem = Instantiate(objectToCreateFromMenu, spawnPos, objectToCreateFromMenu.transform.rotation);
        
        // Track pieces get a TownBuilder_Item added and their direct children's box colliders
        // enabled; other prefabs must already carry TownBuilder_Item, which is fetched below.
        if(newItem.tag == "Track")
        {
            newItem.AddComponent<TownBuilder_Item>();
            foreach (Transform item in newItem.transform)
            {
                BoxCollider childCollider = item.GetComponent<BoxCollider>();
                if (childCollider != null) childCollider.enabled = true;
            }
        }
        
        SetInstantiatedObject(newItem);
        SetObjectSelectedFromMenu(null);
        // Cached before zeroing so the tween grows the item back to its prefab size, with OutBack
        // overshooting slightly.
        Vector3 cacheScale = newItem.transform.localScale;
        radius = CalculateRadius(newItem);
        
        // Integer Range excludes 4, so the yaw is 0, 90, 180 or 270.
        int randomRotation = UnityEngine.Random.Range(0, 4) * 90;
        newItem.transform.eulerAngles = new Vector3(newItem.transform.eulerAngles.x, randomRotation, newItem.transform.eulerAngles.z);

        Collider[] colls = Physics.OverlapSphere(creationPosition, radius);
            newItem.transform.localScale = new Vector3(0, 0, 0);
            audioSource.PlayOneShot(placeItemFX);
            newItem.transform.DOScale(cacheScale, holdTime).SetEase(Ease.OutBack);

        // Cuts the seven-character "(Clone)" suffix that Instantiate appends.
        newItem.name = newItem.name.Substring(0, newItem.name.Length - 7);

        itemCreatedScreen.OpenWindow(1, 0);

        newItem.GetComponent<TownBuilder_Item>().justCreated = true;

        this.itemCreatedScreen.SetTarget(newItem.transform);
        SetClickedObject(newItem.GetComponent<TownBuilder_Item>());
        ClickedOnItem.Selected();
        // Lifts the item 0.75 above the hit point and keeps that raised value in spawnPos.
        newItem.transform.position = spawnPos = spawnPos + new Vector3(0,0.75f,0);
    }
    //This methods CHECKS variables.
    public float CalculateRadius(GameObject go)
    {
        // Needs a BoxCollider on the root; size x 2 and z 4 with a lossy z scale of 1.5 give 2 ×
        // 1.5 × 0.5 = 1.5, which is also stored in radius.
        radius = Mathf.Min(go.GetComponent<BoxCollider>().size.z, go.GetComponent<BoxCollider>().size.x);


        return radius*= go.transform.lossyScale.z * 0.5f;
    }

    /// <summary>
    /// Returns whether the current placement is valid.
    /// </summary>
    /// <param name="radius">The placement radius.</param>
    /// <param name="hitPoint">The clicked position.</param>
    /// <param name="numbOfRays">The number of rays to test.</param>
    /// <param name="square">Should it check radially or in squares.</param>
    /// <returns></returns>
    public bool CheckIsPlacementValid(float radius, Vector3 hitPoint, int numbOfRays, bool square)
    {

        return valid;
    }


    public void RandomTreeScaleAndRotation(GameObject go)
    {
        if (go.name.Contains("Tree"))
        {
            _cachedScale = go.transform.localScale;
            // Picks a uniform scale between three quarters and all of the x scale, so 4 gives 3 to
            // 4, and keeps it in _cachedScale.
            float randomScale = UnityEngine.Random.Range(_cachedScale.x - (_cachedScale.x / 4), _cachedScale.x);
            _cachedScale = new Vector3(randomScale, randomScale, randomScale);

            // Integer Range gives a z angle from 0 to 179 degrees.
            go.transform.eulerAngles = new Vector3(-90, 0, UnityEngine.Random.Range(0, 180));
        }

    }

    #region Rotation
    #endregion

    #region Toggle Modes

    /// <summary>
    /// Toggles the Deleting on and off that is called from the UI. it acts as a small screen appears above the
    /// bottom UI buttons.
    /// </summary>
    public void ToggleDeleteMode()
    {
        // The window toggles on both paths; items are saved only when leaving delete mode.
        if (DeleteMode)
        {
            selectionWindow.ToggleWindow();
            DeleteMode = false;
            saveSystem.SaveItems();
        }
        else
        {
            selectionWindow.ToggleWindow();
            DeleteMode = true;
        }
    }

    #endregion
    public void SellAll()
    {
        // The item array is taken once; each item is selected, sold, then passed to the selection
        // screen's DeleteItem.
        foreach (TownBuilder_Item jti in FindObjectsOfType<TownBuilder_Item>())
        {
            jti.Selected();
            jti.SellITem();
            FindObjectOfType<JellyToenItem_SelectionFollow>().DeleteItem();
        }
    }

    /// <summary>
    /// Put all interactables in scene to storage.
    /// </summary>
    public void StoreAll()
    {
        // Like SellAll, but each selected item goes to StoreItem without being sold.
        foreach (TownBuilder_Item jti in FindObjectsOfType<TownBuilder_Item>())
        {
            jti.Selected();
            FindObjectOfType<JellyToenItem_SelectionFollow>().StoreItem();
        }
    }
}
