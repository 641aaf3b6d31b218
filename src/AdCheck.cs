using UnityEngine;
using System;

public class AdCheck : Singleton<AdCheck>
{
    /// <summary>
    /// GetLastTime time
    /// </summary>
    private DateTime LastTime;


    /// <summary>
    /// currentTime
    /// </summary>
    private DateTime currentTime;


    /// <summary> 
    /// InitialPlayTime
    /// </summary>
    private DateTime InitialPlayTime;


    /// <summary>
    /// NumberOfPlays is played
    /// </summary>
    private int NumberOfPlays;

    private bool Advertisable;

    [SerializeField]
    private int numberOfPlaysBeforeAdvertisable = 3; 

    [SerializeField]
    private int hoursBeforeAdvertisable = 72;

    [SerializeField]
    private int minutesBetweenAds = 10;

    [SerializeField]
    private bool dontDestroyOnLoad = true;

    /// <summary>
    /// Determines whether an ad can be shown.
    /// </summary>

    public bool canShowAd()
    {

        bool advertisable = true;
        getTimes();

        if (!checkOne_InitialHoursPlayed())
            advertisable = false;

        if (!checkTwo_NumberOfPlays())
            advertisable = false;

        if (!checkThree_LastAdvertShownOverMinutes())
            advertisable = false;

        Advertisable = advertisable;
        return advertisable;
    }

    /// <summary>
    /// Sets the last ad time displayed. (do not use)
    /// </summary>
    public void SetLastAdTime()
    {
        setLastAdTime();
    }

    /// <summary>
    /// Assigns values to how many plays are needed before advertising, how many hours before advertising,and how many minutes between ads.
    /// </summary>
    /// <param name="NumberOfPlaysBeforeAdvertisable"></param>
    /// <param name="HoursBeforeAdvertisable"></param>
    /// <param name="MinutesBetweenAds"></param>

    public void AssignValues(int NumberOfPlaysBeforeAdvertisable, int HoursBeforeAdvertisable, int MinutesBetweenAds)
    {
        numberOfPlaysBeforeAdvertisable = NumberOfPlaysBeforeAdvertisable;
        hoursBeforeAdvertisable = HoursBeforeAdvertisable;
        minutesBetweenAds = MinutesBetweenAds;
    }


    #region monobehaviour
    void Awake()
    {
        if (dontDestroyOnLoad)
            DontDestroyOnLoad(gameObject); 
    }
    #endregion

    /// <summary>
    /// Used to determenine if the user has played the game within the specified time period.
    /// </summary>
    /// <returns></returns>
    bool checkOne_InitialHoursPlayed()
    {
        return ((currentTime - InitialPlayTime).TotalHours >= hoursBeforeAdvertisable);
    }

    /// <summary>
    /// Used to determine if the user has played the amount of times defined.
    /// </summary>
    /// <returns></returns>
    bool checkTwo_NumberOfPlays()
    {
        return (NumberOfPlays >= numberOfPlaysBeforeAdvertisable);

    }

    /// <summary>
    /// used to determine if enough minutes have passed since the last ad time.
    /// </summary>
    /// <returns></returns>
    bool checkThree_LastAdvertShownOverMinutes()
    {
        return ((currentTime - LastTime).TotalMinutes >= minutesBetweenAds);
    }

    /// <summary>
    /// Used on load to pull the last time an ad is displayed.
    /// </summary>
    void getTimes()
    {
        currentTime = DateTime.Now;

        if (PlayerPrefs.HasKey("lastadtime"))
        {
            LastTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastadtime")));
        }
        else
        {
            setLastAdTime();
        }

        if (PlayerPrefs.HasKey("InitialPlayTime"))
        {
            InitialPlayTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("InitialPlayTime")));
        }
        else
        {
            setFirstTime();
        }

        if (PlayerPrefs.HasKey("NumberOfPlays"))
        {
            NumberOfPlays = PlayerPrefs.GetInt("NumberOfPlays");            
        }
        else
        {
            IncrementPlays();
            NumberOfPlays = 1;
        }

    }

    /// <summary>
    /// Sets the first time the game is open... If the save is deleted it will appear as a brand new install.
    /// </summary>
    void setFirstTime()
    {
        PlayerPrefs.SetString("InitialPlayTime", currentTime.ToBinary().ToString());
        InitialPlayTime = currentTime;
        Advertisable = false;
    }

    /// <summary>
    /// Sets the last ad time.
    /// </summary>
    void setLastAdTime()
    {
        currentTime = DateTime.Now;
        PlayerPrefs.SetString("lastadtime", currentTime.ToBinary().ToString());
        LastTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastadtime")));
    }

    /// <summary>
    /// Incriment plays.
    /// </summary>
    void IncrementPlays() {

        if(PlayerPrefs.HasKey("NumberOfPlays"))
        {
            int CurrentNumberOfPlays = PlayerPrefs.GetInt("NumberOfPlays");

            CurrentNumberOfPlays++;

            PlayerPrefs.SetInt("NumberOfPlays", CurrentNumberOfPlays);

        } else
        {
            PlayerPrefs.SetInt("NumberOfPlays", 1);
        }
    }

    /// <summary>
    /// Faux save. On Application quit will increase number of plays.
    /// </summary>
    private void OnApplicationQuit()
    {        
        IncrementPlays(); 
    }


}
