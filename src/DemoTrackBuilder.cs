/*
 * Loads every saved track on start. On request it reads a track as JSON from the TownBuilder
 * resource, stamps it with the signed-in user's id and passes it to SaveAndLoadHandler to save.
 */
using Firebase.Auth;
using Firebase.Database;
using System.Collections.Generic;
using UnityEngine;

public class DemoTrackBuilder : MonoBehaviour {

    private ItemHolder itemHolder;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        Singleton<SaveAndLoadHandler>.Instance.LoadAllTracks();
    }

    public void ReadInTrackAndUpsert()
    {
        var res = Resources.Load("TownBuilder");

        itemHolder = JsonUtility.FromJson<ItemHolder>(res.ToString());

     
        itemHolder.UserId = FirebaseAuthHandler.Instance.AuthId;
        Singleton<SaveAndLoadHandler>.Instance.SaveTrack(itemHolder);
    }

    public void ReadInAllTracks(List<ItemHolder> tracks)
    {
    }


}
