using UnityEngine;
using UnityEngine.UI;

public class toggleScript : MonoBehaviour
{
    public ButtonBehaviour buttonToToggle;
    [SerializeField]
    ToggleEvent eventToToggle;
    Image image;
    [SerializeField]
    bool toggleValue = true;
    [SerializeField]
    string SaveTag;
    // Use this for initialization
    void Awake()
    {
        // Expects the first child to carry an Image. Its visibility mirrors toggleValue.
        image = transform.GetChild(0).GetComponent<Image>();
        RetrieveValueFromPLayerPrefs();
    }

    public void Toggle()
    {
        // Taps are ignored until the button reports ready.
        if (buttonToToggle.IsButtonReady())
        {
            Debug.Log("TRIGGERED");
            toggleValue = !toggleValue;
            image.enabled = toggleValue;
            // Toggle does not write anything to PlayerPrefs.
            eventToToggle.Invoke(toggleValue);
        }
    }

    public void RetrieveValueFromPLayerPrefs()
    {
        // With a stored key, the serialized toggleValue is applied as is. Without one, the toggle
        // resets to on. Listeners are notified in both cases.
        if (PlayerPrefs.HasKey(SaveTag))
        {
            image.enabled = toggleValue;
            eventToToggle.Invoke(toggleValue);
        }
        else {
            image.enabled = true;
            toggleValue = true;
            eventToToggle.Invoke(true);
        }
    }

    [System.Serializable]
    public class ToggleEvent : UnityEngine.Events.UnityEvent<bool> { }
}
