using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Database;
using Firebase.Auth;

public class SaveAndLoadHandler : Singleton<SaveAndLoadHandler>
{
    //Holds on to instance of FirebaseRepo. Must pass in the unity editor
    public FirebaseRepo miniGolfRepo;
    //Holds on to instance of LocalRepo
    public LocalRepo miniGolfLocalRepo;

    public FirebaseAuthHandler miniGolfAuthHandler;

    //List of tracks
    public List<ItemHolder> Tracks;

    public void Start()
    {
        if(miniGolfAuthHandler == null)
        {
            miniGolfAuthHandler = FindObjectOfType<FirebaseAuthHandler>();
        }
        //instantiate new local repo instance
        miniGolfLocalRepo = new LocalRepo();

        //Setup event handlers for Firebase callbacks
        miniGolfRepo.OnRecievedTracks += RecievedTrackData;
    }

    /// <summary>
    /// Used for saving track instances
    /// </summary>
    /// <param name="track"></param>
    public void SaveTrack(ItemHolder track)
    {
        miniGolfLocalRepo.SaveTrack(track);
        miniGolfRepo.PushTrackData(track);
    }

    /// <summary>
    /// Used for loading all of the track instances.
    /// 
    /// Will check if the local memory exists, if not it will attempt to pull from firebase
    /// </summary>
    public void LoadAllTracks()
    {
        //Check if the local directory exists and check if it has track data
        if(miniGolfLocalRepo.DoesLocalVersionsExist())
        {
            Tracks = miniGolfLocalRepo.LoadTracks();
        }
        else
        {
            //Attempt to load tracks from firebase DB if local doesn't exist
            miniGolfRepo.RetrieveTracksByAuthId(miniGolfAuthHandler.AuthId);
        }
    }

    /// <summary>
    /// Recieved track data event from firebase 
    /// </summary>
    /// <param name="trackData"></param>
    private void RecievedTrackData(List<ItemHolder> trackData)
    {
        Tracks = trackData;
    }
}
