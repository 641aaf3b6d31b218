/*
 * Shows a shop item's details in a popup. OpenWindow hides the shop canvas, fills the texts,
 * spawns a preview model picked by the icon sprite's name, and shows either the store price or a
 * given cost. PurchaseItem then buys through Purchaser or spends in-game currency, and CloseWindow
 * destroys the preview and restores the shop canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InfoWindow : MonoBehaviour
{

    public GameObject[] items;

    private GameObject CreatedBall;
    public Transform positionForItem;
    //This Will be populated when the player clicks the shop
    public string OpenTab;
    public string IAPID;
    public Text Title;
    public Text Description;
    public Text Cost;
    public Image Icon;
    public CanvasGroup Shop;
    public GameObject buttonClicked;
    //Independent Values
    public Vector3 TrackOffset;
    public Vector3 BallOffset;
    public Vector3 TrackScale;
    public Vector3 BallScale;
    public Vector3 TrackRotationOffSet;


    #region Mono Methods
    public void Start()
    {

    }
    #endregion

    #region Shop Methods
    public void OpenWindow(string iapid, string catagory, string title, string description,string cost, Sprite image)
    {
        Shop.alpha = 0;
        Shop.interactable = false;
        Shop.blocksRaycasts = false;
        gameObject.SetActive(true);
        //Passed by shopitem script when the item was clicked.
        OpenTab = catagory;
        IAPID = iapid;
        Icon.sprite = image;
        Title.text = title;
        Description.text = description;
        // This must come after Icon.sprite is set, because FindBall matches on the sprite's name,
        // not on the name passed in.
        CreateShopItem(Icon.name);
        // A non-empty IAP id takes the price from the store's localized string; PurchaseItem later
        // uses the same id to choose the store path.
        if (!string.IsNullOrEmpty(IAPID))
            Cost.text = Purchaser.m_StoreController.products.WithID(IAPID).metadata.localizedPriceString;
        else
            Cost.text = cost;
    }

    /// <summary>
    /// HEY!! WATCH OUT!! THIS IS NOT THE TRACKS DATABASE!
    /// IT IS A LOCALIZED DATABASE
    /// </summary>
    /// <param name="itemName"></param>
    /// 
    public void CreateShopItem(string itemName)
    {
        Vector3 scaletemp = new Vector3();
        GameObject rotationItem;
        rotationItem = Instantiate(FindBall(itemName), Vector3.zero, Quaternion.identity);
        rotationItem.transform.parent = transform.Find("ItemPosition");
        rotationItem.transform.localPosition = Vector3.zero;

        // Sprite names containing "ball" get the ball offset and scale; every other item gets the
        // track values.
        if (Icon.sprite.name.Contains("ball"))
        {
            rotationItem.transform.localPosition = BallOffset;
            scaletemp = BallScale;
        }
        else
        {
            rotationItem.transform.localPosition = TrackOffset;
            scaletemp = TrackScale;
        }

        rotationItem.transform.localScale = scaletemp;
        // Only prefabs tagged ShopTrack get the fixed rotation.
        if (rotationItem.tag == "ShopTrack")
        {
            rotationItem.transform.eulerAngles = TrackRotationOffSet;
        }
        CreatedBall = rotationItem;
    }

    public void DeleteBall()
    {
        Destroy(CreatedBall);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// HEY WATCH OUT THIS IS THE TRACK DATABASE!
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject FindBall(string name)
    {
        // Returns the first prefab whose name equals the icon sprite's name, or null when none
        // matches.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].name == Icon.sprite.name)
            {
                print("Selected Ball To Show Is" + items[i].name);
                return items[i];
            }
        }
        return null;
    }

    public void CloseWindow()
    {
        DeleteBall();
        IAPID = string.Empty;
        OpenTab = string.Empty;
        Shop.alpha = 1;
        Shop.interactable = true;
        Shop.blocksRaycasts = true;
        gameObject.SetActive(false);
    }

    public void PurchaseItem()
    {
        if (!string.IsNullOrEmpty(IAPID))
        {
            print("The IAP Code Was not emptyIAP CODE IS : " + IAPID);
            FindObjectOfType<Purchaser>().BuyItem(IAPID);
            CloseWindow();
            return;
        }
        // Without an IAP id, the sprite name is saved as the chosen item under the tab key,
        // Cost.text must parse as an integer, and the item is marked unlocked with a value of 1.
        PlayerPrefs.SetString(OpenTab, Icon.sprite.name);
        CurrencySystem.Instance.SpendMoney(int.Parse(Cost.text));
        PlayerPrefs.SetInt(Icon.sprite.name + "Unlocked", 1);
        CloseWindow();
    }



    #endregion






}
