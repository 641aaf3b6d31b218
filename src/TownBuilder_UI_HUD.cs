/*
 * Town builder HUD that shows currency and resource counts and routes to the shop, settings, coin
 * and gem screens. UpdateHudValues rereads every value from the currency system, the stars total
 * and PlayerPrefs, and purchase code calls it after spending. Most openers first call CloseHud,
 * which closes the shop window.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public class TownBuilder_UI_HUD : GuiWindow {

    public TownBuilder_Json_SaveSystem jellyTownSave;
	public TownBuilder_SettingsMenu settingsScreen;
    public TownBuilder_UI_BuyCoinsScreen coinsScreen;
    public GameObject gemScreen;

    public GuiWindow Left;
    public GuiWindow Right;
    public GuiWindow BottomLeft;
    public GuiWindow BottomRight;
    public GuiWindow bottom;


    public GameObject shop;

    [SerializeField]
    Text StarsTXT;

    [SerializeField]
    Text CoinsTXT;

    [SerializeField]
    Text Chocolate;

    [SerializeField]
    Text Mallow;

    [SerializeField]
    Text JellyCubes;

    [SerializeField]
    Text Rock;

    public Button jellyTownButton;

    public Sprite openJellyTown;
    public Sprite closeJellyTown;

    public Slider beautyBar;
    public Text progressLabel;
    private float progress;

    public GameObject islandbutton;

    public void Start()
    {
        UpdateHudValues();
    }

    public void UpdateHudValues()
    {
        jellyTownSave = FindObjectOfType<TownBuilder_Json_SaveSystem>();
        // The "0" format prints the balance as a whole number with no decimal places.
        CoinsTXT.text = CurrencySystem.Instance.Balance.ToString("0");
        StarsTXT.text = SaveAndLoad.Instance.GetTotalStars().ToString();
        // Missing resource keys show as 0.
        Chocolate.text = PlayerPrefs.GetInt("Chocolate").ToString();
        Mallow.text = PlayerPrefs.GetInt("Mallow").ToString();
        JellyCubes.text = PlayerPrefs.GetInt("JellyCubes").ToString();
        Rock.text = PlayerPrefs.GetInt("Rock").ToString();
    }

    public void OpenHUD()
    {
        UIManager.ShowUiElement("Hud","TownBuilder");
    }

    public void Tutorial_OpenBuildButton()
    {
        OpenWindow(1f, 0f);
        BottomRight.OpenWindow(Vector3.right * 600f, 0.5f, 0.1f, DG.Tweening.Ease.OutExpo);
        // The IslandSelection child is hidden while the panel slides in from the right during the
        // tutorial.
        BottomRight.transform.Find("IslandSelection").gameObject.SetActive(false);
    }


    public void CloseHud()
    {
        shop.GetComponent<TownBuilder_UI_Shop>().CloseShop();
    }

	public void OpenMenu(ButtonBehaviour button)
	{
		// Returns early when the button reports it is not ready, leaving the HUD and shop as they
		// were.
		if (!button.IsButtonReady())
		{
			return;
		}

        CloseHud();
        settingsScreen.OpenWindow(Vector3.up * 800f, 0.5f, DG.Tweening.Ease.OutElastic);
	}



    public void OpenBuyCoinScreen()
    {
        // Activates the screen's GameObject directly rather than through its window opening
        // methods.
        coinsScreen.gameObject.SetActive(true);
        CloseHud();
    }

    public void OpenBuyGemScreen()
    {
        gemScreen.gameObject.SetActive(true);
        CloseHud();
    }
}
