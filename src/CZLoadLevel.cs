/*
 * Loads a scene by name, ignoring empty names, and notifies the stat logger (if present) with an
 * optional chapter number. Loading the already open scene increments Reloads; loading any other
 * scene resets it to zero and clears Shape.UsedReflectionAbility.
 */
using UnityEngine;

public static class CZLoadLevel
{
    public static int Reloads { get; private set; }

    static CZLoadLevel()
    {
        Reloads = 0;
    } 

    public static void loadLevel(string levelName, int chapterNumber = -1)
    {
        if (levelName != string.Empty)
        {
            debugLoadLevel(levelName);

            if (StatLogger.getInstance() != null)
            {
                StatLogger.getInstance().notifyLevelLoaded(levelName, chapterNumber);
            }
            // This timestamp is logged and popped right after the load request, pairing the push
            // with the pop below.
            ColorZenGameEngine.Instance.LoadTimeTracker.PushNewTimeStamp();
            if (levelName == Application.loadedLevelName)
            {
                Reloads++;
            }
            else
            {
                Reloads = 0;
                Shape.UsedReflectionAbility = false;
            }

            Application.LoadLevel(levelName);
            ColorZenGameEngine.Instance.LoadTimeTracker.LogTimeDt(levelName, false);
            ColorZenGameEngine.Instance.LoadTimeTracker.PopTimeStamp();
        }
    }

    private static void debugLoadLevel(string message)
    {
    }


}
