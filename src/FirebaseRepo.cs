/*
 * Reads and writes track records, track info, completed-track info and auth records in Firebase
 * Realtime Database, and track images in Firebase Storage, all from one ScriptableObject asset.
 * Each method serialises with JsonUtility and resolves its node from one of four FirebasePath
 * fields. It reports the outcome either through per-call callbacks or through the shared Action
 * fields, which the retrieve methods call in place of a handler. Writing track info chains into
 * the completed list, deleting track info cascades through three nodes in a fixed order, and
 * UpdateTrackInfo reads, changes and rewrites an info record. Several methods return an already
 * finished task, so callers learn of results only through the callbacks.
 */
using UnityEngine;

using System.Linq;
using System.Threading.Tasks;

using Firebase.Storage;
using Firebase.Database;
using Firebase.Auth;
using Firebase;
using Firebase.Extensions;
using System.Collections.Generic;
using System;

/// <summary>
/// Created as an asset from the Firebase/Repository menu, so the four paths below are set on the
/// asset in the inspector rather than in code.
/// </summary>
[CreateAssetMenu(menuName = "Firebase/Repository")]
public class FirebaseRepo : ScriptableObject
{
    /// <summary>
    /// Node for full track records, each stored under its trackId and filtered by a UserId child in
    /// RetrieveTracksByAuthId.
    /// </summary>
    public FirebasePath TrackDataPath;
    /// <summary>
    /// Node for track info records under trackId; PushTrackInfo and UpdateTrackInfo write here, and
    /// DeleteTrackInfo removes from here first.
    /// </summary>
    public FirebasePath TrackInfoPath;
    /// <summary>
    /// Copy of track info kept only for tracks whose status contains "complete";
    /// RetriveCompletedTrackInfo pages through this node.
    /// </summary>
    public FirebasePath CompletedTrackInfoPath;
    /// <summary>
    /// Node for AuthData records, keyed by authUid on write and by userId on read, so the two must
    /// be the same value for a record to be found.
    /// </summary>
    public FirebasePath AuthInfoPath;

    /// <summary>
    /// Shared result delegates: the retrieve methods call these instead of taking a handler, so
    /// they must be assigned before a retrieve starts, and they may run off Unity's main thread
    /// because plain ContinueWith is used.
    /// </summary>
    public Action<List<ItemHolder>> OnRecievedTracks = null;
    public Action<List<TrackInfoItemHolder>> OnRecievedTrackInfo = null;
    public Action OnRetriveTracksFailed = null;
    public Action OnRetriveTrackInfoFailed = null;

    /// <summary>
    /// Results of RetrieveAuthData; the failure delegate fires only on a faulted read.
    /// </summary>
    public Action<AuthData> OnAuthRetrieveSuccess;
    public Action OnAuthRetrieveFailed;

    /// <summary>
    /// Overwrites the node at TrackDataPath/trackId with the whole item as JSON; the returned task
    /// finishes after the matching callback has run.
    /// </summary>
    public Task PushTrackData(ItemHolder item, Action HandleSuccess = null, Action HandleFailure = null)
    {
        string json = JsonUtility.ToJson(item);
        return TrackDataPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(item.trackId)
            .SetRawJsonValueAsync(json).ContinueWith(task =>
        {
            // Faulted and cancelled writes both count as failure; either callback may be null and
            // is then skipped.
            if (task.IsFaulted || task.IsCanceled)
            {
                if (HandleFailure != null)
                    HandleFailure();
            }
            else if (task.IsCompleted)
            {
                if (HandleSuccess != null)
                    HandleSuccess();
            }
        });
    }

    /// <summary>
    /// Only a Signed in user can call this methods, will throw an exception otherwise
    /// </summary>
    public string GetUserId()
    {
        return FirebaseAuth.DefaultInstance.CurrentUser.UserId;
    }

