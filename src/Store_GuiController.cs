/*
 * Activates every window whose name matches; the others keep their current state.
 */
using UnityEngine;

public class Store_GuiController : MonoBehaviour
{
    public GameObject[] windows;

    public void OpenWindow(string windowName)
    {
        foreach (GameObject window in windows)
        {
            if (window.name == windowName)
            {
                window.SetActive(true);
            }
        }
    }
}
