/*
 * One tracked release of the bundle: its version string and its index in TrackedBundleVersion
 * (two releases may share a version string; the index tells them apart). The comparison itself is
 * installed from outside through compareTo. A plain version string converts to an info that takes
 * the index of the info it is compared with, so "1.6.41" equals the release 1.6.41 whatever its index.
 */
using System;

public class TrackedBundleVersionInfo
{
    public static Func<TrackedBundleVersionInfo, TrackedBundleVersionInfo, int> compareTo;

    public readonly string version;
    public readonly int index;
    private readonly bool fromString;

    public TrackedBundleVersionInfo(string version, int index) : this(version, index, false) { }

    private TrackedBundleVersionInfo(string version, int index, bool fromString)
    {
        this.version = version;
        this.index = index;
        this.fromString = fromString;
    }

    public static implicit operator TrackedBundleVersionInfo(string version)
    {
        return version == null ? null : new TrackedBundleVersionInfo(version, 0, true);
    }

    private static int Compare(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b)
    {
        if ((object)a != null && (object)b != null)
        {
            if (a.fromString) a = new TrackedBundleVersionInfo(a.version, b.index);
            else if (b.fromString) b = new TrackedBundleVersionInfo(b.version, a.index);
        }
        return compareTo(a, b);
    }

    public static bool operator ==(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b)
    {
        if ((object)a == null || (object)b == null) return (object)a == (object)b;
        return Compare(a, b) == 0;
    }

    public static bool operator !=(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b) { return !(a == b); }
    public static bool operator <(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b) { return Compare(a, b) < 0; }
    public static bool operator >(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b) { return Compare(a, b) > 0; }
    public static bool operator <=(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b) { return Compare(a, b) <= 0; }
    public static bool operator >=(TrackedBundleVersionInfo a, TrackedBundleVersionInfo b) { return Compare(a, b) >= 0; }

    public override bool Equals(object obj) { return obj is TrackedBundleVersionInfo && this == (TrackedBundleVersionInfo)obj; }
    public override int GetHashCode() { return version == null ? 0 : version.GetHashCode(); }
    public override string ToString() { return version; }
}
