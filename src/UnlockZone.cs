/*
 * Unlocking hides lockObject and enables button; both fields must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockZone : MonoBehaviour, IUnlockable
{
    public GameObject lockObject;
    public Button button;

    public void Unlock()
    {
        lockObject.SetActive(false);
        button.interactable = true;
    }
}
