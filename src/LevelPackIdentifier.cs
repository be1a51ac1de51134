/// <summary>
/// Enum of the IDs of each level pack
/// </summary>
public enum LevelPackIdentifier
{
    /// <summary>
    /// Value 0, the default for any unset field of this type.
    /// </summary>
    NONE,
    CLASSIC,
    NATURE,
    /// <summary>
    /// Each sample ID sits one above its full pack.
    /// </summary>
    NATURE_SAMPLE,
    SERENITY,
    SERENITY_SAMPLE,
    REFLECTION,
    REFLECTION_SAMPLE,
    SEASONS,
    SEASONS_SAMPLE
}
