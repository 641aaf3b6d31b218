/*
 * Spawns item prefabs far from the scene and saves a screenshot of each as a PNG named after the
 * spawned object. Items can be captured one at a time or a whole stock list at once. Capture can
 * also be split in two: PlaceItemForIconTaking spawns an object into the shared createdObject
 * field, then the parameterless TakePics captures it and destroys it. TakePic spawns nothing and
 * names the file from itemName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IconPictureTool : MonoBehaviour
{
    public GameObject createdObject;
    public string itemName;

    public IEnumerator TakePics(TownBuilder_StockAndPricing.TownBuilder_ItemProperties item)
    {
        GameObject icon = Instantiate(item.prefab, new Vector3(-25000, 1500, -6000), Quaternion.identity);
        // Instantiate appends "(Clone)", which is 7 characters, so "Tree(Clone)" becomes "Tree".
        icon.name = icon.name.Substring(0, icon.name.Length - 7);
        ScreenCapture.CaptureScreenshot("Assets/Resources/TownBuilderIcons/Icons/" + icon.name + ".png");
        Debug.Log("Doing it");
        // The screenshot is written at the end of the frame, so the object must survive until
        // then.
        yield return new WaitForEndOfFrame();
        DestroyImmediate(icon);
    }


    public IEnumerator TakePics(TownBuilder_StockAndPricing items)
    {
        Debug.Log("Amount of items : " + items.itemsForSale.Count);
        foreach (TownBuilder_StockAndPricing.TownBuilder_ItemProperties item in items.itemsForSale)
        {
            createdObject = Instantiate(item.prefab, new Vector3(-25000, 1500, -6000), Quaternion.identity);
            createdObject.name = createdObject.name.Substring(0, createdObject.name.Length - 7);
            // Waits one frame so the new object is rendered before the capture is requested.
            yield return new WaitForEndOfFrame();
            ScreenCapture.CaptureScreenshot("Assets/Resources/TownBuilderIcons/Icons/" + createdObject.name + ".png");
            // Several frames pass before the object is destroyed and the next one is spawned at
            // the same spot.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            Debug.Log("Item name is : " + createdObject.name + "Name In Store is " + item.prefab.name);
            DestroyImmediate(createdObject);
        }
    }

    public IEnumerator TakePics()
    {
        // Relies on PlaceItemForIconTaking having set createdObject first.
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot("Assets/Resources/TownBuilderIcons/Icons/" + createdObject.name + ".png");
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Debug.Log("Took The Shot");
        DestroyImmediate(createdObject);
    }

    public void PlaceItemForIconTaking(int index, TownBuilder_StockAndPricing items)
    {
        createdObject = Instantiate(items.itemsForSale[index].prefab, new Vector3(-25000, 1500, -6000), Quaternion.identity);
        createdObject.name = createdObject.name.Substring(0, createdObject.name.Length - 7);
    }

    public void TakePic()
    {
        // itemName must be set beforehand because nothing is spawned here.
        ScreenCapture.CaptureScreenshot("Assets/Resources/TownBuilderIcons/Icons/" + itemName + ".png");
        Debug.Log("Town Builder : Taking a single shot");
    }
}
