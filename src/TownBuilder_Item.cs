/*
 * Makes a placed town object selectable, draggable and recolourable in the builder scene. Awake
 * runs setup only when the active scene name contains "TownBuilder". It finds the creator, save
 * system and placement menu, and caches every material with a _Color property along with its
 * starting colour. A release within 0.2 seconds of the press hands the object to the creator as
 * the clicked item. While it is the clicked item, dragging moves it over PlaceableArea colliders
 * and snaps x and z to whole units. Trigger contacts set canPlace, which tints the materials and
 * toggles the placement button; Deselected and ItemPlaced restore the cached colours and the Floor
 * layer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TownBuilder_Item : MonoBehaviour
{
    public TownBuilder_ItemButton ItemButton;
    public Material mat;
    [SerializeField] private TownBuilder_SelectableItems jellyTownSelection;
    [SerializeField] private TownBuilder_Json_SaveSystem saveSystem;
    [SerializeField] private TownBuild_ItemCreator jellyTownCreation;
    [SerializeField] private JellyToenItem_SelectionFollow itemPlacementScreen;

    public GameObject directionalQueues;

    //Creation Values
    public int ID;
    private float holdTime = .75f;
    /// <summary>
    /// Cleared by ItemPlaced and by the save system when it loads items.
    /// </summary>
    public bool justCreated = true;

    //Transform Values
    public Vector3 Pos;
    /// <summary>
    /// Pos, Rot, Scale and Name are filled by AssignValues just before saving; Rot holds Euler
    /// angles.
    /// </summary>
    public Vector3 Rot;
    public Vector3 Scale;
    public string Name;

    private float currentTime;
    private Vector3 origScale;
    public RaycastHit[] selectionHits;
    private float radius;
    private float tapTime;
    private float releaseTime;
    private EventTrigger trigger;
    /// <summary>
    /// GetAllMaterials fills materials and colours together, so colours[i] is the starting colour
    /// of materials[i]; the restore loops rely on that pairing.
    /// </summary>
    public List<Material> materials = new List<Material>();
    public List<Color> colours = new List<Color>();
    public Action OnItemStored;
    public float moveSpeed = 50;
    public float heightOffSet = .25f;
    public MonoBehaviour script;
    /// <summary>
    /// Set false by OnTriggerStay on contact with another non-Obstacle item, set true by any
    /// OnTriggerExit, and read by CheckIfObjectCanBePlaced.
    /// </summary>
    public bool canPlace = true;

    private bool isInTownBuilderScnene;
    /// <summary>
    /// Screen-space gap between the object's projected position and the pointer at press time; Move
    /// adds it back so the object keeps its grab point instead of jumping under the pointer.
    /// </summary>
    private Vector3 ScreenTouchObjectOffset;

    public Collider col;

    /// <summary>
    /// Get the current Position, Rotation and size of the object
    /// </summary>
    public void AssignValues()
    {
        Pos = transform.position;
        Rot = transform.eulerAngles;
        Scale = transform.localScale;
        Name = name;
    }

    private void Awake()
    {
        isInTownBuilderScnene = SceneManager.GetActiveScene().name.Contains("TownBuilder");

        // In other scenes the references below stay null, so methods that use them, such as
        // Selected and Move, need a builder scene.
        if (!isInTownBuilderScnene)
        {
            return;
        }

        moveSpeed = 500;

        jellyTownSelection = FindObjectOfType<TownBuilder_SelectableItems>();

        saveSystem = FindObjectOfType<TownBuilder_Json_SaveSystem>();

        jellyTownCreation = FindObjectOfType<TownBuild_ItemCreator>();

        // Needs a HudParent object with a SelectionMenuButtons child in the scene; otherwise this
        // line throws.
        itemPlacementScreen = GameObject.Find("HudParent").transform.Find("SelectionMenuButtons").GetComponent<JellyToenItem_SelectionFollow>();

        GetAllMaterials();

        //Find childeren to toggle off
        if (transform.Find("Selection"))
        {
            directionalQueues = transform.Find("Selection").gameObject;
        }
        else
        {
            Debug.LogWarning("Are You Sure You Dont Want Directional Queues For This Item");
        }

        // Track items are held higher above the hit point while dragged.
        if (tag == "Track")
        {
            heightOffSet = 0.75f;
        }
    }

    public void ToggleDirectionalQueues(bool value)
    {
        // Checks the Selection child again rather than directionalQueues, which Awake sets only
        // when that child exists.
        if (transform.Find("Selection"))
        {
            directionalQueues.SetActive(value);
        }
    }

    public void OnMouseDown()
    {
        // Exact scene name here, unlike Awake's Contains check.
        if (SceneManager.GetActiveScene().name == "TownBuilder")
        {
            if (GlobalSettings.Instance.InTestMode)
            {
                return;
            }
            if (!GlobalSettings.Instance.CanPlaceItems)
            {
                Debug.Log("We cannot select this item, Reason : The shop is open");
                return;
            }
            tapTime = 0;
            tapTime = Time.time;
            origScale = transform.localScale;
            // Example: the object projects to (400, 300, 8) and the pointer is at (410, 290, 0),
            // giving an offset of (-10, 10, 8).
            ScreenTouchObjectOffset =
                Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition;
        }
    }

    public void OnMouseDrag()
    {
        if (SceneManager.GetActiveScene().name == "TownBuilder")
        {
            // Only the item the creator holds as clicked follows the drag.
            if (jellyTownCreation.ClickedOnItem == this)
            {
                Move();
            }

        }

        Debug.Log("Dragging...");
    }

    public void OnMouseUp()
    {
        if (SceneManager.GetActiveScene().name == "TownBuilder")
        {
            // Resumes the RayCatcher that Move pauses while dragging.
            Camera.main.GetComponentInChildren<RayCatcher>().pause(false);
            // A release selects this item only when no item is currently clicked.
            if (jellyTownCreation.ClickedOnItem != null)
            {
                return;
            }
            releaseTime = 0;
            releaseTime = Time.time;

            // Example: pressed at 3.00 s and released at 3.15 s gives 0.15 s, which is under 0.2,
            // so the creator selects this item; a 0.3 s hold does nothing.
            if (releaseTime - tapTime < 0.2f)
            {
                jellyTownCreation.SetClickedObject(this);
            }
        }
    }

    private void GetAllMaterials()
    {
        List<Material> mats = new List<Material>();
        // Uses the object's own renderer if it has one, otherwise all child renderers.
        // Renderer.materials gives per-object instances, so recolouring leaves the shared material
        // assets unchanged.
        if (GetComponent<Renderer>())
        {
            mats.AddRange(GetComponent<Renderer>().materials);

            for (int i = 0; i < mats.Count; i++)
            {
                if (mats[i].HasProperty("_Color"))
                {
                    materials.Add(mats[i]);
                }
            }
        }

        else
        {
            foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>())
            {
                foreach (Material material in childRenderer.materials)
                {
                    if (material.HasProperty("_Color"))
                    {
                        materials.Add(material);
                    }

                }
            }
        }


        // Only _Color materials were added, so each one gets a colour and the two lists stay the
        // same length.
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].HasProperty("_Color"))
            {
                colours.Add(materials[i].GetColor("_Color"));
            }
            else
            {
                Debug.LogError("We cant find the right colors or materials");
            }
        }
    }

    public void Selected()
    {
        // Records the scale and lifts the object to the Default layer. Then it shows the direction
        // markers, tints by canPlace, links the shop button and has the placement menu follow this
        // transform.
        origScale = transform.localScale;
        SwitchLayerTo("Default");
        ToggleDirectionalQueues(true);
        CheckIfObjectCanBePlaced();
        FindButton();
        itemPlacementScreen.CallSelectedAction(transform);
    }

    public void SwitchLayerTo(string name)
    {
        gameObject.layer = LayerMask.NameToLayer(name);
        // Only the object and its direct children change layer; deeper descendants keep theirs.
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.layer = LayerMask.NameToLayer(name);
        }
    }

    public void Deselected()
    {
        // Restores the starting colours, then ItemPlaced moves the object back to Floor, and the
        // button link is cleared.
        ToggleDirectionalQueues(false);

        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].HasProperty("_Color"))
            {
                materials[i].SetColor("_Color", colours[i]);
            }
        }

        ItemPlaced();

        ItemButton = null;
    }

    public void FindButton()
    {
        // FindObjectsOfTypeAll also returns inactive buttons. Matching is by substring, so an item
        // named "Tree2" matches a button named "Tree", and the last match wins.
        foreach (TownBuilder_ItemButton button in Resources.FindObjectsOfTypeAll(
            typeof(TownBuilder_ItemButton)))
        {
            if (gameObject.name
                .Contains(button.gameObject.name))
            {
                ItemButton = button;
            }
        }
    }

    public void ItemPlaced()
    {
        SwitchLayerTo("Floor");
        if (script != null)
        {
            script.enabled = true;
        }
        justCreated = false;
        ResetItemColorToDefault();
    }

    public void DeleteItem()
    {
        Destroy(gameObject);
    }

    public void StoreItem()
    {
        // Needs ItemButton set through Selected and FindButton; Deselected clears it.
        ItemButton.UpdateButton();
    }

    public void SellITem()
    {
        // Adds the linked button's full coin cost back to the player's money.
        CurrencySystem.Instance.AddMoney(ItemButton.CoinCost);
    }

    private void SwitchMaterialBasedOnLocation(Color32 color)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].HasProperty("_Color"))
            {
                materials[i].SetColor("_Color", color);
            }
        }
    }

    public void Move()
    {
        CheckIfObjectCanBePlaced();
        // Casts from the pointer shifted by the press-time offset. Every PlaceableArea hit moves
        // the object, so the last such hit in the array wins. Example: a hit at (3.4, 0, 7.6) with
        // offset 0.25 gives (3, 0.25, 8).
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition + ScreenTouchObjectOffset);
        Camera.main.GetComponentInChildren<RayCatcher>().pause(true);

        selectionHits = Physics.RaycastAll(ray);
        foreach (RaycastHit hit in selectionHits)
        {
            if (hit.collider.tag == "PlaceableArea")
            {
                transform.position = new Vector3(
                    Mathf.Round(hit.point.x),
                    hit.point.y + heightOffSet,
                    Mathf.Round(hit.point.z));
            }

        }
    }
    public void OnTriggerStay(Collider hit)
    {
        // Keeps the last touching collider in col. Obstacle items skip the check; any other item
        // touching a TownBuilder_Item other than its own nearest one, with that collider not
        // tagged Obstacle, cannot be placed.
        col = hit;

        if (gameObject.tag == "Obstacle")
            return;
        
        if (hit.GetComponent<TownBuilder_Item>() != null)
        {
            if (hit.GetComponent<TownBuilder_Item>() != GetComponentInParent<TownBuilder_Item>() && hit.gameObject.tag != "Obstacle")
            {
                canPlace = false;
            }
        }


    }

    public void OnTriggerExit(Collider other)
    {
        // Leaving any collider allows placing again, even while others still overlap, until the
        // next OnTriggerStay clears it.
        canPlace = true;
    }

    private void CheckIfObjectCanBePlaced()
    {
        if (!canPlace)
        {
            itemPlacementScreen.TogglePlacementButton(false);
            // A red tint at about 70% alpha, 178 of 255, marks a blocked spot and hides the place
            // button; opaque cyan marks a spot that allows placing.
            SwitchMaterialBasedOnLocation(new Color32(255, 86, 86, 178));
        }
        else
        {
            itemPlacementScreen.TogglePlacementButton(true);
            SwitchMaterialBasedOnLocation(new Color32(120, 255, 255, 255));
        }
    }

    private void ResetItemColorToDefault()
    {
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].HasProperty("_Color"))
            {
                materials[i].SetColor("_Color", colours[i]);
            }
        }
    }
}
