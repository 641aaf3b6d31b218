/// <summary>
/// Shares one static string array across the program, starting with zero elements.
/// </summary>
public static class vg_interstitial
{
    public static string[] addcomarray = new string[0];
}
