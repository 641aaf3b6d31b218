/*
 * Collects button handlers. Each menu loader resets the time scale and loads its scene from the
 * loading screen's callback. Track actions reach the TownBuilder scene's objects only while that
 * scene is active, and small wrappers toggle item placement or start sign-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DoozyUI;

public class UIHelper : MonoBehaviour
{

    public void PauseButton() {
        UIManager.ShowUiElement("Level", "Uncategorized");
    }

    public void ResumeButton() {

    }

    public void LoadTraksCreatorMenuScene() {
        // Time.timeScale persists across scene loads, so setting it back to 1 keeps a paused game
        // from leaving the loading screen and the next scene frozen.
        Time.timeScale = 1;
        LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                SceneManager.LoadScene("TrackSlotsMenu_worlds");
            }, 0.0f);
    }

    public void LoadTrackPlayMenuScene() {
        Time.timeScale = 1;
        LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                SceneManager.LoadScene("TrackSelection_worlds");
            }, 0.0f);
    }

    public void LoadMainMenuScene() {
        Time.timeScale = 1;
        LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                // Loads by build index 1 rather than by name.
                SceneManager.LoadScene(1);
            }, 0.0f);
    }

    public void LoadStoreMenuScene() {
        Time.timeScale = 1;
        LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                SceneManager.LoadScene("Store_worlds");
            }, 0.0f);
    }

    public void LoadLevelSelectionMenu() {
        Time.timeScale = 1;
        LoadingScreenManager.instance.ShowLoadingScreen(
            LoadinScreenType.randomBgRandomText,
            () => {
                SceneManager.LoadScene("Minigolf_LevelSelection");
            }, 0.0f);
    }

    public void TestTrack() {
        // Contains makes any scene name with TownBuilder in it count, and in other scenes nothing
        // is looked up.
        if (SceneManager.GetActiveScene().name.Contains("TownBuilder")) {
            FindObjectOfType<TestTrack>().Test();
        }
        else {
            Debug.Log("UIHelper: Testig track skipped --- Not in TownBuilder Scene");
        }
    }

    public void RetryTrackPlay() {
        // The time scale is reset even when the scene check below fails.
        Time.timeScale = 1;
        if (SceneManager.GetActiveScene().name.Contains("TownBuilder")) {
            FindObjectOfType<TestTrack>().RetryTrack();
        }
    }

    public void SubmitTrackRating() {
        if (SceneManager.GetActiveScene().name.Contains("TownBuilder")) {
            FindObjectOfType<TrackUploadController>().UpdateTrackPlayAndRating();
        }
    }



    public void DisbaleItemPLacement() {
        GlobalSettings.Instance.CanPlaceItems = false;
    }

    public void EnableItemPLacement() {
        GlobalSettings.Instance.CanPlaceItems = true;
    }

    public void PlayGamesSignIn() {
        PlayGamesManager.Instance.SignIn();
    }

    /// <summary>
    /// Waits delay seconds of scaled game time, 3 by default, then loads the named scene; it runs
    /// only when started with StartCoroutine, and a time scale of 0 stalls it.
    /// </summary>
    IEnumerator DelayedLoadSceneByName(string name, float delay = 3f) {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Same as above but loads by build index.
    /// </summary>
    IEnumerator DelayedLoadSceneByIndex(int index, float delay = 3f) {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(index);
    }
}
