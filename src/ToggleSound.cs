using UnityEngine;

public class ToggleSound : MonoBehaviour
{
    public UnityEngine.UI.Image soundImage;
    public Sprite soundOn;
    public Sprite soundOff;
    public bool isSoundOn = true;

    /// <summary>
    /// Checks the sound preference through player prefs upon uses return and toggle the sound
    /// appropriatly.
    /// </summary>
    public void Start()
    {
		if (PlayerPrefs.HasKey("SoundOn"))
		{
			// PlayerPrefs has no bool type, so the flag is stored as 1 or 0. Any positive value
			// reads as on.
			isSoundOn = PlayerPrefs.GetInt("SoundOn") > 0;
		}
		else 
        {
			isSoundOn = true;
			// Writes the default so the key exists on the next launch.
			PlayerPrefs.SetInt("SoundOn", isSoundOn ? 1 : 0);
		}
		soundImage.sprite = isSoundOn ? soundOn : soundOff;
		// Only sources on GameObjects active at this moment are switched. Sources created later
		// keep their own enabled state.
		var audiosources = FindObjectsOfType<AudioSource>();
		foreach(var source in audiosources)
		{
            source.enabled = isSoundOn;
        }
    }

    /// <summary>
    /// Method to switch sound on and off from UI
    /// </summary>
    public void SwitchSound()
    {
        // toggle current bool and switch on tapped sprite.
        isSoundOn = !isSoundOn;
        soundImage.sprite = isSoundOn ? soundOn : soundOff;

        // toggle all soundsource off in scene
        var audiosources = FindObjectsOfType<AudioSource>();
        foreach (var source in audiosources)
        {
            source.enabled = isSoundOn;
        }

        // Saved after applying, so the stored value matches the state just set.
        PlayerPrefs.SetInt("SoundOn", isSoundOn ? 1 : 0);
    }
}
