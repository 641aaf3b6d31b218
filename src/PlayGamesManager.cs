/*
 * Keeps one persistent Google Play Games sign-in manager alive across scenes. On Start it
 * configures the platform to request email, an ID token and a server auth code. If an earlier
 * sign-in stored the AutoSignIn preference, it signs in again after two seconds. A successful
 * sign-in passes the ID token to FirebaseAuthHandler, remembers auto sign-in and downloads the
 * profile picture into a sprite. OnAuthStateChanged fires after every attempt, and
 * OnUserImageLoaded fires after a successful download.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using System.Collections;
using GooglePlayGames.BasicApi;

public class PlayGamesManager : MonoBehaviour {

    public static PlayGamesManager Instance;

    [Header("Editor Settings")]
    public bool editor_authStatus;

    Sprite userImageSprite;

    public Action OnAuthStateChanged = () =>
    {
        Debug.Log("PlayGamesManager: Auth State Changed");
    };

    public Action OnUserImageLoaded = () =>
    {
        Debug.Log("PlayGamesManager: User Image Downloaded");
    };

    public Sprite UserImageSprite
    {
        get
        {
            return userImageSprite;
        }
    }

    public bool IsAuthenticated
    {
        get
        {
            // Reports false instead of calling into a null platform instance.
            return PlayGamesPlatform.Instance != null ? PlayGamesPlatform.Instance.IsAuthenticated() : false;
        }
    }

    public string DisplayName
    {
        get
        {
            if (PlayGamesPlatform.Instance != null)
            {
                return IsAuthenticated ? PlayGamesPlatform.Instance.GetUserDisplayName() : "NotAvailable";
            }
            return "NotAvailable";
        }
    }

    void Awake()
    {
        // The first instance claims the singleton and survives scene loads, and any later copy
        // destroys its own GameObject.
        if (Instance == null && Instance != this)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start ()
    {
        Init();
	}

    void Init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .RequestEmail()
            .RequestIdToken()
            .RequestServerAuthCode(false)
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        // AutoSignIn is set only after a successful sign-in, so a first run waits for an explicit
        // SignIn call.
        if (PlayerPrefs.GetInt("AutoSignIn", 0) > 0)
        {
            StartCoroutine(DelayedSignIn());
        }
    }

    IEnumerator DelayedSignIn(float delay = 2.0f)
    {
        yield return new WaitForSeconds(delay);
        SignIn();
    }

    public void SignIn()
    {
        Debug.Log("PlayGamesManager:Attempting SignIn");
        PlayGamesPlatform.Instance.Authenticate((bool success)=>
        {
            if (success)
            {
                Debug.Log("PlayGamesManager: SignIn success");
                Debug.Log("PlayGamesManager: DisplayName= " + PlayGamesPlatform.Instance.GetUserDisplayName());
                // Hands the Play Games identity to Firebase using the ID token requested in Init,
                // so Init must run first.
                FirebaseAuthHandler.Instance.SignInWithGoogle(PlayGamesPlatform.Instance.GetIdToken());
                PlayerPrefs.SetInt("AutoSignIn", 1);
                LoadUserImage();
            }
            else
            {
                Debug.Log("PlayGamesManager: SignIn Failed");
            }
            // Runs on both outcomes, so listeners can read IsAuthenticated and DisplayName again.
            OnAuthStateChanged();
        });
    }

    public void LoadUserImage()
    {
        StartCoroutine(DownloadUserImage());
    }

    IEnumerator DownloadUserImage()
    {
        Debug.Log("PlayGamesManager: Image url=" + PlayGamesPlatform.Instance.GetUserImageUrl());
        WWW www = new WWW(PlayGamesPlatform.Instance.GetUserImageUrl());
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("PlayGamesManager: User Image downloaded");
            Texture2D texture = www.texture;
            // The pivot at 0.5, 0.5 centres the sprite over the whole downloaded texture.
            userImageSprite = Sprite.Create(texture, new Rect(0,0, texture.width, texture.height), Vector2.one * 0.5f);
            OnUserImageLoaded();
        }
        else
        {
            Debug.Log("PlayGamesManager: User Image Download Error = " + www.error);
        }
        www.Dispose();
    }
}
