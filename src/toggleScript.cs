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
            // Stored as 1 or 0 under SaveTag, read back on the next Awake.
            PlayerPrefs.SetInt(SaveTag, toggleValue ? 1 : 0);
            eventToToggle.Invoke(toggleValue);
        }
    }

    public void RetrieveValueFromPLayerPrefs()
    {
        // With a stored key, the stored value is applied. Without one, the toggle resets to on.
        // Listeners are notified in both cases.
        if (PlayerPrefs.HasKey(SaveTag))
        {
            toggleValue = PlayerPrefs.GetInt(SaveTag) > 0;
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
