/*
 * Scene-held prefab list, matched by name when loading or buying items.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownBuilder_PrefabList : MonoBehaviour
{
    public List<GameObject> PrefabList;
}
