/// <summary>
/// Enum for the different types of ad in the game: rewarded ads and views.
/// </summary>
public enum AdTypes
{
    /// <summary>
    /// An ad that shows in the background - you see a title page which when you click, send the player to the app store, and records a view for that app.
    /// </summary>
    Views,
    
    /// <summary>
    /// This type of ad rewards you when you finish watching it.
    /// </summary>
    Rewards,
    
    /// <summary>
    /// Normal full screen ad.
    /// </summary>
    Interstitial
}