    /// <summary>
    /// Writes the info record, then on success hands the same item and callbacks to
    /// PushCompleteTrackInfo, so HandleSuccess fires only once both steps are done or the second is
    /// skipped. The returned task ends once that second write has been started, not when it
    /// finishes.
    /// </summary>
    public Task PushTrackInfo(TrackInfoItemHolder item, Action HandleSuccess = null, Action HandleFailure = null)
    {
        string json = JsonUtility.ToJson(item);
        return TrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(item.trackId)
            .SetRawJsonValueAsync(json)
            .ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: pushed Track info failed id=" + item.trackId);
                    if (HandleFailure != null)
                        HandleFailure();
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: pushed Track info success id=" + item.trackId);
                    PushCompleteTrackInfo(item, HandleSuccess, HandleFailure);
                }
            });
    }

    public Task PushCompleteTrackInfo(TrackInfoItemHolder item, Action HandleSuccess = null, Action HandleFailure = null)
    {
        // Only items whose trackStatus contains "complete" are copied; for any other status the
        // callback reports success at once and a finished task is returned, with nothing written.
        if (!item.trackStatus.Contains("complete"))
        {
            Debug.Log("Track upload to completed list skipped");
            if (HandleSuccess != null)
                HandleSuccess();
            return Task.FromResult(new UnityEngine.Object());
        }

        string json = JsonUtility.ToJson(item);
        return CompletedTrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(item.trackId)
            .SetRawJsonValueAsync(json).ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    if (HandleFailure != null)
                        HandleFailure();
                }
                else if (task.IsCompleted)
                {
                    if (HandleSuccess != null)
                        HandleSuccess();
                }
            });
    }

    /// <summary>
    /// Stores the AuthData under its authUid, overwriting any earlier record there.
    /// </summary>
    public Task PushAuthInfo(AuthData item, Action HandleSuccess = null, Action HandleFailure = null)
    {
        string json = JsonUtility.ToJson(item);
        return AuthInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(item.authUid)
            .SetRawJsonValueAsync(json).ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    if (HandleFailure != null)
                        HandleFailure();
                }
                else if (task.IsCompleted)
                {
                    if (HandleSuccess != null)
                        HandleSuccess();
                }
            });
    }

    /// <summary>
    /// Queries track records whose UserId child equals authId and delivers the parsed list through
    /// OnRecievedTracks, or calls OnRetriveTracksFailed on a fault.
    /// </summary>
    public Task RetrieveTracksByAuthId(string authId)
    {
        List<ItemHolder> itemHolder = new List<ItemHolder>();

        TrackDataPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).OrderByChild("UserId").EqualTo(authId).GetValueAsync().ContinueWith(task =>
     {
         if (task.IsFaulted)
         {
             Debug.Log("FirebaseRepo: Retrive All tracks data failed");
             OnRetriveTracksFailed();
         }
         else if (task.IsCompleted)
         {
             // Each child snapshot is parsed from its raw JSON; no matches gives an empty list,
             // not a failure.
             itemHolder.AddRange(task.Result.Children.Select(track => JsonUtility.FromJson<ItemHolder>(track.GetRawJsonValue())));
             OnRecievedTracks(itemHolder);
         }
     });
        // Returns a finished task straight away, so awaiting it does not wait for the query.
        return Task.FromResult(new UnityEngine.Object());
    }

    /// <summary>
    /// Reads every track record under TrackDataPath and, unlike the by-user query, returns the task
    /// of the read itself.
    /// </summary>
    public Task RetreiveAllTracks()
    {
        List<ItemHolder> itemHolder = new List<ItemHolder>();

        return TrackDataPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.Log("FirebaseRepo: Retrive All tracks data failed");
                OnRetriveTracksFailed();
            }
            else if (task.IsCompleted)
            {
                itemHolder.AddRange(task.Result.Children.Select(track => JsonUtility.FromJson<ItemHolder>(track.GetRawJsonValue())));
                OnRecievedTracks(itemHolder);
            }
        });
    }

    /// <summary>
    /// Uses the signed-in user's id, so this overload needs a current user.
    /// </summary>
    public Task RetrieveTrackInfoByAuthId()
    {
        return RetrieveTrackInfoByAuthId(GetUserId());
    }

    public Task RetrieveTrackInfoByAuthId(string authId)
    {
        Debug.Log("FirebaseRepo: Retriving track info by id authId=" + authId);
        List<TrackInfoItemHolder> itemHolder = new List<TrackInfoItemHolder>();
        // Filters on the UserId child; results go to OnRecievedTrackInfo, faults and cancels to
        // OnRetriveTrackInfoFailed, and the finished task returned below does not wait for them.
        TrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).OrderByChild("UserId").EqualTo(authId).GetValueAsync().ContinueWith(task =>
         {
             if (task.IsFaulted || task.IsCanceled)
             {
                 Debug.Log("FirebaseRepo: Retrive AuthId tracks info failed");
                 OnRetriveTrackInfoFailed();
             }
             else if (task.IsCompleted)
             {
                 itemHolder.AddRange(task.Result.Children.Select(track => JsonUtility.FromJson<TrackInfoItemHolder>(track.GetRawJsonValue())));
                 OnRecievedTrackInfo(itemHolder);
             }
         });
        return Task.FromResult(new UnityEngine.Object());
    }

    /// <summary>
    /// Reads one info record by key and passes it to HandleResult, or passes null when the read
    /// faults or is cancelled.
    /// </summary>
    public Task RetrieveTrackInfoByTrackId(string trackId, Action<TrackInfoItemHolder> HandleResult)
    {
        return TrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).Child(trackId).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsCanceled || task.IsFaulted)
            {
                Debug.Log("FirebaseRepo: Retrive TrackInfo by Track Id failed");
                HandleResult(null);
            }
            else if (task.IsCompleted)
            {
                Debug.Log("FirebaseRepo: Retrive TrackInfo by Track Id success");
                HandleResult(JsonUtility.FromJson<TrackInfoItemHolder>(task.Result.GetRawJsonValue()));
            }
        });
    }

    /// <summary>
    /// Pages through completed track info sorted by sortMode, highest value first. refTrackInfoItem
    /// marks the edge of the previous page: forward fetches up to limit records at or below its
    /// sort value, backward up to limit records at or above it. Without a reference item the bound
    /// starts at the far end of the range.
    /// </summary>
    public Task RetriveCompletedTrackInfo(TracksSortMode sortMode = TracksSortMode.latest, int limit = 10, TrackInfoItemHolder refTrackInfoItem = null, bool forwarDirection = true)
    {
        // Defaults kept for any sortMode not listed below: sort by uploadTime from bound 0.
        var sortBy = "uploadTime";
        double refChildValue = 0;
        switch (sortMode)
        {
            case TracksSortMode.latest:
                sortBy = "uploadTime";
                // long.MaxValue and long.MinValue become doubles here and act as open bounds, so a
                // first forward page starts from the largest upload time.
                refChildValue = refTrackInfoItem != null ? refTrackInfoItem.uploadTime : forwarDirection ? long.MaxValue : long.MinValue;
                break;
            case TracksSortMode.plays:
                sortBy = "playCount";
                refChildValue = refTrackInfoItem != null ? refTrackInfoItem.playCount : forwarDirection ? long.MaxValue : long.MinValue;
                break;
            case TracksSortMode.rating:
                sortBy = "trackRating";
                // For ratings the open bounds are 6 forward and -1 backward rather than the long
                // limits.
                refChildValue = refTrackInfoItem != null ? refTrackInfoItem.trackRating : (forwarDirection == true ? 6 : -1);
                break;
            default:
                break;
        }

        List<TrackInfoItemHolder> itemHolderList = new List<TrackInfoItemHolder>();
        if (forwarDirection)
        {
            // EndAt plus LimitToLast takes the last limit records whose value is at most the
            // bound; the bound is inclusive, so the reference item itself comes back at the page
            // edge. Example: values 1 to 20, bound 12, limit 5 gives 8 to 12.
            return CompletedTrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).OrderByChild(sortBy).EndAt(refChildValue).LimitToLast(limit).GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: Retrive All tracks info failed");
                    OnRetriveTrackInfoFailed();
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: complte track info retrived count=" + task.Result.ChildrenCount);
                    itemHolderList.AddRange(task.Result.Children.Select(track => JsonUtility.FromJson<TrackInfoItemHolder>(track.GetRawJsonValue())));
                    // Results arrive in ascending order; reversing gives descending order, so 8 to
                    // 12 becomes 12 down to 8.
                    itemHolderList.Reverse();
                    OnRecievedTrackInfo(itemHolderList);
                }
            });
        }

        // Backward paging: StartAt plus LimitToFirst takes the first limit records at or above the
        // bound, so values 1 to 20, bound 12, limit 5 gives 12 to 16, which is also reversed to 16
        // down to 12, and both directions hand back descending lists.
        return CompletedTrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference).OrderByChild(sortBy).StartAt(refChildValue).LimitToFirst(limit).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.Log("FirebaseRepo: Retrive All tracks info failed");
                OnRetriveTrackInfoFailed();
            }
            else if (task.IsCompleted)
            {
                Debug.Log("FirebaseRepo: complte track info retrived count=" + task.Result.ChildrenCount);
                itemHolderList.AddRange(task.Result.Children.Select(track => JsonUtility.FromJson<TrackInfoItemHolder>(track.GetRawJsonValue())));
                itemHolderList.Reverse();
                OnRecievedTrackInfo(itemHolderList);
            }
        });

    }

    /// <summary>
    /// Reads one track record by key; HandleResult gets the parsed item with true, or null with
    /// false when the read faults or is cancelled.
    /// </summary>
    public Task RetriveTrackById(string trackId, Action<ItemHolder, bool> HandleResult)
    {
        Debug.Log("FirebaseRepo: Retriving track id=" + trackId);
        var trackItem = new ItemHolder();
        return TrackDataPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(trackId)
            .GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: Retrive single track data failed");
                    HandleResult(null, false);
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: Retrive track success");
                    trackItem = JsonUtility.FromJson<ItemHolder>(task.Result.GetRawJsonValue());
                    HandleResult(trackItem, true);
                }
            });
    }

    /// <summary>
    /// Reads the AuthData stored under userId and reports through OnAuthRetrieveSuccess or
    /// OnAuthRetrieveFailed; like the by-user queries, it returns a finished task at once.
    /// </summary>
    public Task RetrieveAuthData(string userId)
    {
        AuthData authData = new AuthData();

        AuthInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(userId)
            .GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log("FirebaseRepo: Retrive auth info failed");
                    OnAuthRetrieveFailed();
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: Retrive auth info completed");
                    authData = JsonUtility.FromJson<AuthData>(task.Result.GetRawJsonValue());
                    OnAuthRetrieveSuccess(authData);
                }
            });

        return Task.FromResult(new UnityEngine.Object());
    }

    /// <summary>
    /// Removes a track in three steps, each started only after the one before succeeds: the info
    /// record, then the completed-list copy, then the track data. The first failure calls
    /// HandleFailure and stops, leaving later nodes in place, and HandleSuccess fires only after
    /// all three removals. The stored image is not touched.
    /// </summary>
    public void DeleteTrackInfo(string trackId, Action HandleSuccess, Action HandleFailure)
    {
        TrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(trackId)
            .RemoveValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: Delete track info failed");
                    HandleFailure();
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: Delete track info success");
                    CompletedTrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
                        .Child(trackId)
                        .RemoveValueAsync().ContinueWith(task2 =>
                        {
                            if (task2.IsCanceled || task2.IsFaulted)
                            {
                                Debug.Log("FirebaseRepo: Delete completed track info failed");
                                HandleFailure();
                            }
                            else if (task2.IsCompleted)
                            {
                                TrackDataPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
                                    .Child(trackId)
                                    .RemoveValueAsync().ContinueWith(task3 =>
                                    {
                                        if (task3.IsCanceled || task3.IsFaulted)
                                        {
                                            Debug.Log("FirebaseRepo: Delete track data failed");
                                            HandleFailure();
                                        }
                                        else if (task3.IsCompleted)
                                        {
                                            HandleSuccess();
                                        }
                                    });
                            }
                        });
                }
            });
    }

    /// <summary>
    /// Removes only the track data node and reports true on success, false when the removal faults
    /// or is cancelled.
    /// </summary>
    public void DeleteTrackData(string trackId, Action<bool> HandleResult)
    {

        TrackDataPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(trackId)
            .RemoveValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: ");
                    HandleResult(false);
                }
                else if (task.IsCompleted)
                {
                    HandleResult(true);
                }
            });
    }

    /// <summary>
    /// Resolves the download URL of TrackImages/&lt;trackId&gt;.jpg in the default storage bucket;
    /// anything other than a fault or cancel is passed on as success.
    /// </summary>
    public void RetriveTrackImageUrl(string trackId, Action<Uri> HandleSuccess, Action HandleFailure)
    {
        FirebaseStorage.DefaultInstance.RootReference.Child("TrackImages").Child(trackId + ".jpg")
            .GetDownloadUrlAsync().ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    HandleFailure();
                }
                else
                {
                    HandleSuccess(task.Result);
                }
            });
    }


    /// <summary>
    /// Downloads TrackImages/&lt;trackId&gt;.jpg and turns it into a sprite; HandleResult gets null
    /// when the download fails or the bytes are not a loadable image.
    /// </summary>
    public void RetriveTrackImageSprite(string trackId, Action<Sprite> HandleResult)
    {
        Debug.Log("FirebaseRepo: Retriving track Image trackId=" + trackId);
        // Images larger than 1 MiB (1024 * 1024 bytes) fail the download. ContinueWithOnMainThread
        // is used because the Texture2D and Sprite must be created on Unity's main thread.
        FirebaseStorage.GetInstance
            ("gs://YOUR_STORAGE_BUCKET.appspot.com").
            GetReference("TrackImages").Child(trackId + ".jpg").GetBytesAsync(1024 * 1024).ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: Retriving Image Failed trackId=" + trackId);
                    HandleResult(null);
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: Retriving Image Success trackId=" + trackId);
                    // The 256 by 256 size is only a start; LoadImage resizes the texture to the
                    // decoded image, and the sprite covers its full size with a centred pivot.
                    var tmptexture = new Texture2D(256, 256);
                    if (tmptexture.LoadImage(task.Result))
                    {
                        HandleResult(Sprite.Create(tmptexture, new Rect(0, 0, tmptexture.width, tmptexture.height), Vector2.one * 0.5f));
                    }
                    else
                    {
                        HandleResult(null);
                    }
                }
            });
    }

    /// <summary>
    /// Encodes the texture as JPEG at quality 90 and uploads it to TrackImages/&lt;trackId&gt;.jpg,
    /// overwriting any earlier image. HandleSucces(false) means the upload was skipped for a null
    /// texture and true means it finished, while real failures go to HandleFailure.
    /// progressHandler, when given, receives upload progress.
    /// </summary>
    public void PushTrackImage(string trackId, Texture2D tex, Action<bool> HandleSucces, Action HandleFailure, IProgress<UploadState> progressHandler = null)
    {
        if (tex == null)
        {
            HandleSucces(false);
            Debug.Log("FirebaseRepo: Image upload skipped, texture is empty");
            return;
        }

        byte[] bytes = tex.EncodeToJPG(90);

        FirebaseStorage.GetInstance
            ("gs://YOUR_STORAGE_BUCKET.appspot.com")
            .GetReference("TrackImages").Child(trackId + ".jpg").PutBytesAsync(bytes, null, progressHandler).ContinueWith(task =>
            {
                if (task.IsCanceled || task.IsFaulted)
                {
                    Debug.Log("FirebaseRepo: Image Upload Failed");
                    HandleFailure();
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: Image Upload Success trackid=" + trackId);
                    HandleSucces(true);
                }

            });
    }
    /// <summary>
    /// Retrive old track info from firebase and update
    /// with new rating and playcount 
    /// </summary>
    public void UpdateTrackInfo(string trackId, int rating, int shotsTaken = 0)
    {
        Debug.Log("Firebase: Updating track info id=" + trackId + " rating=" + rating + " shotsTaken=" + shotsTaken);
        // retrive old track info from firebase
        var trackInfoItem = new TrackInfoItemHolder();
        TrackInfoPath.GetReferenceFromRoot(FirebaseDatabase.DefaultInstance.RootReference)
            .Child(trackId).GetValueAsync().ContinueWith(task =>
            {
                // A failed read only logs: no caller is told and nothing is written. On success
                // the changed record is saved through PushTrackInfo with no callbacks, which also
                // refreshes the completed-list copy when its status contains "complete".
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log("FirebaseRepo: Update track rating failed");
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseRepo: UpdatingTrackInfo-- downloaded Track Info");
                    Debug.Log("FirebaseRepo: UpdatingTrackInfo -- downloaded json= " + task.Result.GetRawJsonValue());
                    // After parsing, the play count is rounded back to a whole number, raised by
                    // one and given a fraction of FileTimeUtc/1e20. That fraction stays below 0.1
                    // for any long value, so the next Math.Round always recovers the count, while
                    // among equal counts the more recently played track sorts higher. Example:
                    // 5.0013 becomes 6 plus the current fraction.
                    trackInfoItem = JsonUtility.FromJson<TrackInfoItemHolder>(task.Result.GetRawJsonValue());

                    // update track info
                    if (rating > 0)
                    {
                        // Rating keeps a running star total and count; trackRating is their
                        // average plus ratedCount/1e9, so equal averages sort by number of
                        // ratings. Example: 8 stars from 2 ratings plus a 4 gives 12/3 + 3/1e9 =
                        // 4.000000003.
                        trackInfoItem.starsCount += rating;
                        trackInfoItem.ratedCount++;
                        trackInfoItem.trackRating =
                            ((double)trackInfoItem.starsCount / trackInfoItem.ratedCount) +
                            (trackInfoItem.ratedCount / 1000000000.0);
                    }

                    // increse play count and update
                    trackInfoItem.playCount = (Math.Round(trackInfoItem.playCount) + 1 +
                    (DateTime.Now.ToFileTimeUtc() / 100000000000000000000.0));

                    if (shotsTaken > 0)
                    {
                        // A minStrokes of 0 means no best score yet, so the first positive
                        // shotsTaken is stored directly and after that the smaller value is kept.
                        // Example: stored 0 with 7 shots gives 7; stored 5 with 7 shots keeps 5.
                        trackInfoItem.minStrokes = trackInfoItem.minStrokes == 0 ? shotsTaken : Mathf.Min((int)trackInfoItem.minStrokes, shotsTaken);
                    }

                    // post updated track info to track info db
                    PushTrackInfo(trackInfoItem);
                }
            });
    }


}
