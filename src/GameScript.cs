/*
 * Holds one level's state: shots left, strokes taken and a completion flag. Victory sets
 * isLevelComplete, the flag the play loop polls, and shows the completion panel; LevelFailed
 * reports a mood event and shows the failure panel.
 */
using UnityEngine;
using DoozyUI;

public class GameScript : MonoBehaviour
{
    public PowerBarController powerBar;
    public int shotsAllowed;
    public int currentNumberOfStrokes;
    public bool isLevelComplete;

    [Header("Hazards")]
    public GameObject splashSound;
    public GameObject outOfBoundsSound;
    public GameObject waterHazard;
    public GameObject outOfBounds;

    [Header("UI")]
    public GameObject doubleCurrencyButton;
    public GameObject loadingScreen;

    void Awake()
    {
        // The fallback search runs only when no bar was assigned, and FindObjectOfType skips
        // inactive objects.
        if (powerBar == null)
            powerBar = FindObjectOfType<PowerBarController>();
    }

    public void UpdateShotsLeft()
    {
        // Each call lowers the count by one with no lower bound.
        shotsAllowed -= 1;
    }

    public void LevelFailed()
    {
        MoodScoreManager.instance.ProcessMoodEvent(MoodEvent.lvlFailed);
        UIManager.ShowUiElement("LevelFailed", "LevelMenu");
    }

    public void Victory()
    {
        isLevelComplete = true;
        UIManager.ShowUiElement("LevelComplete", "LevelMenu");
    }

    public void DisableLoadingScreen()
    {
        loadingScreen.SetActive(false);
    }
}
