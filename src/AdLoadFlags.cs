/// <summary>
/// Bit flags choosing which ad kinds load; combine them with OR, so AD_LOAD_ALL sets all three
/// bits, 7.
/// </summary>
public class AdLoadFlags {
	public const int AD_LOAD_NONE = 0; //don't load any ads
	public const int AD_LOAD_VIEWS = 1; //load view ads
	public const int AD_LOAD_FLEX = 2; //load flex ads
	public const int AD_LOAD_REWARDS = 4; //load rewarded ads

	public const int AD_LOAD_ALL = AD_LOAD_VIEWS | AD_LOAD_FLEX | AD_LOAD_REWARDS; //load everything
	
}
