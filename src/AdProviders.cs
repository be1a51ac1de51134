/// <summary>
/// Enum for different ad providers
/// </summary>
public enum AdProviders
{
    /// <summary>
    /// Ad provider AdColony
    /// </summary>
    AdColony,
    
    /// <summary>
    /// Ad provider MediaBrix
    /// </summary>
    MediaBrix
}
