using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackGroundMusicController : MonoBehaviour {

    static public BackGroundMusicController Instance;

    [Header ("Music Tracks")]
    public List<AudioClip> Tracks;
    public AudioClip currentSelectedTrack;

    AudioClip lastSelectedTrack;
    AudioSource audioSource;

    void Awake ()
    {
        // The first instance becomes Instance and survives scene loads; any later copy destroys
        // its own object.
        if(Instance == null && Instance != this)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        InitTrackSelected();
        PlayTrack();
    }

    void InitTrackSelected()
    {
        audioSource = GetComponent<AudioSource>();
        // Integer Random.Range excludes the upper bound; an empty list throws.
        currentSelectedTrack = Tracks[Random.Range(0, Tracks.Count)];
    }

    void SelectNextMusicTrack()
    {
        lastSelectedTrack = currentSelectedTrack;
        // Dropping the current track before picking keeps it out of this pick; with only one track
        // that track plays again.
        Tracks.Remove(currentSelectedTrack); // track to be played deleted
        currentSelectedTrack = Tracks.Count > 0 ? Tracks[Random.Range(0, Tracks.Count)] : lastSelectedTrack;
        Tracks.Add(lastSelectedTrack); // add the track deleted
    }

    void PlayTrack()
    {
        audioSource.clip = currentSelectedTrack;
        audioSource.Play();

        StartCoroutine(WaitForCompleteTrack());
    }

    IEnumerator WaitForCompleteTrack()
    {
        yield return new WaitForSeconds(currentSelectedTrack.length);
        OnTrackFinished();
    }

    void OnTrackFinished()
    {
        SelectNextMusicTrack();
        PlayTrack();
    }
}
