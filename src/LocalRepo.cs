/*
 * Stores tracks as JSON files, one per trackId, in a tracks folder under
 * Application.persistentDataPath. SaveTrack creates the folder and file when needed, then
 * overwrites the content. LoadTracks parses every file there, and DoesLocalVersionsExist reports
 * whether the folder exists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LocalRepo
{

    public LocalRepo()
    {
    }

    /// <summary>
    /// Save the track locally
    /// </summary>
    /// <param name="trackData"></param>
    public void SaveTrack(ItemHolder trackData)
    {
        string localFolder = Path.Combine(Application.persistentDataPath, "tracks");
        // A track with trackId 7 goes to tracks/7.json, so saving the same id again replaces that
        // file.
        string file = Path.Combine(localFolder, trackData.trackId + ".json");

        if (!Directory.Exists(file))
        {
            Directory.CreateDirectory(localFolder);
        }
        if (!File.Exists(file))
        {
            StreamWriter sw = File.CreateText(file);
            sw.Close();
        }

        string json = JsonUtility.ToJson(trackData);
        // The file is emptied before the full JSON is written, leaving only the new content.
        File.WriteAllText(file, string.Empty);
        using (StreamWriter writer = new StreamWriter(file))
        {
            writer.Write(json);
            writer.Close();
        }

        Debug.Log("Saved Succesfully...");
    }

    /// <summary>
    /// Load in all saved tracks
    /// </summary>
    /// <returns>A collection of items</returns>
    public List<ItemHolder> LoadTracks()
    {
        List<ItemHolder> tracks = new List<ItemHolder>();

        string localFolder = Path.Combine(Application.persistentDataPath, "tracks");

        DirectoryInfo info = new DirectoryInfo(localFolder);
        FileInfo[] files = info.GetFiles();

        var dirs = Directory.GetFiles(localFolder);
        // Every file in the folder is parsed as an ItemHolder, and Directory.GetFiles throws if
        // the folder is absent, so callers can check DoesLocalVersionsExist first.
        foreach (var item in dirs)
        {
            string json = File.ReadAllText(item);
            var track = JsonUtility.FromJson<ItemHolder>(json);
            tracks.Add(track);
        }

        return tracks;

    }

    public bool DoesLocalVersionsExist()
    {
        string localFolder = Path.Combine(Application.persistentDataPath, "tracks");
        return Directory.Exists(localFolder);
    }
}
