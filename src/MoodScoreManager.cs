/*
 * Keeps mood scores that fade toward zero over time and keeps the all-time score between runs. One
 * MoodScoreManager lives across scene loads. Its Awake loads the all-time score from a binary
 * file. Each MoodEvent adds its matching Mood's effect to the session and all-time scores, sets
 * the last score to that effect, and saves the all-time score. Fade is applied lazily, only when a
 * score is read through its property or changed, not every frame.
 */
using System;
using System.Collections.Generic;
using Torlarix.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class MoodScoreManager : MonoBehaviour
{
    #region Singleton Class

    /// <summary>
    /// Set by the first Awake to run; any later copy destroys its own GameObject, so this is the
    /// surviving manager.
    /// </summary>
    [HideInInspector] public static MoodScoreManager instance;

    #endregion

    #region Exposed Variables

    [Header("Fade Settings")] [SerializeField] [Tooltip("Score Fade Per Unit over Time In Seconds")]
    private float sessionScoreFadeTimePerUnit = 60;

    [SerializeField] [Tooltip("Score Fade Per Unit over Time In Seconds")]
    private float alltimeScoreFadeTimePerUnit = 60;

    [HideInInspector] public List<Mood> moodList;

    #endregion

    #region Hidden Variables

    private MoodScore lastMood = null;
    private MoodScore sessionMood = null;
    private MoodScore allTimeMood = null;

    public MoodScore LastMood
    {
        get
        {
            if (lastMood == null)
            {
                // Unlike the other two properties, this getter never fades the score; it changes
                // only through Reset.
                lastMood = new MoodScore(60);
            }

            return lastMood;
        }
    }

    public MoodScore SessionMood
    {
        get
        {
            if (sessionMood == null)
            {
                sessionMood = new MoodScore(sessionScoreFadeTimePerUnit);
            }

            // Reading applies the fade built up since the last update, so the returned score
            // reflects elapsed time.
            sessionMood.UpdateFade();

            return sessionMood;
        }
    }

    public MoodScore AllTimeMood
    {
        get
        {
            if (allTimeMood == null)
            {
                allTimeMood = new MoodScore(alltimeScoreFadeTimePerUnit);
            }

            allTimeMood.UpdateFade();

            return allTimeMood;
        }
    }

    private MoodEvent lastMoodEvent;

    private string activeSceneName = "MainMenu_worlds";

    #endregion

    #region Unity Functions

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            LoadScores();

            SceneManager.sceneLoaded += this.HandleSceneLoaded;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Reads the backing fields directly, so it relies on LoadScores having run in Awake. Only the
    /// first matching Mood entry is applied and saved; an unmatched event is still stored in
    /// lastMoodEvent.
    /// </summary>
    public void ProcessMoodEvent(MoodEvent moodEvent)
    {
        for (int i = 0; i < moodList.Count; i++)
        {
            if (moodList[i].moodEvent == moodEvent)
            {
                sessionMood.ProcessMood(moodList[i]);
                allTimeMood.ProcessMood(moodList[i]);
                lastMood.Reset(moodList[i].effect);

                SaveScores();
                Debug.Log("Session Mood Score : " + sessionMood.score + " :: <> :: All Time Mood Score Is" +
                          allTimeMood.score);
                break;
            }
        }

        lastMoodEvent = moodEvent;
    }

    #endregion

    #region Private Function

    void HandleSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        activeSceneName = scene.name;
    }

    void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        // A negative last score records a frustrated exit, and zero or above a natural one; this
        // also saves the scores.
        ProcessMoodEvent(LastMood.score < 0 ? MoodEvent.GameExitFrustrated : MoodEvent.GameExitNatural);
    }

    void SaveScores()
    {
        string moodDataPath = Application.persistentDataPath + "/MoodScore.dat";


        // Only the all-time score is written, so session and last scores start fresh on each
        // launch.
        FileUtility.SaveFileBinary(allTimeMood, moodDataPath);
    }

    void LoadScores()
    {
        string moodDataPath = Application.persistentDataPath + "/MoodScore.dat";

        lastMood = new MoodScore(60);
        sessionMood = new MoodScore(sessionScoreFadeTimePerUnit);
        allTimeMood = new MoodScore(alltimeScoreFadeTimePerUnit);

        // Keeps its defaults when no save file exists.
        MoodScore temp = new MoodScore(alltimeScoreFadeTimePerUnit);

        if (FileUtility.FileExists(moodDataPath))
        {
            FileUtility.LoadFileBinary(ref temp, moodDataPath);
        }

        allTimeMood = temp;
    }

    #endregion

    #region Sub-class

    [Serializable]
    public class MoodScore
    {
        public float score;
        public DateTime lastUpdateTime;

        [Tooltip("Fade Time Per Unit Score In seconds")]
        public double fadeTimePerUnit = 60;

        public MoodScore(float fadeTimePerUnit = 60)
        {
            this.fadeTimePerUnit = fadeTimePerUnit;

            this.score = 0;
            lastUpdateTime = DateTime.Now;
        }

        public void UpdateFade()
        {
            // Gaps under a second return early without moving lastUpdateTime, so short intervals
            // add up until one full second has passed.
            if ((DateTime.Now - lastUpdateTime).TotalSeconds < 1)
            {
                return;
            }

            // With score 5, fade 60 and 120 s elapsed, the step is 2 and the score becomes 3. With
            // score -3 and 600 s elapsed, the step is clamped to 3, so the score stops at 0
            // instead of crossing it.
            float diffAmount = Mathf.Clamp((float) ((DateTime.Now - lastUpdateTime).TotalSeconds / fadeTimePerUnit), 0,
                Mathf.Abs(score));
            score -= Mathf.Sign(score) * diffAmount;

            lastUpdateTime = DateTime.Now;
        }

        public void ProcessMood(Mood mood)
        {
            // Fading first keeps the new effect from losing value for time that passed before it
            // arrived.
            UpdateFade();
            score += mood.effect;
        }

        public void Reset(float score)
        {
            this.score = score;
            // Restarts the fade clock so the new score begins fading from now.
            this.lastUpdateTime = DateTime.Now;
        }
    }

    [Serializable]
    public struct Mood
    {
        public MoodEvent moodEvent;
        public float effect;
    }

    #endregion
}
