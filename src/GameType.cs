/// <summary>
/// Names the three game modes: Normal, Fit and Tap.
/// </summary>
public enum GameType {
    Normal,
    Fit,
    Tap
}
