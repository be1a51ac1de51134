/*
 * Fixed names and paths for generated bundle-version source files, plus a lookup of the template
 * file and one mutable static flag.
 */
using UnityEngine;

public static class ConfigBundleVersionChecker
{
    /// <summary>
    /// Directory that the generated .cs files are placed in.
    /// </summary>
    public const string TargetDir = "Assets/Scripts/Config/Generated";

    /// <summary>
    /// Just the class name please.
    /// </summary>
    public const string SimpleClassName = "CurrentBundleVersion";

    /// <summary>
    /// Just the class name please
    /// </summary>
    public const string TrackedClassName = "TrackedBundleVersion";

    /// <summary>
    /// Just the class name please;
    /// </summary>
    public const string TrackedBundleVersionInfoName = "TrackedBundleVersionInfo";

    /// <summary>
    /// The tracked bundle version info template text file, including file extension
    /// </summary>
    public static string TrackedBundleVersionInfoTemplate
    {
        get
        {
            // Searches every subfolder of Assets/Scripts for TrackedBundleVersionInfo.txt on each
            // access and returns the first match. With no match, the [0] index throws
            // IndexOutOfRangeException.
            var searchGUIDPath = System.IO.Directory.GetFiles("Assets/Scripts/", TrackedBundleVersionInfoName + ".txt",
                                                              System.IO.SearchOption.AllDirectories);
            return searchGUIDPath[0];
        }
    }

    /// <summary>
    /// Relative to the project path for the target of the .cs file. Include '.cs' extension!
    /// </summary>
    public static string TrackedBundleVersionInfoTarget
    {
        // Combines the constants into a path, e.g.
        // "Assets/Scripts/Config/Generated/TrackedBundleVersionInfo.cs".
        get { return TargetDir + "/" + TrackedBundleVersionInfoName + ".cs"; }
    }

    public static bool trackedMode = true;
}
