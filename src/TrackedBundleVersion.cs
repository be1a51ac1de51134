/*
 * Records the app's bundle identifier and a list of released versions, each a version string
 * paired with a sequence number. The constructor fills history in sequence order 0 to 15 and
 * appends current last, so history ends with the running version. The numbers follow entry order,
 * not string order: 1.6.2 gets 13, after 1.6.15, and 1.6.3 and 1.6.4 appear twice with different
 * numbers.
 */
using System.Collections;

public class TrackedBundleVersion
{
    public static readonly string bundleIdentifier = "com.dalsatec.colorzen";

	public static readonly TrackedBundleVersionInfo 		Version_1_6_3 = new TrackedBundleVersionInfo( "1.6.3", 0 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_4 = new TrackedBundleVersionInfo( "1.6.4", 1 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_5 = new TrackedBundleVersionInfo( "1.6.5", 2 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_6 = new TrackedBundleVersionInfo( "1.6.6", 3 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_7 = new TrackedBundleVersionInfo( "1.6.7", 4 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_8 = new TrackedBundleVersionInfo( "1.6.8", 5 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_9 = new TrackedBundleVersionInfo( "1.6.9", 6 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_10 = new TrackedBundleVersionInfo( "1.6.10", 7 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_11 = new TrackedBundleVersionInfo( "1.6.11", 8 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_12 = new TrackedBundleVersionInfo( "1.6.12", 9 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_13 = new TrackedBundleVersionInfo( "1.6.13", 10 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_14 = new TrackedBundleVersionInfo( "1.6.14", 11 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_15 = new TrackedBundleVersionInfo( "1.6.15", 12 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_2 = new TrackedBundleVersionInfo( "1.6.2", 13 );

	/// <summary>
	/// Named 1_6_32 but carries the string "1.6.3" with number 14, so only the number distinguishes
	/// it from Version_1_6_3.
	/// </summary>
	public static readonly TrackedBundleVersionInfo 		Version_1_6_32 = new TrackedBundleVersionInfo( "1.6.3", 14 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_42 = new TrackedBundleVersionInfo( "1.6.4", 15 );

	public static readonly TrackedBundleVersionInfo 		Version_1_6_41 = new TrackedBundleVersionInfo( "1.6.41", 16 );


	/// <summary>
	/// A non-generic list, so entries must be cast back to TrackedBundleVersionInfo when read.
	/// </summary>
	public ArrayList history = new ArrayList();


	/// <summary>
	/// A separate instance with the same string and number as Version_1_6_41, which is never added
	/// to history itself; history therefore holds 17 entries, and the last one is this field.
	/// </summary>
	public TrackedBundleVersionInfo current = new TrackedBundleVersionInfo( "1.6.41", 16 );
	
	
	public TrackedBundleVersion()
	{
		this.history.Add( Version_1_6_3 );
		this.history.Add( Version_1_6_4 );
		this.history.Add( Version_1_6_5 );
		this.history.Add( Version_1_6_6 );
		this.history.Add( Version_1_6_7 );
		this.history.Add( Version_1_6_8 );
		this.history.Add( Version_1_6_9 );
		this.history.Add( Version_1_6_10 );
		this.history.Add( Version_1_6_11 );
		this.history.Add( Version_1_6_12 );
		this.history.Add( Version_1_6_13 );
		this.history.Add( Version_1_6_14 );
		this.history.Add( Version_1_6_15 );
		this.history.Add( Version_1_6_2 );
		this.history.Add( Version_1_6_32 );
		this.history.Add( Version_1_6_42 );
		this.history.Add( this.current );
	}
}
