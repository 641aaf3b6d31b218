/*
 * Keeps the first instance alive across scenes and hides its loading screen each time a scene
 * finishes loading. ShowLoadingScreen picks a random background and text, shows them, and calls
 * onShown after the delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenManager : MonoBehaviour
{
    public static LoadingScreenManager instance;

    public GameObject loadingScreen;
    public Image backgroundImage;
    public Text loadingText;

    public List<Sprite> backgrounds;
    public List<string> texts;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += HandleSceneLoaded;
        }
        else
        {
            // Later copies destroy their whole GameObject, including any other components on it.
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the kept instance subscribed, so only it unsubscribes.
        if (instance == this)
            SceneManager.sceneLoaded -= HandleSceneLoaded;
    }

    public void ShowLoadingScreen(LoadinScreenType type, Action onShown = null, float delay = 0)
    {
        int bgIndex = UnityEngine.Random.Range(0, backgrounds.Count);
        // The pair mode reuses the background index, so texts must be at least as many as
        // backgrounds; Random.Range's upper bound is exclusive, and an empty list fails on
        // indexing.
        int textIndex = type == LoadinScreenType.randomBgTextPair ? bgIndex : UnityEngine.Random.Range(0, texts.Count);

        backgroundImage.sprite = backgrounds[bgIndex];
        loadingText.text = texts[textIndex];
        loadingScreen.SetActive(true);

        StartCoroutine(CallWhenShown(onShown, delay));
    }

    IEnumerator CallWhenShown(Action onShown, float delay)
    {
        // WaitForSeconds follows scaled time, so the callback waits longer while the game is
        // slowed.
        yield return new WaitForSeconds(delay);

        if (onShown != null)
            onShown();
    }

    void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        loadingScreen.SetActive(false);
    }
}
