/*
 * Re-runs Init on every active ShopItemProperties in the scene.
 */
using UnityEngine;

public class Store_Controller : MonoBehaviour
{
    public void CheckAllBuyableButtons()
    {
        foreach (ShopItemProperties item in FindObjectsOfType<ShopItemProperties>())
        {
            item.Init();
        }
    }
}
