/*
 * Floats a menu over the selected item and ends its edit session. SetTarget shows it on an item;
 * StoreItem, PlaceItem and DeleteItem act on that target and then call Finish. Finish clears the
 * creator's ClickedOnItem and the target, saves all items, reopens the HUD and closes the menu, so
 * every action needs a target set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class JellyToenItem_SelectionFollow : GuiWindow
{
    public Transform target;
    public Button placeButton;

    void LateUpdate()
    {
        if (target != null)
        {
            // Runs in LateUpdate so the menu follows the item after it has moved this frame.
            transform.position = Camera.main.WorldToScreenPoint(target.position);
        }
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
        gameObject.SetActive(true);
        Open();
    }

    public void CallSelectedAction(Transform selected)
    {
        SetTarget(selected);
    }

    public void TogglePlacementButton(bool value)
    {
        placeButton.interactable = value;
    }

    public void StoreItem()
    {
        TownBuilder_Item item = target.GetComponent<TownBuilder_Item>();
        // Stored counts are kept per button name under "<name>Stored", starting from 0 when the
        // key is absent.
        string key = item.ItemButton.gameObject.name + "Stored";
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        item.ItemButton.AmountStored = PlayerPrefs.GetInt(key);
        item.StoreItem();
        RemoveTarget(item);
    }

    public void PlaceItem()
    {
        target.GetComponent<TownBuilder_Item>().Deselected();
        Finish();
    }

    public void DeleteItem()
    {
        RemoveTarget(target.GetComponent<TownBuilder_Item>());
    }

    void RemoveTarget(TownBuilder_Item item)
    {
        // Destroy lands at the end of the frame; inactive objects are already left out of the save.
        item.gameObject.SetActive(false);
        item.DeleteItem();
        Finish();
    }

    void Finish()
    {
        TownBuild_ItemCreator creator = FindObjectOfType<TownBuild_ItemCreator>();
        creator.ClickedOnItem = null;
        target = null;
        TownBuilder_Json_SaveSystem.Instance.SaveItems();
        creator.hud.OpenHUD();
        Close();
    }
}
