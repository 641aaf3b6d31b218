/*
 * Watches the database location described by Path. Each child-added snapshot becomes an
 * ItemHolder, which is raised through ItemReceived. RetrieveAll reads the whole location once as a
 * task. Listening starts in Start, and the handler is detached in OnDisable.
 */
using Firebase.Database;
using System;
using System.Threading.Tasks;
using UnityEngine;

public class MiniGolfFirebaseListener : MonoBehaviour
{
    public FirebasePath Path;


    public event EventHandler<TrackReceivedEventArgs> ItemReceived;

    void OnChildAdded(object sender, ChildChangedEventArgs e)
    {
        var snapshot = e.Snapshot;
        HandleChildAdded(snapshot);
    }

    private void Start()
    {
        Path.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).ChildAdded += OnChildAdded;
    }

    void OnDisable()
    {
        Path.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).ChildAdded -= OnChildAdded;
    }

    private void HandleChildAdded(DataSnapshot snapshot)
    {
        ItemHolder track = JsonUtility.FromJson<ItemHolder>(snapshot.GetRawJsonValue());
        // Copying the event to a local before the null check keeps a subscriber removed in between
        // from causing a call on null.
        EventHandler<TrackReceivedEventArgs> evnt = ItemReceived;
        if (evnt != null && ItemReceived != null)
        {
            evnt(this, new TrackReceivedEventArgs(track));
        }
    }

    /// <summary>
    /// Retrieves all tracks from Firebase
    /// </summary>
    /// <returns>ItemHolder container</returns>
    public Task<ItemHolder> RetrieveAll()
    {
        return Path.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).GetValueAsync().ContinueWith(task =>
        {
            // A faulted read, like a read that did not complete, resolves to a new empty
            // ItemHolder rather than a faulted task.
            if (task.IsFaulted)
            {
                //just fill with blank
                return Task.FromResult(new ItemHolder());
            }
            else
            {
                if (task.IsCompleted)
                {
                    ItemHolder itemHolder = JsonUtility.FromJson<ItemHolder>(task.Result.GetRawJsonValue());
                    
                    return Task.FromResult(itemHolder);
                }
                return Task.FromResult(new ItemHolder());
            }
        }).Unwrap();
    }
}
