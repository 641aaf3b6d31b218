/*
 * Fills a reward card's name text and icon image with the given values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockableItemProperties : MonoBehaviour
{
    public Text itemName;
    public Image itemIcon;

    public void SetImage(string name, Sprite image)
    {
        itemName.text = name;
        itemIcon.sprite = image;

    }
}
