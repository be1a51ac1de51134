/*
 * Logs each given event at most once, and only when the player had no last played level at the
 * moment this class was first used.
 */
using UnityEngine;
using System;


public class NueTracker
{
    static bool isTrackingSessionNueStats;

    static NueTracker()
    {
        // Decided once, in the static constructor, so a player who finishes a level later this
        // session keeps being tracked.
        NueTracker.isTrackingSessionNueStats = NueTracker.IsNewUser();
    }

    public static void checkNueEvent(NueEvent eventToCheck, string optionalMessage = "")
    {
        if(!PlayerDataManager.isNueEventLogged(eventToCheck) && NueTracker.isTrackingSessionNueStats)
        {
            PlayerDataManager.markNueEventLogged(eventToCheck);
            StatLogger.getInstance().logNueEvent(eventToCheck, optionalMessage);
        }
    }

    private static bool IsNewUser()
    {
        bool returnValue = false;

        if(String.IsNullOrEmpty(PlayerDataManager.getLastPlayedLevel()))
        {
            returnValue = true;
        }

        return returnValue;
    }
}
