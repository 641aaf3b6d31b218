/// <summary>
/// Pinch gesture kinds, with None at -1 and Max last at 3.
/// </summary>
public enum PinchType
{
    None = -1,
    Zoom = 0,
    Rotate = 1,
    Up = 2,
    Max = 3
}
