/*
 * Opens every store tab whose storeTab name equals the given string; all other tabs are left as
 * they are.
 */
using UnityEngine;

public class MiniGolfStore_Controller : MonoBehaviour
{
    public void OpenWindow(string tabName)
    {
        foreach (MiniGolfStore_TabController tab in FindObjectsOfType<MiniGolfStore_TabController>())
        {
            if (tab.storeTab.ToString() == tabName)
            {
                tab.OpenWindow(tabName);
            }
        }
    }
}
