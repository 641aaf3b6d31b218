/*
 * Unity component offering a public DebugLog method and an OnGUI hook, none of whose bodies
 * perform any work.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;

public class FirebaseHandler : MonoBehaviour
{
    public void DebugLog(string s)
    {
        
    }
    private void GUIDisplayLog()
    {
        
    }
    private void GUIDisplayControls()
    {
        
    }

    private void OnGUI()
    {
       
    }
}
