/// <summary>
/// Five bag kinds numbered 0 to 4; WorldComplete.ClaimBag awards SportsBag.
/// </summary>
public enum BagTypes
{
    CardboardBox = 0,
    PotatoBag = 1,
    SportsBag = 2,
    ProBag = 3,
    UltraBag = 4
}
