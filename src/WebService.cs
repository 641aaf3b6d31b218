/*
 * Base component for web services: keeps the built request address, the last reply, and success,
 * failure and no-response callbacks that subclasses invoke.
 */
using UnityEngine;

public abstract class WebService : MonoBehaviour
{
    public const string URL = "http://www.track-service.example/game/";

    public string URLAddition;

    public string FromServer;

    //Delegates
    public System.Action OnSuccess;
    public System.Action OnFailure;
    public System.Action OnNoResponse;

    public virtual void SetUrl(string url)
    {
        // Each call starts again from the base, so suffixes never pile up across requests.
        URLAddition = URL;
        URLAddition += url;
    }

    public virtual string TrimEnds(string text)
    {
        char[] charsToTrim = { '[', ']' };
        string beginTrimmed = text.TrimEnd(charsToTrim);
        string bothTrimmed = beginTrimmed.TrimStart(charsToTrim);
        return bothTrimmed;
    }
}
