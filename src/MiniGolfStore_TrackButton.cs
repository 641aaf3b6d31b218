/*
 * Runs one track skin in the mini golf store as a buy-or-equip button, using the same flow as the
 * ball button. Here the key is the Icon sprite's name, not a prefab. Ownership is the key
 * Icon.name + "Unlocked", and the equipped skin is the "TrackSkin" string. A click buys, opens the
 * Coins window or equips, and then CheckIfIsSelected redraws. EnableButton resets every active
 * track button, so only the selected skin shows as equipped.
 */
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class MiniGolfStore_TrackButton : MonoBehaviour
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
    /// True only when Icon is set and its name matches the saved "TrackSkin" string.
    /// </summary>
    public bool IsSelected()
    {
        if (Icon != null)
        {
            if (PlayerPrefs.GetString("TrackSkin") == Icon.name)
            {
                Debug.Log("We do have this ball" + Icon.name);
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
    /// Stores only cost and the coming-soon flag; the prefab argument goes unused because the Icon
    /// identifies the track.
    /// </summary>
    public void InitializeButton(int coinCost, bool isComingSoon, GameObject prefab)
    {
        CoinCost = coinCost;
        IsComingSoon = isComingSoon;

    }
    public void OnEnable()
    {
        // Icon doubles as the identity key, so nothing can be looked up before SetTitleAndIcon
        // runs.
        if (Icon == null)
        {
            return;
        }
        Debug.Log("We are int he balls");

        if (Icon != null)
        {
            // For example, an icon sprite named "TrackGrass" is owned when the key
            // "TrackGrassUnlocked" exists.
            IsUnlocked = PlayerPrefs.HasKey(Icon.name + "Unlocked");
            if (IsUnlocked)
            {
                DisableButton();
            }
            if (PlayerPrefs.GetString("TrackSkin") == Icon.name)
            {
                EnableButton();
                Debug.Log("We have selected this ball");

            }
        }
        // Runs after the branches above and sets the final shown state from "TrackSkin".
        CheckIfIsSelected();
    }
    public bool SetIsUnlocked(string name)
    {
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

    public void ToggleVisible(float to, float duration)
    {
        IconToSwitch.DOFade(to, duration);
        GetComponent<Image>().DOFade(to, duration);
    }

    public void Clicked()
    {

        // Branches on the cached IsUnlocked flag: unowned skins are bought or send the player to
        // the Coins window, and owned skins are equipped.
        if (!IsUnlocked)
        {
            if (CurrencySystem.Instance.CanAfford(CoinCost))
            {
                // SpendMoney runs only after CanAfford has passed; here the money is spent before
                // the analytics event is logged.
                CurrencySystem.Instance.SpendMoney(CoinCost);
                Parameter param = new Parameter(Icon.name, CoinCost);
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, param);

                // Buying also equips the skin, so the following redraw shows it as equipped.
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
            // Equipping only rewrites "TrackSkin"; CheckIfIsSelected then redraws all active track
            // buttons.
            PlayerPrefs.SetString("TrackSkin", Icon.name);
            CheckIfIsSelected();

        }
    }

    /// <summary>
    /// Writes the ownership key and the selection, then refreshes IsUnlocked so later clicks equip
    /// instead of buying.
    /// </summary>
    public void PurchasedBall()
    {
        PlayerPrefs.SetString(Icon.name + "Unlocked", "Unlocked");
        PlayerPrefs.SetString("TrackSkin", Icon.name);
        SetIsUnlocked(Icon.name);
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

    public void EnableButton()
    {
        // This resets this button too, and the lines below then set its own equipped state.
        DisableAllButton();

        IsUnlocked = PlayerPrefs.HasKey(Icon.name + "Unlocked");

        if (IsUnlocked)
        {
            Debug.Log("Enabling the button");
            equipedStatus.SetActive(true);
            equipStatus.SetActive(false);
        }
        else
        {
            // A selected skin that isn't owned shows its price instead.
            ShowPrices();
        }
    }

    public void DisableButton()
    {
        // With no Icon, IsUnlocked keeps its earlier value.
        if (Icon != null)
            IsUnlocked = PlayerPrefs.HasKey(Icon.name + "Unlocked");
        // Owned skins that are not selected show the equip option.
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
        // Only active track buttons are found; inactive ones catch up in their own OnEnable.
        MiniGolfStore_TrackButton[] everyTrackButton = FindObjectsOfType<MiniGolfStore_TrackButton>();
        foreach (MiniGolfStore_TrackButton trackButton in everyTrackButton)
        {
            trackButton.DisableButton();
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
    /// Full opacity, cost window showing CoinCost, both equip marks hidden, and the button
    /// clickable.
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

        // Without listeners and with the Button off, a coming-soon track can't be bought.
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
    /// Icon also becomes the PlayerPrefs key for this track, so its sprite name must be unique
    /// among track buttons.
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
