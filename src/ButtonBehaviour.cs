/*
 * Reports a button as ready when this component is enabled and any Button on it is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBehaviour : MonoBehaviour
{
    public bool IsButtonReady()
    {
        Button button = GetComponent<Button>();
        return enabled && (button == null || button.interactable);
    }
}
