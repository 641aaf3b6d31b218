using UnityEngine;

public class TownBuilder_DevelopmentMenu : MonoBehaviour
{
	public TownBuilder_UI_HUD hud;
    /// <summary>
    /// These start from saved values but are re-read before each change.
    /// </summary>
    int chocolates;
    int jelly;
    int mallow;
    int rock;

	void Start ()
    {
        hud = FindObjectOfType<TownBuilder_UI_HUD>();
        chocolates = PlayerPrefs.GetInt("Chocolate");
        rock = PlayerPrefs.GetInt("Rock");
        mallow = PlayerPrefs.GetInt("Mallow");
        jelly = PlayerPrefs.GetInt("JellyCubes");
    }

    public void AddChocolate()
    {
        // Re-reading keeps changes made elsewhere since Start, so a stored 5 becomes 6 rather than
        // an older cached count plus one.
        chocolates = PlayerPrefs.GetInt("Chocolate");
        chocolates++;
        PlayerPrefs.SetInt("Chocolate", chocolates);
        // hud is found in Start, so these methods need Start to have run first.
        hud.UpdateHudValues();
    }

    public void AddMallow()
    {
        mallow = PlayerPrefs.GetInt("Mallow");
        mallow++;
        PlayerPrefs.SetInt("Mallow", mallow);
        hud.UpdateHudValues();
    }

    public void AddRock()
    {
        rock = PlayerPrefs.GetInt("Rock");
        rock++;
        PlayerPrefs.SetInt("Rock", rock);
        hud.UpdateHudValues();
    }

    public void AddJelly()
    {
        jelly = PlayerPrefs.GetInt("JellyCubes");
        jelly++;
        PlayerPrefs.SetInt("JellyCubes",jelly);
        hud.UpdateHudValues();
    }
}
