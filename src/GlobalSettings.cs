/// <summary>
/// One static instance shares the test-mode and item-placement flags across the process.
/// </summary>
public class GlobalSettings
{
    public static readonly GlobalSettings Instance = new GlobalSettings();

    public bool InTestMode;
    public bool CanPlaceItems;
}
