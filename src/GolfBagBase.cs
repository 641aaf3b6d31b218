/*
 * While canClick is set, a click asks the scene's UnlockableItems to create its next item.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class GolfBagBase : MonoBehaviour
{
    public bool canClick = true;

    void OnMouseDown()
    {
        if (canClick)
            FindObjectOfType<UnlockableItems>().CreateNextItem();
    }
}
