/*
 * Shows either the pause button or the exit-testing button, and rechecks which one on Start and on
 * each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitTestingButtonsSetup : MonoBehaviour
{

    [Header("References Setup")]
    public GameObject pauseButtonObj;
    public GameObject extiTestingButtonObj;

    private void Start() {
        SetButtons();
    }

    private void OnEnable() {
        SetButtons();
    }

    public void SetButtons() {
        // Both tests are substring matches, so any scene name containing TownBuilder and any
        // TrackOpenMode value containing creator qualify; a missing key reads as empty and shows
        // pause.
        if (SceneManager.GetActiveScene().name.Contains("TownBuilder") && PlayerPrefs.GetString("TrackOpenMode", string.Empty).Contains("creator")) {
            pauseButtonObj.SetActive(false);
            extiTestingButtonObj.SetActive(true);
        } else {
            pauseButtonObj.SetActive(true);
            extiTestingButtonObj.SetActive(false);
        }
    }

    public void ExitTrackTestingMode() {
        FindObjectOfType<TestTrack>().ReturnToEditing(false);
    }

}
