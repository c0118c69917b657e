/// <summary>
/// A run is either normal or a challenge; Normal is the default.
/// </summary>
public enum GameMode
{
    Normal,
    Challenge
}
