/*
 * Rocks the object around its starting local angles by adding rotation scaled by a sine of the
 * time since the level loaded.
 */
using UnityEngine;

public class SwingScript : MonoBehaviour
{
    Vector3 OriginalRotation;
    [SerializeField]
    Vector3 rotation;
    [SerializeField]
    float T;

    void Start()
    {
        OriginalRotation = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localEulerAngles = OriginalRotation + Mathf.Sin(Time.timeSinceLevelLoad * T) * rotation;
    }
}
