/// <summary>
/// Auto-rotation choices: Dinamicaly, or fixed to Left or Right.
/// </summary>
public enum CameraAutoRotationType
{
    Dinamicaly = 0,
    Left = 1,
    Right = 2
}
