/*
 * Collects tracks pushed by a MiniGolfFirebaseListener: Awake subscribes to its ItemReceived
 * event, and each event adds the carried ItemHolder to the Tracks list from a thread-pool task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class TrackReceivedEventArgs : EventArgs
{
    #region Public Fields

    public ItemHolder Track;

    #endregion

    #region Public Constructors

    public TrackReceivedEventArgs(ItemHolder track)
    {
        Track = track;
    }

    #endregion
}

public class TrackReceiver : MonoBehaviour
{
    public GameObject IncomingTracksHolder;

    private TaskCompletionSource<bool> source;

    public List<ItemHolder> Tracks;

    #region Public Fields

    public Text debugText;

    #endregion Public Fields

    #region Public Methods

    public void RetrieveTrack(object sender, TrackReceivedEventArgs e)
    {
        Task.Run(() =>
        {
            // The add runs off the main thread, so other code reading Tracks must lock on the same
            // list.
            lock (Tracks) Tracks.Add(e.Track); //Add Track to List
            // Only the first call completes the source; later TrySetResult calls return false.
            source.TrySetResult(true);
        });
    }

    #endregion Public Methods

    #region Private Methods

    private void Awake()
    {
        Tracks = new List<ItemHolder>();
        source = new TaskCompletionSource<bool>();
        // IncomingTracksHolder must carry the listener component, or the subscription on the next
        // line throws.
        var IncomingTracksManager = IncomingTracksHolder.GetComponent<MiniGolfFirebaseListener>();
        IncomingTracksManager.ItemReceived += RetrieveTrack; //attach
    }

    #endregion Private Methods
}
