using UnityEngine;
using System.IO;

public class WebService_Tracks : MonoBehaviour
{
    public string currentDownloadedTrackPath;


    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            UploadTrack();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            DownloadTrack("TownBuilder");
        }
    }

    public void UploadTrack()
    {
    }

    public void OnApplicationQuit()
    {
        DeleteTrack();
    }

    public void DeleteTrack()
    {
        // The name is taken relative to persistentDataPath, with ".json" appended. File.Delete
        // does not throw when the file is absent.
        File.Delete(Path.Combine(Application.persistentDataPath, currentDownloadedTrackPath + ".json"));
    }

    public void DownloadTrack(string name)
    {
    }


}
