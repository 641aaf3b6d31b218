using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreSceneManager : MonoBehaviour
{
    private string sceneToLoad;

	public GameObject LoadingScreen;
	// Use this for initialization
	void Start ()
    {
        sceneToLoad = PlayerPrefs.GetString("LastScene");
	}
	
	public void LoadPreviousScene()
    {
		LoadingScreen.SetActive(true);
		// Loads the scene stored as "LastScene". The loading screen is switched on first so it shows
		// during the change.
		SceneManager.LoadScene(sceneToLoad);

	}

	public void LoadLevelSelectionScene()
	{
		LoadingScreen.SetActive(true);
		// Loads by name, so "LevelSelection" must be listed in the build settings.
		SceneManager.LoadScene("LevelSelection");
	}
}
