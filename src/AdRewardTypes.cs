/// <summary>
/// Enum for the different rewards given for watching ads.
/// </summary>
public enum AdRewardTypes
{
    /// <summary>
    /// The skips rewards
    /// </summary>
    Skips,
    
    /// <summary>
    /// The levels rewards
    /// </summary>
    Levels,
    
    /// <summary>
    /// No reward type
    /// </summary>
    None,
    
    /// <summary>
    /// A second "no reward" type, used when ads are disabled remotely for a promotion.
    /// It has the same behaviour as None.
    /// </summary>
    None_Promo_Samsung
}
