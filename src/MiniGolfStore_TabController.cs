/*
 * Switches store tabs by deactivating every object in allTabs and then activating myTab, which
 * leaves myTab visible.
 */
using DG.Tweening;
using UnityEngine;

public class MiniGolfStore_TabController : MonoBehaviour
{
    public StoreTab storeTab;
   public GameObject[] allTabs;
    public GameObject myTab;
    public enum StoreTab
    {
        Balls,
        Tracks,
        Coins,
        Gems

    }
    public void OpenWindow(string tabName)
    {
        Debug.Log("Close all windows ");
        for (int i = 0; i < allTabs.Length; i++)
        {
            allTabs[i].SetActive(false);
        }

        // Activated after the loop, so it stays on even if it is also listed in allTabs.
        myTab.SetActive(true);
    }
}
