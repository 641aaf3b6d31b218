/*
 * Destroys every child of a transform, walking from the last index down to the first.
 */
using UnityEngine;

namespace Torlarix.Utils
{
    public static class GameObjectTools
    {
        public static void ClearChilds(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
                Object.Destroy(parent.GetChild(i).gameObject);
        }
    }
}
