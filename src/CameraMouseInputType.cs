/// <summary>
/// Six input choices, from single mouse buttons and scroll to touch or All.
/// </summary>
public enum CameraMouseInputType
{
    LeftMouse = 0,
    RightMouse = 1,
    LeftAndRight = 2,
    MouseScroll = 3,
    MobileTouch = 4,
    All = 5
}
