/// <summary>
/// Three movement modes, Normal, Dynamic and Towars, numbered 0 to 2.
/// </summary>
public enum CameraMovementType
{
    Normal = 0,
    Dynamic = 1,
    Towars = 2
}
