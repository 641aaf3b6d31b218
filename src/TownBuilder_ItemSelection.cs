/*
 * Item window; ToggleWindow opens it when inactive and closes it when active.
 */
using UnityEngine;

public class TownBuilder_ItemSelection : GuiWindow
{
    public TownBuilder_ItemSelection()
    {
    }

    public void ToggleWindow()
    {
        if (gameObject.activeSelf)
        {
            CloseWindow();
        }
        else
        {
            OpenWindow();
        }
    }
}
