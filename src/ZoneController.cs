/*
 * Cycles through an array of zone objects with wraparound at both ends; after each step only the
 * zone at index stays active. Start loads the stored promotion count, which is 0 when none is
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ZoneController : MonoBehaviour
{
    public GameObject[] zones;
    public int index;
    public int currentPromoCount;
    public int promotionFrequency;



    public void Start()
    {
        currentPromoCount = PlayerPrefs.GetInt("CurrentPromoCount");
    }

    public void NextZone()
    {
        index++;
        // With three zones, index 2 steps forward to 0, and PreviousZone takes 0 back to 2.
        if (index >= zones.Length)
        {
            index = 0;
        }



        foreach (var zone in zones)
        {
            zone.SetActive(false);
        }

        zones[index].SetActive(true);
    }

    public void PreviousZone()
    {
        index--;
        if (index < 0)
        {
            index = zones.Length - 1;
        }



        foreach (var zone in zones)
        {
            zone.SetActive(false);
        }

        zones[index].SetActive(true);
    }
}
