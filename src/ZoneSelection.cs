/*
 * Makes the assigned zones object active when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZoneSelection : MonoBehaviour
{
    public GameObject zones;
	// Use this for initialization
	void Start ()
    {
        
        zones.SetActive(true);
        
    }


}
