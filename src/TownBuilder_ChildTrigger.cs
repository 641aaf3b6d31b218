/*
 * While a child collider overlaps any item other than its own parent item, it marks that parent as
 * not placeable.
 */
using UnityEngine;

public class TownBuilder_ChildTrigger : MonoBehaviour
{
	public void OnTriggerStay(Collider hit)
    {
        if(hit.GetComponent<TownBuilder_Item>() != null && hit.GetComponent<TownBuilder_Item>() != GetComponentInParent<TownBuilder_Item>())
        {
            Debug.LogError("This Child hit something else" + hit.name);
            GetComponentInParent<TownBuilder_Item>().canPlace = false;
        }
    }
}
