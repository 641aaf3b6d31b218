/*
 * Runs the bag-opening reward sequence: it picks distinct random prefabs, reveals one card per
 * CreateNextItem call, then unlocks them and lays the cards in a grid. GetBagToOpen and
 * SelectItems set the bag and items first. itemList is found in OnEnable, so the object must be
 * enabled before SelectItems. CollectAllItems works only once the collect button has appeared; it
 * destroys the cards, closes the bag, returns to the HUD and refreshes every shop tab's unlock
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Firebase.Analytics;

public class UnlockableItems : MonoBehaviour
{


    public GameObject[] allBags;
    public GameObject currentOpenBag;

    public Transform parent;
    public Transform startPos;
    public Transform mainItemPosition;
    public Transform gridPosition;
    public GridLayoutGroup grid;

    public int amountOfItemsToUnlock;

    public List<GameObject> allItems;
    public GameObject iconPrefab;

    public List<GameObject> selectedItems;
    GameObject previousCard;
    public GameObject shine;

    public GameObject tapToOpenText;

    bool canClick;
    public GameObject collectButton;
    public TownBuilder_PrefabList itemList;

    public TownBuilder_UI_Shop shop;
    GameObject newCard;
    public List<GameObject> createdCards;

    public void SelectItems(int amount)
    {
        index = 0;
        createdCards.Clear();
        selectedItems.Clear();



        // A duplicate draw decrements i so the slot is retried, and the Count guard ends the loop
        // once every prefab is chosen. For example, amount 5 with 3 prefabs stops at 3, and an
        // empty list draws nothing.
        for (int i = 0; i < amount && selectedItems.Count < itemList.PrefabList.Count; i++)
        {
            GameObject newItem = itemList.PrefabList[Random.Range(0, itemList.PrefabList.Count)];

            if (!selectedItems.Contains(newItem))
            {
                selectedItems.Add(newItem);
            }
            else
            {
                i--;
            }
        }
    }
    public void OnEnable()
    {
        tapToOpenText.transform.DOScale(1f, 1f).SetEase(Ease.OutBounce);
        itemList = FindObjectOfType<TownBuilder_PrefabList>();
    }


    /// <summary>
    /// Next entry of selectedItems to reveal; SelectItems resets it to 0.
    /// </summary>
    int index = 0;
    public void CreateNextItem()
    {

        // Reached on the call after the last card is revealed, so with 3 items the fourth call
        // runs this finish branch.
        if (index >= selectedItems.Count)
        {
            FindObjectOfType<GolfBagBase>().canClick = false;
            FindObjectOfType<GolfBagBase>().GetComponent<Animator>().StopPlayback();

            UnlockSelectedItems();
            CompleteAllAnimations(previousCard, shine, newCard);
            previousCard.transform.DOScale(0f, 0.5f);
            shine.transform.DOScale(0f, 0.5f);
            ScaleOutMainGameObjectAndParentToTheGrid();

            void ScaleOutMainGameObjectAndParentToTheGrid()
            {
                currentOpenBag.transform.DOScale(0f, 1f).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    currentDelay = 0f;
                    foreach (var card in createdCards)
                    {
                        card.transform.SetParent(grid.transform, false);
                        card.transform.Find("Title").gameObject.SetActive(false);

                        card.transform.DOScale(0, 0);
                        currentDelay += timeBetweenScaling;
                        // Each card waits one step longer than the last: with timeBetweenScaling
                        // 0.15 and 4 cards, the delays are 0.15, 0.3, 0.45 and 0.6 s.
                        card.transform.DOScale(1.5f, 0.4f).SetDelay(currentDelay).SetEase(Ease.OutBack);


                    }
                });

                // The delay, 0.15 × 4 + 0.5 = 1.1 s for 4 cards, counts from this call. canClick
                // turns true only when this scale tween completes, which gates CollectAllItems.
                collectButton.transform.DOScale(1f, 1f).OnComplete(() => { canClick = true; }).SetEase(Ease.OutBounce).SetDelay(timeBetweenScaling * createdCards.Count + .5f);
                //show one collect button
            }
            return;
        }

        GameObject newItemToOpen = selectedItems[index];

        // Earlier tweens are forced to finish before shrinking, so a quick tap does not leave the
        // previous card mid-jump.
        if (previousCard != null)
        {
            CompleteAllAnimations(previousCard, shine, newCard);
            previousCard.transform.DOScale(0f, 0.5f);
            shine.transform.DOScale(0f, 0.5f);
        }

        tapToOpenText.transform.DOScale(0f, 1f).SetEase(Ease.InBounce);

        newCard = Instantiate(iconPrefab, startPos.position, Quaternion.identity);
        newCard.GetComponent<UnlockableItemProperties>().SetImage(newItemToOpen.name, newItemToOpen.GetComponent<Item>().myIcon);
        newCard.transform.DOComplete();
        // Passing true keeps the world position from startPos when the card moves under parent.
        newCard.transform.SetParent(parent, true);

        newCard.transform.DOScale(0f, 0);
        newCard.transform.DOScale(1.5f, 2f).SetEase(Ease.OutCubic).SetDelay(.5f);
        shine.transform.DOScale(1f, 1f).SetDelay(1f);

        newCard.transform.DOJump(mainItemPosition.position, 35f, 1, 2f).SetEase(Ease.InOutExpo);

        previousCard = newCard;
        createdCards.Add(newCard);
        index++;

    }

    public void UnlockSelectedItems()
    {
        foreach (var item in selectedItems)
        {
            item.GetComponent<Item>().UnlockMe();
        }
    }
     
    public void CompleteAllAnimations(params GameObject[] allTweens)
    {
        if (allTweens.Length > 0)
        {
            foreach (var t in allTweens)
            {
                // DOComplete jumps every running tween on the transform to its end values.
                t.transform.DOComplete(false);
            }
        }
    }

    public void GetBagToOpen(string name)
    {
        // Every bag with a matching name is activated, and the last match becomes currentOpenBag;
        // with no match, the previous bag stays current.
        foreach (var item in allBags)
        {
            if (item.name == name)
            {
                item.SetActive(true);
                currentOpenBag = item;
            }
        }
    }

    public void ShowCollectButton()
    {

    }

    public float timeBetweenScaling = 0.15f;
    public float currentDelay;
    public void CollectAllItems()
    {
        if (!canClick)
            return;
        currentDelay = 0f;
        CompleteAllAnimations(collectButton);
        collectButton.transform.DOScale(0f, 0f);

        foreach (var card in createdCards)
        {
            card.transform.SetParent(parent);
            currentDelay += timeBetweenScaling;
            // Each card is destroyed only after its staggered shrink completes.
            card.transform.DOScale(0f, 0.4f).SetDelay(currentDelay).SetEase(Ease.InBack).OnComplete(() => Destroy(card));
        }

        currentOpenBag.transform.DORestart(true);
        currentOpenBag.GetComponent<Animator>().SetBool("Open", false);
        currentOpenBag.SetActive(false);

        DoozyUI.UIManager.ShowUiElement("Hud", "TownBuilder");
        DoozyUI.UIManager.HideUiElement("BagSelection", "TownBuilder");
        DoozyUI.UIManager.HideUiElement("UnlockedItemsPanel", "TownBuilder");

        // Re-reads each tab's unlock flags from PlayerPrefs so the shop reflects the new unlocks;
        // every entry in Tabs needs a TownBuilder_StockAndPricing.
        foreach (var tab in shop.Tabs)
            tab.GetComponent<TownBuilder_StockAndPricing>().SetUnlockedItems();
    }
}
