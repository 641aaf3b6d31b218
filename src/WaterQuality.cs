/// <summary>
/// Water quality levels, declared High first but numbered from Low 0 up to High 2.
/// </summary>
public enum WaterQuality
{
    High = 2,
    Medium = 1,
    Low = 0
}
