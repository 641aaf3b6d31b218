/// <summary>
/// Three curve choices: eased in and out, linear, or custom.
/// </summary>
public enum CPC_ECurveType
{
    EaseInAndOut = 0,
    Linear = 1,
    Custom = 2
}
