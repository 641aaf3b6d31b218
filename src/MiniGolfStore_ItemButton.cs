/*
 * Runs one ball in the mini golf store as a buy-or-equip button, with its state kept in
 * PlayerPrefs. Ownership is the presence of the key prefab name + "Unlocked", and the equipped
 * ball is the "CurrentBall" string. A click buys the ball if it is unowned and affordable, opens
 * the Coins window if it is not affordable, and equips it if it is owned. After any change,
 * CheckIfIsSelected redraws the button. EnableButton first resets every active ball button, so
 * only the selected one shows as equipped. SetTitleAndIcon must set Icon before OnEnable refreshes
 * anything.
 */
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class MiniGolfStore_ItemButton : MonoBehaviour
{
    public GameObject Prefab;
    public string ButtonName;
    public Sprite Icon;
    public bool IsUnlocked;
    public bool IsComingSoon;
    public int CoinCost;
    public int AmountStored;
    public GameObject areYouSureWindow;
    public GameObject ParentTab;
    public TownBuilder_SoundManager soundManager;
    public AudioClip ButtonPressedSound;
    public AudioClip ButtonReleasedSound;
    public Image IconToSwitch;
    public Text TitleLabel;
    public Text CoinCostLabel;
    public GameObject LockedWindow;
    public GameObject InStockWindow;
    public GameObject CostWindow;
    public GameObject ComingSoon;
    public TownBuilder_SelectableItems itemSelection;
    [SerializeField] public Sprite comingSoon;
    public GameObject[] allTabs;
    public GameObject myTab;
    public GameObject equipedStatus;
    public GameObject equipStatus;

    /// <summary>
    /// True only when Prefab is set and its name matches the saved "CurrentBall" string; with no
    /// Prefab the button never counts as selected.
    /// </summary>
    public bool IsSelected()
    {
        if (Prefab != null)
        {
            if (PlayerPrefs.GetString("CurrentBall") == Prefab.name)
            {
                Debug.Log("We do have this ball" + Prefab.name);
                return true;

            }
            else
            {
                return false;
            }
        }
        else return false;
    }

    /// <summary>
    /// Only stores the values without redrawing; the prefab name becomes the PlayerPrefs key for
    /// both ownership and selection.
    /// </summary>
    public void InitializeButton(int coinCost, bool isComingSoon, GameObject prefab)
    {
        CoinCost = coinCost;
        IsComingSoon = isComingSoon;
        Prefab = prefab;

    }
    public void OnEnable()
    {
        // Icon is set in SetTitleAndIcon, so until then the button counts as not set up and skips
        // every refresh.
        if (Icon == null)
        {
            return;
        }
        Debug.Log("We are int he balls");

        if (Prefab != null)
        {
            // Only the key's presence counts, not its value; for example, a prefab named "BallRed"
            // is owned when "BallRedUnlocked" exists.
            IsUnlocked = PlayerPrefs.HasKey(Prefab.name + "Unlocked");
            if (IsUnlocked)
            {
                DisableButton();
            }
            if (PlayerPrefs.GetString("CurrentBall") == Prefab.name)
            {
                EnableButton();
                Debug.Log("We have selected this ball");

            }
        }
        // This runs after both branches above and sets the final shown state from the saved
        // selection.
        CheckIfIsSelected();
    }
    public bool SetIsUnlocked(string name)
    {
        // The assignment both caches ownership in IsUnlocked and returns it.
        return IsUnlocked = PlayerPrefs.HasKey(name + "Unlocked");
    }

    void Start()
    {
        itemSelection = FindObjectOfType<TownBuilder_SelectableItems>();
        soundManager = FindObjectOfType<TownBuilder_SoundManager>();
        // Clicks do nothing until Start has attached this listener.
        GetComponent<Button>().onClick.AddListener(Clicked);
        CheckIfIsSelected();
    }

    /// <summary>
    /// Dims the button to half opacity and turns off both click components.
    /// </summary>
    public void ShowLocked()
    {
        ToggleVisible(0.5f, 0);
        LockedWindow.SetActive(true);
        InStockWindow.SetActive(false);
        CostWindow.SetActive(false);
        ComingSoon.SetActive(false);

        GetComponent<ButtonBehaviour>().enabled = false;
        GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Fades the icon and the background Image to alpha `to` over `duration` seconds; 0.5 gives the
    /// dimmed look used for locked and coming-soon items.
    /// </summary>
    public void ToggleVisible(float to, float duration)
    {
        IconToSwitch.DOFade(to, duration);
        GetComponent<Image>().DOFade(to, duration);
    }

    public  void Clicked()
    {

        // Uses the cached IsUnlocked flag rather than reading PlayerPrefs again.
        if (!IsUnlocked)
        {
            // The balance is checked before SpendMoney, so money is only taken when it covers
            // CoinCost.
            if (CurrencySystem.Instance.CanAfford(CoinCost))
            {

                Parameter param = new Parameter(Prefab.name, CoinCost);
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, param);

                CurrencySystem.Instance.SpendMoney(CoinCost);
                // Buying also equips the ball, so CheckIfIsSelected then shows it as equipped and
                // resets the other ball buttons.
                PurchasedBall();
                CheckIfIsSelected();
                MoodScoreManager.instance.ProcessMoodEvent(MoodEvent.itemPurchase);
            }
            else
            {
                FindObjectOfType<MiniGolfStore_Controller>().OpenWindow("Coins");
            }
        }

        else
        {
           // Equipping only rewrites the selection; CheckIfIsSelected redraws this button and,
           // through DisableAllButton, every other active one.
           PlayerPrefs.SetString("CurrentBall", Prefab.name);
           CheckIfIsSelected();

        }
    }

    /// <summary>
    /// Saves ownership, makes the ball current and refreshes IsUnlocked, so the next click equips
    /// the ball instead of buying it again.
    /// </summary>
    public void PurchasedBall()
    {
        PlayerPrefs.SetString(Prefab.name + "Unlocked", "Unlocked");
        PlayerPrefs.SetString("CurrentBall", Prefab.name);
        SetIsUnlocked(Prefab.name);
    }

    public void CheckIfIsSelected()
    {
        if (IsSelected())
        {
            EnableButton();
        }
        else
        {
            DisableButton();
        }
    }

    /// <summary>
    /// DisableAllButton also resets this button, and the lines below then overwrite its own state,
    /// so one owned button ends up equipped.
    /// </summary>
    public void EnableButton()
    {
        DisableAllButton();

        IsUnlocked = PlayerPrefs.HasKey(Prefab.name + "Unlocked");

        if (IsUnlocked)
        {
            Debug.Log("Enabling the button");
            equipedStatus.SetActive(true);
            equipStatus.SetActive(false);
        }
        else
        {
            // A selected ball that isn't owned shows its price instead of an equipped mark.
            ShowPrices();
        }
    }

    public void DisableButton()
    {
        // With no Prefab, IsUnlocked keeps its earlier value.
        if (Prefab != null)
            IsUnlocked = PlayerPrefs.HasKey(Prefab.name + "Unlocked");
        if (IsUnlocked)
        {
            Debug.Log("disbaling the button");
            equipedStatus.SetActive(false);
            equipStatus.SetActive(true);
        }
        else
        {
            ShowPrices();
        }
    }

    public void DisableAllButton()
    {
        // FindObjectsOfType returns only active objects, so buttons on hidden tabs are redrawn by
        // their own OnEnable later.
        MiniGolfStore_ItemButton[] everyBallButton = FindObjectsOfType<MiniGolfStore_ItemButton>();
        foreach (MiniGolfStore_ItemButton ballbutton in everyBallButton)
        {
            ballbutton.DisableButton();
        }
    }



    public void ShowInStock()
    {
        ToggleVisible(1f, 0);
        LockedWindow.SetActive(false);
        InStockWindow.SetActive(true);
        CostWindow.SetActive(false);
        ComingSoon.SetActive(false);

        GetComponent<ButtonBehaviour>().enabled = true;
        GetComponent<Button>().interactable = true;
    }
    /// <summary>
    /// Full opacity, cost window with CoinCost, both equip marks hidden, and the button clickable.
    /// </summary>
    public void ShowPrices()
    {
        ToggleVisible(1f, 0);
        LockedWindow.SetActive(false);
        InStockWindow.SetActive(false);
        CostWindow.SetActive(true);
        equipStatus.SetActive(false);
        equipedStatus.SetActive(false);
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

        // Removing the listeners and disabling the Button keeps Clicked from buying an item marked
        // coming soon.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().enabled = false;
        GetComponent<ButtonBehaviour>().enabled = false;
        GetComponent<Button>().interactable = false;
    }
    public void ShowOwned()
    {
    }
    public void ShowSelected()
    {
    }
    /// <summary>
    /// Setting Icon here is what lets OnEnable go past its early return.
    /// </summary>
    public void SetTitleAndIcon(Sprite icon, string title)
    {
        gameObject.name = title;
        TitleLabel.text = title;
        IconToSwitch.sprite = icon;
        this.Icon = icon;
    }

    public void SetParentTab(GameObject parentTab)
    {
        ParentTab = parentTab;
    }

}
