/*
 * Drives one shop button for a placeable item: it holds the item's cost, stock count and lock
 * flags, and switches the button between locked, in-stock, priced and coming-soon views. Stock
 * counts live in PlayerPrefs under the GameObject's name plus "Stored", so SetTitleAndIcon, which
 * renames the object, has to run before any stock is read or written. OnEnable picks the in-stock
 * or priced view from the saved count when the icon's unlock key exists. Start wires the click to
 * the selection component, and SetupAction makes an item's OnItemStored event refresh this button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TownBuilder_ItemButton : MonoBehaviour
{
    public GameObject Prefab;
    public string ButtonName;
    public Sprite Icon;
    public bool IsUnlocked;
    public bool IsComingSoon;

    public int CoinCost;

    public int AmountStored;

    public GameObject ParentTab;

    public TownBuilder_SoundManager soundManager;

    public AudioClip ButtonPressedSound;
    public AudioClip ButtonReleasedSound;

    public Image IconToSwitch;
    public Text TitleLabel;
    public Text CoinCostLabel;
    public Text InStockText;

    public GameObject LockedWindow;
    public GameObject InStockWindow;
    public GameObject CostWindow;

    public GameObject ComingSoon;

    public TownBuilder_SelectableItems itemSelection;

    [SerializeField] public Sprite comingSoon;

    /// <summary>
    /// Copies the caller's values into the public fields but updates no label or window, so one of
    /// the Show methods has to run for the change to appear.
    /// </summary>
    public void InitializeButton(int coinCost, int amountStored, bool isUnlocked, bool isComingSoon, GameObject prefab)
    {
        CoinCost = coinCost;
        AmountStored = amountStored;
        IsUnlocked = isUnlocked;
        IsComingSoon = isComingSoon;
        Prefab = prefab;
    }

    /// <summary>
    /// Reads the saved stock for this object's name and writes it to the stock label; a missing key
    /// reads as 0 and shows "X 0".
    /// </summary>
    public void UpdateValues()
    {
        UpdateInStock(PlayerPrefs.GetInt(gameObject.name + "Stored"));
    }

    public void OnEnable()
    {
        Debug.Log("We are enabled");

        // Icon is set by SetTitleAndIcon; without it the unlock key cannot be built, so the button
        // keeps whatever view it already had.
        if (Icon == null)
        {
            return;
        }
        // Coming-soon buttons are skipped, so the ShowComingSoon view stays. Example: a saved
        // stock of 3 gives the in-stock view with "X 3", and a stock of 0 gives the price view.
        if (PlayerPrefs.HasKey(Icon.name + "Unlocked") && !IsComingSoon)
        {
            AmountStored = PlayerPrefs.GetInt(gameObject.name + "Stored");
            if (AmountStored > 0)
            {
                UpdateButton();
            }
            else
            {
                ShowPrices();
            }
        }
    }

    private void Start()
    {
        // Found at Start because the click handler added by SetupButtonLinks calls into
        // itemSelection.
        itemSelection = FindObjectOfType<TownBuilder_SelectableItems>();

        soundManager = FindObjectOfType<TownBuilder_SoundManager>();
        SetupButtonLinks();
    }

    public void ShowLocked()
    {
        // Half transparent, and applied at once because the duration is 0.
        ToggleVisible(0.5f, 0);
        LockedWindow.SetActive(true);
        InStockWindow.SetActive(false);
        CostWindow.SetActive(false);
        ComingSoon.SetActive(false);
        // Turning off both ButtonBehaviour and Button interactability keeps a locked item out of
        // the selection flow.
        GetComponent<ButtonBehaviour>().enabled = false;
        GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Fades both the icon and the button background to alpha to over duration seconds with
    /// DOTween; the locked and coming-soon views pass 0.5, the other views 1.
    /// </summary>
    public void ToggleVisible(float to, float duration)
    {
        IconToSwitch.DOFade(to, duration);
        GetComponent<Image>().DOFade(to, duration);
    }

    public void ShowInStock()
    {
        ToggleVisible(1, 0);
        LockedWindow.SetActive(false);
        InStockWindow.SetActive(true);
        CostWindow.SetActive(false);
        ComingSoon.SetActive(false);
        GetComponent<ButtonBehaviour>().enabled = true;
        GetComponent<Button>().interactable = true;
    }

    public void ShowPrices()
    {
        ToggleVisible(1, 0);
        LockedWindow.SetActive(false);
        InStockWindow.SetActive(false);
        CostWindow.SetActive(true);

        // The cost label is refreshed only here, so a changed CoinCost shows after the next
        // ShowPrices call.
        CoinCostLabel.text = CoinCost.ToString();

        ComingSoon.SetActive(false);
        GetComponent<ButtonBehaviour>().enabled = true;
        GetComponent<Button>().interactable = true;
    }

    public void ShowComingSoon()
    {
        ToggleVisible(0.5f, 0);
        LockedWindow.SetActive(false);
        InStockWindow.SetActive(false);
        CostWindow.SetActive(false);
        ComingSoon.SetActive(true);
        TitleLabel.text = "Coming Soon";
        IconToSwitch.sprite = comingSoon;
        IconToSwitch.color = Color.black;
        // Removes the selection listener added by SetupButtonLinks and also disables the Button
        // component, which ShowLocked does not do.
        GetComponent<Button>().onClick.RemoveAllListeners();

        GetComponent<Button>().enabled = false;
        GetComponent<ButtonBehaviour>().enabled = false;
        GetComponent<Button>().interactable = false;
    }

    public void UpdateLocked(int starsNeeded)
    {
    }

    public void UpdateInStock(int inStock)
    {
        InStockText.text = "X " + inStock;
    }

    public void DeductFromStock()
    {
        // The saved count, not the field, is the starting value. A positive count drops by one and
        // is saved and shown. Once it is 0, the button switches to prices. Example: a stored 1
        // becomes 0, is saved, and ShowPrices runs.
        AmountStored = PlayerPrefs.GetInt(gameObject.name + "Stored");
        if (AmountStored > 0)
        {
            AmountStored -= 1;

            if (AmountStored < 0)
            {
                AmountStored = 0;
            }

            PlayerPrefs.SetInt(gameObject.name + "Stored", AmountStored);
            UpdateInStock(AmountStored);
        }

        if (AmountStored <= 0)
        {
            ShowPrices();
        }
    }

    public void SetTitleAndIcon(Sprite icon, string title)
    {
        // Renaming the GameObject changes the PlayerPrefs stock key, and it is also the name
        // TownBuilder_Item.FindButton matches placed items against.
        gameObject.name = title;
        IconToSwitch.sprite = icon;
        Icon = icon;
    }

    public void SetParentTab(GameObject parentTab)
    {
        ParentTab = parentTab;
    }

    public void SetupButtonLinks()
    {
        // SelectItemFromMenu identifies the clicked button through the event system's selected
        // object, not through this component.
        GetComponent<Button>().onClick.AddListener(() =>
         {
             itemSelection.SelectItemFromMenu();    
         });
    }

    public void SetupAction(TownBuilder_Item jti)
    {
        Debug.Log("Setting Up Action...");
        // Each call adds another subscription, so calling it twice for the same item runs
        // UpdateButton twice per event.
        jti.OnItemStored += UpdateButton;
    }

    public void PlayButtonSound()
    {
    }

    public void PlayReleasedSound()
    {
    }

    public void UpdateButton()
    {
        // Uses the AmountStored field as last set, without rereading PlayerPrefs.
        Debug.Log("Update this button");
        ShowInStock();
        UpdateInStock(AmountStored);
    }
}
