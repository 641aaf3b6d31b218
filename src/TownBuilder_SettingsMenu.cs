using UnityEngine;

/// <summary>
/// Settings window; Close slides it up offscreen and reopens the HUD.
/// </summary>
public class TownBuilder_SettingsMenu : GuiWindow
{
    public TownBuilder_UI_HUD hud;

    public void Close()
    {
        CloseWindow(Vector3.up * 1200, 0);
        hud.OpenHUD();
    }
}
