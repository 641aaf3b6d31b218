/// <summary>
/// Track list ordering: by latest, by plays or by rating.
/// </summary>
public enum TracksSortMode
{
    latest = 0,
    plays = 1,
    rating = 2
}
