/*
 * In the editor a debug id can stand in for the device identifier; empty means none.
 */
public static class EditorNativeUtils
{
    public static string DebugId { get; private set; }

    public static void SetDebugId(string debugId)
    {
        DebugId = debugId;
    }
}
