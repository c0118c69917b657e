/// <summary>
/// The tiers a SkinData can belong to.
/// </summary>
public enum SkinTier
{
    Tier1,
    Tier2,
    Tier3
}
