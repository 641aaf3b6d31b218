/*
 * Saves and restores the placed items of a town scene as JSON in the persistent data folder.
 * SaveItems gathers the TownBuilder_Item objects in the scene and detaches them from their
 * parents. It copies each item's name, ID, position, rotation and scale into itemHolder and writes
 * a file named after the active scene. The LoadItems overloads read such a file, by scene name or
 * by a given name, or take an ItemHolder directly. They rebuild each record by instantiating the
 * prefab from TownBuilder_PrefabList whose name equals the saved name. The first instance survives
 * scene loads, and later copies destroy themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One saved item. Rotation is stored as Euler angles in degrees, and Name must equal a prefab's
/// name in TownBuilder_PrefabList for loading to recreate it.
/// </summary>
[Serializable]
public class JTownItem
{
    public int ID;
    public string Name;
    public float PosX;
    public float PosY;
    public float PosZ;
    public float RotX;
    public float RotY;
    public float RotZ;
    public float ScaleX;
    public float ScaleY;
    public float ScaleZ;
}

/// <summary>
/// LoadItems parses this from the same JSON text as ItemHolder; JsonUtility fills only fields
/// present in the text, so absent camera fields keep their defaults.
/// </summary>
[Serializable]
public class CameraValues
{
    public Vector3 startPos;
    public Quaternion startRot;
}

[Serializable]
public class ItemHolder
{
    public string trackId;
    public string UserId;
    public List<JTownItem> data;

    public ItemHolder()
    {
        // A new holder gets a fresh id of 32 hex digits, since format "N" has no hyphens; a
        // trackId present in loaded JSON replaces it.
        this.trackId = Guid.NewGuid().ToString("N");
    }
}

[Serializable]
public class AuthData
{
    public string authUid;
    public string nickname;

    public AuthData()
    {
    }

    public AuthData(string authUid, string nickname)
    {
        this.authUid = authUid;
        this.nickname = nickname;
    }
}

[Serializable]
public class TrackInfoItemHolder
{
    public string trackId;
    public string UserId;
    public long uploadTime;
    public double trackRating;
    public long starsCount;
    public long ratedCount;
    public long minStrokes;
    public double playCount;
    public string trackName;
    public string creatorName;
    public string trackStatus;
}

public class TownBuilder_Json_SaveSystem : MonoBehaviour
{
    public static TownBuilder_Json_SaveSystem Instance;
    //This is a reference to the prefab as when we save the ojects have (clone) which wont load
    [SerializeField] private List<TownBuilder_Item> itemsInScene;

    /// <summary>
    /// Holds the last saved or loaded data; the file-based loads replace the whole object, so
    /// references taken earlier still point to the old holder.
    /// </summary>
    public ItemHolder itemHolder;
    public TrackInfoItemHolder trackInfoItemHolder;

    [HideInInspector] public TownBuilder_PrefabList prefabList;

    //Purely here for backwards comp
    private CamControlAxis camMove;

    private void Awake()
    {
        // Only the first instance keeps running and survives scene loads; any later copy destroys
        // its own GameObject, so prefabList and camMove are looked up once, in the scene where the
        // first instance woke.
        if (Instance == null && Instance != this)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            prefabList = FindObjectOfType<TownBuilder_PrefabList>();
            camMove = FindObjectOfType<CamControlAxis>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
    }

    private void AssignItemValues()
    {
        // The list is rebuilt from itemsInScene on every save, so the file holds only the items
        // that exist at save time.
        itemHolder.data.Clear();
        foreach (TownBuilder_Item item in itemsInScene)
        {
            JTownItem jti = new JTownItem();
            // AssignValues copies the item's current transform and GameObject name into its Pos,
            // Rot, Scale and Name fields, which are read right after.
            item.AssignValues();
            jti.Name = item.Name;
            jti.PosX = item.Pos.x;
            jti.PosY = item.Pos.y;
            jti.PosZ = item.Pos.z;
            jti.RotX = item.Rot.x;
            jti.RotY = item.Rot.y;
            jti.RotZ = item.Rot.z;
            jti.ScaleX = item.Scale.x;
            jti.ScaleY = item.Scale.y;
            jti.ScaleZ = item.Scale.z;
            jti.ID = item.ID;
            if (!itemHolder.data.Contains(jti))
            {
                itemHolder.data.Add(jti);
            }

            itemHolder.UserId = "PLACEHOLDER_USER_ID";
        }
    }

    public void SaveItems()
    {
        itemsInScene.Clear();
        // FindObjectsOfType returns only active objects. Unparenting each one makes the localScale
        // that gets saved equal its world scale, which matches how the loads apply scale to
        // unparented instances.
        foreach (TownBuilder_Item item in FindObjectsOfType<TownBuilder_Item>())
        {
            if (!itemsInScene.Contains(item))
            {
                itemsInScene.Add(item);
                item.transform.SetParent(null);
            }
        }

        AssignItemValues();

        string json = JsonUtility.ToJson(itemHolder);
        // The file is the active scene name plus ".json" under Application.persistentDataPath; for
        // example, a scene "TownBuilder" saves to TownBuilder.json, and an existing file is
        // overwritten.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, SceneManager.GetActiveScene().name + ".json"), json);
    }

    public void LoadItems()
    {
        // Nothing is loaded when no file exists for the scene.
        if (File.Exists(Path.Combine(Application.persistentDataPath, SceneManager.GetActiveScene().name + ".json")))
        {
            CameraValues cam = new CameraValues();
            GameObject go = new GameObject();

            itemHolder.data.Clear();

            string load = File.ReadAllText(Path.Combine(Application.persistentDataPath,
                SceneManager.GetActiveScene().name + ".json"));

            // Replaces itemHolder with a new object parsed from the file; the Clear above empties
            // the old list first.
            itemHolder = JsonUtility.FromJson<ItemHolder>(load);

            cam = JsonUtility.FromJson<CameraValues>(load);

            foreach (JTownItem item in itemHolder.data)
            {
                // Every prefab is checked for each record, so one record creates one instance for
                // each prefab with a matching name; null slots are logged and skipped.
                foreach (GameObject prefab in prefabList.PrefabList)
                {
                    if (prefab == null)
                    {
                        Debug.LogError(
                            $"There is a prefab missing from the jelly town prefab list, please either remove this slot or add the prefab {item.Name}");
                        continue;
                    }

                    if (item.Name == prefab.name)
                    {
                        // Instantiated at the saved position with no rotation, then the saved
                        // Euler angles and scale are applied.
                        go = Instantiate(prefab, new Vector3(item.PosX, item.PosY, item.PosZ), Quaternion.identity);
                        // Track-tagged objects get a TownBuilder_Item added. The lines below call
                        // GetComponent<TownBuilder_Item>() without a null check, so other prefabs
                        // need that component already.
                        if (go.tag == "Track")
                        {
                            go.AddComponent<TownBuilder_Item>();
                        }

                        go.transform.eulerAngles = new Vector3(item.RotX, item.RotY, item.RotZ);
                        go.transform.localScale = new Vector3(item.ScaleX, item.ScaleY, item.ScaleZ);
                        // Loaded items go on the Floor layer, the layer
                        // TownBuilder_Item.ItemPlaced uses for placed items, and justCreated is
                        // cleared to mark them as placed.
                        go.layer = LayerMask.NameToLayer("Floor");
                        go.GetComponent<TownBuilder_Item>().justCreated = false;
                        // Strips the "(Clone)" suffix so the name again equals the prefab name,
                        // which the next save writes and FindButton matches against button names.
                        go.name = go.name.Replace("(Clone)", string.Empty).Trim();
                        // Re-enables the item's optional script, as ItemPlaced does.
                        if (go.GetComponent<TownBuilder_Item>().script != null)
                        {
                            go.GetComponent<TownBuilder_Item>().script.enabled = true;
                        }
                    }
                }
            }
        }
    }

    public void LoadItems(string name)
    {
        // Same steps as the parameterless overload, but reads name + ".json" instead of the active
        // scene's file.
        if (File.Exists(Path.Combine(Application.persistentDataPath, name + ".json")))
        {
            CameraValues cam = new CameraValues();
            GameObject go = new GameObject();

            itemHolder.data.Clear();

            string load = File.ReadAllText(Path.Combine(Application.persistentDataPath,
                name + ".json"));

            itemHolder = JsonUtility.FromJson<ItemHolder>(load);

            cam = JsonUtility.FromJson<CameraValues>(load);

            foreach (JTownItem item in itemHolder.data)
            {
                foreach (GameObject prefab in prefabList.PrefabList)
                {
                    if (prefab == null)
                    {
                        Debug.LogError(
                            $"There is a prefab missing from the jelly town prefab list, please either remove this slot or add the prefab{item.Name}");
                        continue;
                    }

                    if (item.Name == prefab.name)
                    {
                        go = Instantiate(prefab, new Vector3(item.PosX, item.PosY, item.PosZ), Quaternion.identity);
                        if (go.tag == "Track")
                        {
                            go.AddComponent<TownBuilder_Item>();
                        }

                        go.transform.eulerAngles = new Vector3(item.RotX, item.RotY, item.RotZ);
                        go.transform.localScale = new Vector3(item.ScaleX, item.ScaleY, item.ScaleZ);
                        go.layer = LayerMask.NameToLayer("Floor");
                        go.GetComponent<TownBuilder_Item>().justCreated = false;
                        go.name = go.name.Replace("(Clone)", string.Empty).Trim();
                        if (go.GetComponent<TownBuilder_Item>().script != null)
                        {
                            go.GetComponent<TownBuilder_Item>().script.enabled = true;
                        }
                    }
                }
            }
        }
    }

    public void LoadItems(ItemHolder itemHolder)
    {
        Debug.Log("SaveLoadSystem: Populating Track Items");

        // Takes a holder from the caller with no file read; the parameter shadows the field, so
        // the field is set through this.
        this.itemHolder = itemHolder;

        GameObject go = new GameObject();

        foreach (JTownItem item in itemHolder.data)
        {
            foreach (GameObject prefab in prefabList.PrefabList)
            {
                if (prefab == null)
                {
                    Debug.LogError(
                        $"There is a prefab missing from the jelly town prefab list, please either remove this slot or add the prefab{item.Name}");
                    continue;
                }

                if (item.Name == prefab.name)
                {
                    go = Instantiate(prefab, new Vector3(item.PosX, item.PosY, item.PosZ), Quaternion.identity);
                    if (go.tag == "Track")
                    {
                        go.AddComponent<TownBuilder_Item>();
                    }

                    go.transform.eulerAngles = new Vector3(item.RotX, item.RotY, item.RotZ);
                    go.transform.localScale = new Vector3(item.ScaleX, item.ScaleY, item.ScaleZ);
                    go.layer = LayerMask.NameToLayer("Floor");
                    go.GetComponent<TownBuilder_Item>().justCreated = false;
                    go.name = go.name.Replace("(Clone)", string.Empty).Trim();
                    if (go.GetComponent<TownBuilder_Item>().script != null)
                    {
                        go.GetComponent<TownBuilder_Item>().script.enabled = true;
                    }

                    // Unlike the file-based overloads, this stops at the first matching prefab, so
                    // each record creates at most one instance.
                    break;
                }
            }
        }
    }
}
