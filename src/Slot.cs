/*
 * Holds a slot's unlocked flag and occupying track id; RemoveTrack zeroes the id and clears
 * occupancy without relocking.
 */
using UnityEngine;

public class Slot : MonoBehaviour {

    public bool IsUnlocked { get; private set; }
    public bool IsOccupied { get; private set; }
    public int TrackId { get; private set; }


    public void OccupySlot (int trackId)
    {
        TrackId = trackId;
        IsOccupied = true;
    }

    public void UnlockSlot ()
    {
        IsUnlocked = true;
    }

    public void RemoveTrack ()
    {
        TrackId = 0;
        IsOccupied = false;
    }

}
