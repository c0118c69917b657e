/// <summary>
/// Kinds of quick item: free, or tied to ads.
/// </summary>
public enum QuickItemType
{
    Free,
    Ads
}
