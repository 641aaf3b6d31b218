/*
 * Uploads the active scene's saved JSON track and downloads named tracks into the persistent data
 * folder, each in a coroutine that reports through the base callbacks. The Q and D keys start an
 * upload and a fixed download. The name of the last downloaded track is kept so its file can be
 * deleted, which also happens on quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;

public class WebService_Tracks : WebService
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
        StartCoroutine(Upload());
    }

    IEnumerator Upload()
    {
        string scene = SceneManager.GetActiveScene().name;
        SetUrl(scene);
        // The file is read before the request is made, so a missing scene JSON throws here;
        // passing bytes makes this a POST upload.
        WWW www = new WWW(URLAddition, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, scene + ".json")));
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            if (OnFailure != null) OnFailure();
        }
        else if (OnSuccess != null) OnSuccess();
        www.Dispose();
    }

    public void OnApplicationQuit()
    {
        DeleteTrack();
    }

    public void DeleteTrack()
    {
        File.Delete(Path.Combine(Application.persistentDataPath, currentDownloadedTrackPath + ".json"));
    }

    public void DownloadTrack(string name)
    {
        StartCoroutine(Download(name));
    }

    IEnumerator Download(string name)
    {
        SetUrl(name);
        WWW www = new WWW(URLAddition);
        yield return www;

        // An error outranks an empty body; only a non-empty reply is saved, with its outer
        // brackets stripped first.
        if (!string.IsNullOrEmpty(www.error))
        {
            if (OnFailure != null) OnFailure();
        }
        else if (string.IsNullOrEmpty(www.text))
        {
            if (OnNoResponse != null) OnNoResponse();
        }
        else
        {
            FromServer = TrimEnds(www.text);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, name + ".json"), FromServer);
            currentDownloadedTrackPath = name;
            if (OnSuccess != null) OnSuccess();
        }
        www.Dispose();
    }


}
