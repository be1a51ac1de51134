/*
 * Base class that turns game events into achievement progress. LoadAchievementData reads every
 * entry from the "AchievementsData" resource once. After that, each Fire method selects entries by
 * action name, works out a progress fraction from 0 to 1, and hands it to the platform's
 * UpdateAchievementProgress with that platform's ID. Nothing is reported until a subclass or
 * caller sets IsReady. Perfect-run tracking keeps state across calls in perfectionTracker, so
 * level completions must arrive in play order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public abstract class PlatformAchievementManager 
{
    // Action Constants
    const string ACTION_LEVEL_COMPLETE = "LevelsCompleted";
    /// <summary>
    /// These strings are compared exactly with each entry's ASSOCIATED_ACTION attribute, so they
    /// must match the data file character for character.
    /// </summary>
    const string ACTION_TWITTER_POST = "PostedToTwitter";
    const string ACTION_PHOTO_POST = "PostedPhoto";
    const string ACTION_BLACK_ON_BLACK = "BlackOnBlack";
    const string ACTION_BLACK_ON_WHITE = "BlackOnWhite";
    const string ACTION_WHITE_ON_WHITE = "WhiteOnWhite";
    const string ACTION_PACK_COMPLETION = "LevelPackCompletion";
    const string ACTION_PERFECTED_LEVEL = "PefectedLevel";
    const string ACTION_USED_REFLECTION = "UsedReflection";
    const string ACTION_ANTIZEN = "AntiZen";

    //Data
    public List<PlatformAchievementData> achievementsData;

    /// <summary>
    /// Key is the chapter of the run in progress, and the bits mark the levels finished perfectly
    /// (bit 0 is level 1). The pair (0, null) means no run is being tracked.
    /// </summary>
    private KeyValuePair<int, BitArray> perfectionTracker;

    public abstract Data.AppPlatforms PlatformId { get; }
    public abstract void UpdateAchievementProgress(string platformAchievementId, float progress);

    public PlatformAchievementManager()
    {
        IsReady = false;
        perfectionTracker = new KeyValuePair<int, BitArray>(0, null);
    }

    /// <summary>
    /// The getter is protected and the setter public, so outside code can switch reporting on but
    /// only subclasses can read it.
    /// </summary>
    public bool IsReady { protected get; set; }


    /// <summary>
    /// Rebuilds achievementsData from scratch, with one entry per ACHIEVEMENT element under
    /// ROOT&gt;ACHIEVEMENTS, in file order.
    /// </summary>
    protected void LoadAchievementData()
    {
        DaltaRa.XML.XMLParser parser = new DaltaRa.XML.XMLParser();
        var data = Resources.Load("AchievementsData") as TextAsset;
        string stringData = data.ToString();
        var xmlNode = parser.Parse(stringData);
        DaltaRa.XML.XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>ACHIEVEMENTS>0>ACHIEVEMENT");
        achievementsData = new List<PlatformAchievementData>(nodeList.Count);
        for (int i = 0; i < nodeList.Count; i++)
        {
            var node = (DaltaRa.XML.XMLNode)nodeList[i];
            achievementsData.Add(new PlatformAchievementData(node));
        }
    }

    /// <summary>
    /// A single level completion updates the level-count, pack, perfect-level and reflection
    /// achievements in turn.
    /// </summary>
    public void FireLevelsCompleteAction()
    {
        if (IsReady)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_LEVEL_COMPLETE);
            UpdateCompletedLevelsAchievements(actionMatchedAchievementData);

            actionMatchedAchievementData = GetAchievementsForAction(ACTION_PACK_COMPLETION);
            UpdateCompletedPackAchievements(actionMatchedAchievementData);

            actionMatchedAchievementData = GetAchievementsForAction(ACTION_PERFECTED_LEVEL);
            UpdatePerfectedLevel(actionMatchedAchievementData);

            FireUsedReflection();
        }
    }

    /// <summary>
    /// Fires appropriately tagged achievements 
    /// </summary>
    public void FirePostedToTwitter()
    {
        if(IsReady)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_TWITTER_POST);
            CompleteAchievement(actionMatchedAchievementData);
        }
    }

    /// <summary>
    /// Fires appropriately tagged achievements 
    /// </summary>
    public void FirePostedPhoto()
    {
        if (IsReady)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_PHOTO_POST);
            CompleteAchievement(actionMatchedAchievementData);
        }
    }

    /// <summary>
    /// Fire the Black On Black Achievement if it exists
    /// </summary>
    public void FireBlackOnBlack()
    {
        if (IsReady)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_BLACK_ON_BLACK);
            CompleteAchievement(actionMatchedAchievementData);
        }
    }

    /// <summary>
    /// Fire the Black On White Achievement if it exists
    /// </summary>
    public void FireBlackOnWhite()
    {
        if (IsReady)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_BLACK_ON_WHITE);
            CompleteAchievement(actionMatchedAchievementData);
        }
    }

    public void FireWhiteOnWhite()
    {
        if (IsReady)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_WHITE_ON_WHITE);
            CompleteAchievement(actionMatchedAchievementData);
        }
    }

    /// <summary>
    /// Fire Used Reflection Achievement
    /// </summary>
    private void FireUsedReflection()
    {
        // Shape.UsedReflectionAbility is read as a static flag, so this fires on any level
        // completion while that flag is set.
        if(IsReady && Shape.UsedReflectionAbility)
        {
            var actionMatchedAchievementData = GetAchievementsForAction(ACTION_USED_REFLECTION);
            CompleteAchievement(actionMatchedAchievementData);
        }
    }

    /// <summary>
    /// Complete every achievement in the list.
    /// </summary>
    private void CompleteAchievement(List<PlatformAchievementData> actionMatchedAchievementData)
    {
        // Each matched entry is reported at full progress (1). An empty list sends nothing.
        foreach (PlatformAchievementData data in actionMatchedAchievementData)
        {
            var id = ExtractPlatformAchievementId(data);
            UpdateAchievementProgress(id, 1f);
        }
    }

    /// <summary>
    /// A level counts as perfect only when CZLoadLevel.Reloads is 0 and the loaded scene name
    /// parses into a chapter and level. An entry with a levelName completes only on that exact
    /// scene. An entry without one feeds the 20-level chapter run tracker.
    /// </summary>
    private void UpdatePerfectedLevel(List<PlatformAchievementData> actionMatchedAchievementData)
    {
       
        foreach (PlatformAchievementData data in actionMatchedAchievementData)
        {
            var desiredLevelName = data.TargetValues.GetValue("@levelName");
            if (CZLoadLevel.Reloads == 0)
            {
                var currentLevelName = Application.loadedLevelName;
                int chapter;
                int level;
                if (LevelPackDataManager.ParseLevelName(currentLevelName, out chapter, out level))
                {
                    if (!string.IsNullOrEmpty(desiredLevelName) && desiredLevelName == currentLevelName)
                    {
                        var id = ExtractPlatformAchievementId(data);
                        UpdateAchievementProgress(id, 1f);
                    }
                    else if (string.IsNullOrEmpty(desiredLevelName))
                    {
                        //General Achievement, must track for pretty much perfect run.
                        //THIS IS HACKY, Because of a platform limitation, Medal set must be the same across all platforms.
                        //We are piggybacking the pefect medals from 20 levels off this functionality.
                        RecordLevelPerfection(chapter, level, data);
                    }
                }
            }
        }
    }

    private void UpdateCompletedPackAchievements(List<PlatformAchievementData> actionMatchedAchievementData)
    {
        string levelPack;
        //Pack and cross pack achievements
        foreach (PlatformAchievementData data in actionMatchedAchievementData)
        {
            // Example: a pack of 3 chapters of 10 levels with 15 completed gives 15/30 = 0.5.
            // Mathf.Min keeps the value at 1 or below.
            levelPack = data.TargetValues.GetValue("@levelPackID");
            var packData = LevelPackDataManager.GetLevelPackData(levelPack);
           
            if (levelPack != null)
            {
                int completedInPack = PlayerDataManager.DataManager.GetCompletedLevelsInPack(packData);
                int levelsInPack = packData.LevelsPerChapter * packData.ChapterCount;
                float progress = Mathf.Min(1, (float)completedInPack / (float)levelsInPack);
                var id = ExtractPlatformAchievementId(data);
                UpdateAchievementProgress(id, progress);
            }
        }
    }

    private void UpdateCompletedLevelsAchievements(List<PlatformAchievementData> actionMatchedAchievementData)
    {
        int completedLevels = PlayerDataManager.DataManager.CompletedLevels;
        float progress = 0;
        //Levels complete achievements
        foreach (PlatformAchievementData data in actionMatchedAchievementData)
        {
            // Example: a target of 50 with 20 levels completed sends 0.4; with 60 completed,
            // Mathf.Min caps it at 1. A missing attribute makes Convert.ToInt32 return 0, and the
            // division becomes infinity, which is then capped at 1.
            int levelTarget = Convert.ToInt32(data.TargetValues.GetValue("@levelsCompleted"));
            progress = Mathf.Min(1, (float)completedLevels / (float)levelTarget);
            var id = ExtractPlatformAchievementId(data);
            UpdateAchievementProgress(id, progress);
        }
    }

    /// <summary>
    /// Tracks one chapter at a time. A new chapter starts a run only at level 1, and any other
    /// level clears the tracker. Within the same chapter, a level counts only if every earlier
    /// level's bit is set. Example: level 3 needs bits 0 and 1. Any gap clears the tracker, and
    /// setting bit 19 on level 20 completes the achievement.
    /// </summary>
    private void RecordLevelPerfection(int chapter, int level, PlatformAchievementData achievementData)
    {
        if (perfectionTracker.Key != chapter)
        {
            if(level == 1)
            {
                BitArray levelTracker = new BitArray(LevelStore.NUM_LEVELS_PER_CHAPTER);
                levelTracker.Set(0, true);
                perfectionTracker = new KeyValuePair<int, BitArray>(chapter, levelTracker);
            }
            else
            {
                perfectionTracker = new KeyValuePair<int, BitArray>(0, null);
            }
        }
        else
        {
            var index = level - 1;
            bool perfectRun = true;
            // For level 1 this loop runs zero times, so the check passes and bit 0 is set again
            // without clearing later bits.
            for (int i = 0; i < level - 1; i++)
            {
                perfectRun = perfectRun && perfectionTracker.Value[i];
            }

            if (perfectRun)
            {
                //Update tracker and construct an achievement!
                perfectionTracker.Value.Set(index,true);
                if(level == LevelStore.NUM_LEVELS_PER_CHAPTER)
                {
                    var id = ExtractPlatformAchievementId(achievementData);
                    UpdateAchievementProgress(id, 1);
                }
            }
            else
            {
                perfectionTracker = new KeyValuePair<int, BitArray>(0, null);
            }
        }
    }

    /// <summary>
    /// A linear scan that keeps the data-file order and returns an empty list when no entry has
    /// that action, so callers' loops simply do nothing.
    /// </summary>
    protected List<PlatformAchievementData> GetAchievementsForAction(string requestedAssociatedAction)
    {

        List<PlatformAchievementData> result = new List<PlatformAchievementData>();
        foreach (PlatformAchievementData data in achievementsData)
        {
            if(data.AssociatedAction == requestedAssociatedAction)
            {
                result.Add(data);
            }            
        }

        return result;
    }

    /// <summary>
    /// Gives an empty string when the entry has no ID for this manager's PlatformId.
    /// </summary>
    protected string ExtractPlatformAchievementId(PlatformAchievementData data)
    {
        return data.GetPlatformAchievementID(PlatformId);
    }
}
