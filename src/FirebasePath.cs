/*
 * Turns asset-set path segments into a Realtime Database location, either as a path string or as a
 * child reference under a supplied root.
 */
using UnityEngine;
using Firebase.Database;

[CreateAssetMenu(menuName = "Firebase/Path")]
public class FirebasePath : ScriptableObject
{
    public string BasePath;
    public string DbVersion;

    public string ObjectTypeName;
    public bool IsPlural;

    string FullPath
    {
        get
        {
            return $"{DbVersion}/{BasePath}/{ObjectTypeName}" + (IsPlural ? "s" : string.Empty);
        }
    }

    public DatabaseReference GetReferenceFromRoot(DatabaseReference root)
    {
        // For example, an ObjectTypeName of "track" with IsPlural set becomes "tracks", giving
        // DbVersion/BasePath/tracks.
        var oTypeName = ObjectTypeName + (IsPlural ? "s" : string.Empty);
        return root.Child(DbVersion).Child(BasePath).Child(oTypeName);
    }
}
