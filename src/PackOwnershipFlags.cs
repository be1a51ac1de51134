/// <summary>
/// Bitwise flags used to check which level packs the user owns.
/// </summary>
public enum PackOwnershipFlags : uint
{
    /// <summary>
    /// No packs!
    /// </summary>
    NONE = 0,
    
    /// <summary>
    /// Classic pack
    /// </summary>
    CLASSIC = 1 << 0,
    
    /// <summary>
    /// Nature pack
    /// </summary>
    NATURE = 1 << 1,
    
    /// <summary>
    /// Serenity pack
    /// </summary>
    SERENITY = 1 << 2,
    
    /// <summary>
    /// Reflection pack
    /// </summary>
    REFLECTION = 1 << 3,
    
    /// <summary>
    /// Seasons pack
    /// </summary>
    SEASONS = 1 << 4,
    
    /// <summary>
    /// Don't use. This enum value is used to find the end of the valid range for this enum
    /// </summary>
    ENUM_END
}
