/// <summary>
/// Two after-loop choices, Continue at 0 and Stop at 1.
/// </summary>
public enum CPC_EAfterLoop
{
    Continue = 0,
    Stop = 1
}
