/// <summary>
/// Phases of a game; Snake reports hits only while the state is Playing.
/// </summary>
public enum GameState
{
    Home,
    Ready,
    Playing,
    Continue,
    Died,
    Result
}
